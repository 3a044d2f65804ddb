/*
 * Keeps the tournament state in memory and mirrors it to PlayerPrefs through paired Load and Save
 * methods, so callers load before reading and save after changing. Opponent lists are stored as
 * comma-joined ids, the won World Cup dates as comma-joined dd/MM/yyyy strings, and the event as
 * JSON. The win total and the story state go straight to PlayerPrefs with no cached copy. One
 * instance is made lazily through GetInstance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The saved tournament, all in PlayerPrefs: whether one runs and since which date, its event, its
/// opponents (the full list and the ones still to beat, the current challenger first), the total of
/// won matches, the dates whose World Cup was won and the story state.
/// </summary>
public class TournamentDataManager
{
	private static TournamentDataManager instance;
	public static TournamentDataManager GetInstance() { if (instance == null) instance = new TournamentDataManager(); return instance; }

	/// <summary>
	/// Used with the invariant culture on both save and load, so the text reads back the same on
	/// any device locale.
	/// </summary>
	private const string DateFormat = "dd/MM/yyyy";
	private bool isPlaying;
	private DateTime currentDate;
	private int tournamentCount;
	private List<string> worldCupFinished = new List<string>();
	private TournamentEventInfo eventInfo;
	private List<int> fullList = new List<int>();
	private List<int> currentList = new List<int>();

	public void LoadTournamentData()
	{
		// A missing key reads as 0, so nothing saved means not playing.
		isPlaying = PlayerPrefs.GetInt("TournamentPlaying") == 1;
		// A missing or unparsable date is ignored and leaves currentDate at DateTime.MinValue.
		DateTime.TryParseExact(PlayerPrefs.GetString("TournamentDate"), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out currentDate);
	}

	public void SaveTournamentData()
	{
		PlayerPrefs.SetInt("TournamentPlaying", isPlaying ? 1 : 0);
		PlayerPrefs.SetString("TournamentDate", currentDate.ToString(DateFormat, CultureInfo.InvariantCulture));
	}

	public void LoadTournamentCount() { tournamentCount = PlayerPrefs.GetInt("TournamentCount"); }
	public void SaveTournamentCount() { PlayerPrefs.SetInt("TournamentCount", tournamentCount); }

	public void LoadWorldCupFinished() { worldCupFinished = new List<string>(PlayerPrefs.GetString("WorldCupFinished").Split(',')); }
	public bool CheckWorldCupFinished(string _date) { return worldCupFinished.Contains(_date); }

	public void SetWorldCupFinished(string _date)
	{
		// A date added twice is stored twice; Contains still finds it.
		worldCupFinished.Add(_date);
		PlayerPrefs.SetString("WorldCupFinished", string.Join(",", worldCupFinished));
	}

	public void LoadEventInfo()
	{
		string saved = PlayerPrefs.GetString("TournamentEvent");
		// Nothing saved gives a null event, which the event getters below cannot read.
		eventInfo = saved == string.Empty ? null : JsonUtility.FromJson<TournamentEventInfo>(saved);
	}

	public void SaveEventInfo() { PlayerPrefs.SetString("TournamentEvent", JsonUtility.ToJson(eventInfo)); }

	public void LoadFullList() { fullList = LoadList("TournamentFullList"); }
	public void SaveFullList() { PlayerPrefs.SetString("TournamentFullList", string.Join(",", fullList)); }
	public void LoadCurrentList() { currentList = LoadList("TournamentCurrentList"); }
	public void SaveCurrentList() { PlayerPrefs.SetString("TournamentCurrentList", string.Join(",", currentList)); }
	public List<int> GetFullList() { return fullList; }
	public List<int> GetCurrentList() { return currentList; }

	public int GetTotalWin() { return PlayerPrefs.GetInt("TournamentTotalWin"); }
	public void SetTotalWin(int _totalWin) { PlayerPrefs.SetInt("TournamentTotalWin", _totalWin); }

	public DateTime GetCurrentDate() { return currentDate; }
	public bool GetIsPlaying() { return isPlaying; }

	public void ResetProgress()
	{
		isPlaying = false;
		fullList.Clear();
		currentList.Clear();
		// The lists are saved here but isPlaying is not; SaveTournamentData must follow to keep
		// it.
		SaveFullList();
		SaveCurrentList();
	}

	/// <summary>Starts (or stops) a tournament on that date; the event brings its opponents' count.</summary>
	public void SetProgress(bool _isPlaying, DateTime _date, int _places, TournamentEventInfo _eventInfo)
	{
		isPlaying = _isPlaying;
		currentDate = _date;
		eventInfo = _eventInfo;
		// The passed event object itself is changed: its places is overwritten with the count
		// given.
		eventInfo.places = _places;
		// Counted in memory only; SaveTournamentCount writes it.
		tournamentCount++;
	}

	public TournamentEventInfo GetCurrentEventInfo() { return eventInfo; }
	public Country GetCountry() { return eventInfo.GetCountry(); }
	public int GetEnergyUsed() { return eventInfo.energyUsed; }
	public int GetWinningScore() { return eventInfo.winningScore; }
	/// <summary>
	/// An empty list gives 0.
	/// </summary>
	public int GetCurrentChallenger() { return currentList.Count > 0 ? currentList[0] : 0; }

	/// <summary>The event unlocks a character that is not unlocked yet.</summary>
	public bool GetIsUnlocking()
	{
		return eventInfo.unlockCharacterId != 0 && !PlayerDataManager.Instance.unlockedCharacterList.Contains(eventInfo.unlockCharacterId);
	}

	/// <summary>The current challenger is the character that the event unlocks.</summary>
	public bool CheckIsShowDown() { return GetCurrentChallenger() == eventInfo.unlockCharacterId; }

	public void SetStoryState(StoryState _state) { PlayerPrefs.SetInt("StoryState", (int)_state); }

	private static List<int> LoadList(string _key)
	{
		string saved = PlayerPrefs.GetString(_key);
		// A saved "3,7,12" loads back as [3, 7, 12]; an empty string gives an empty list.
		return saved == string.Empty ? new List<int>() : new List<int>(Array.ConvertAll(saved.Split(','), int.Parse));
	}
}
