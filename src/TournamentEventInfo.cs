using System;

/// <summary>One event of a day: its type, country, entry cost, opponents, winning score, energy, unlock.</summary>
[Serializable]
public class TournamentEventInfo
{
	public int id;
	public TournamentType eventType;
	public Country country;
	public int cost;
	public int places;
	public int winningScore;
	public int energyUsed;
	public int unlockCharacterId;

	public int GetId() { return id; }
	public TournamentType GetEventType() { return eventType; }
	public Country GetCountry() { return country; }
	public int GetCost() { return cost; }
	public int GetCurrentPlaces() { return places; }
}
