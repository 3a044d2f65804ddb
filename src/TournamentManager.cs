using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tournament's rules: the days and their events from the data, the opponents and the
/// challenger, the result of a played match, the ranking and the pre-match panels.
/// </summary>
public class TournamentManager : MonoBehaviour
{
	[Serializable]
	private class TournamentDays
	{
		public List<TournamentDay> days;
	}

	[Serializable]
	private class TournamentDay
	{
		public List<TournamentEventInfo> events;
	}

	/// <summary>The match scene leaves its result under this key: 1 won, 0 lost.</summary>
	public const string MatchResultKey = "TournamentMatchResult";

	/// <summary>
	/// Applies the result of the match played, if any: a win beats the current challenger and counts
	/// a win; beating the last one wins the tournament (it unlocks its character, and a World Cup
	/// marks its date finished). A loss or a won tournament ends the progress.
	/// </summary>
	public void MatchEnd()
	{
		if (!PlayerPrefs.HasKey(MatchResultKey))
			return;
		bool isWin = PlayerPrefs.GetInt(MatchResultKey) == 1;
		PlayerPrefs.DeleteKey(MatchResultKey);
		TournamentDataManager data = TournamentDataManager.GetInstance();
		if (!data.GetIsPlaying())
			return;

		data.LoadCurrentList();
		if (isWin) {
			data.SetTotalWin(data.GetTotalWin() + 1);
			data.GetCurrentList().RemoveAt(0);
			data.SaveCurrentList();
			if (data.GetCurrentList().Count > 0)
				return;
			if (data.GetIsUnlocking())
				PlayerDataManager.Instance.AddUnlockedCharacterData(data.GetCurrentEventInfo().unlockCharacterId);
			if (data.GetCurrentEventInfo().GetEventType() == TournamentType.World_Cup)
				data.SetWorldCupFinished(data.GetCurrentDate().ToString("dd/MM/yyyy"));
		}
		data.ResetProgress();
		data.SaveTournamentData();
	}

	public void ShowRankingList(GameObject _list, GameObject _rowPrefab)
	{
		ClearChildren(_list);
		DataManager.Instance.GetCharacterDataList().ForEach(c => Instantiate(_rowPrefab).transform.SetParent(_list.transform));
	}

	/// <summary>The player (points from the matches won) among the characters, ordered by points.</summary>
	public void SetRankingList(GameObject _list)
	{
		List<CharacterData> characters = new List<CharacterData>(DataManager.Instance.GetCharacterDataList());
		characters.Sort((a, b) => GetRankingPoint(b).CompareTo(GetRankingPoint(a)));
		for (int i = 0; i < characters.Count; i++)
			_list.transform.GetChild(i).GetComponent<Text>().text = (i + 1) + ". " + GetName(characters[i].ID) + " " + GetRankingPoint(characters[i]);
	}

	public List<DateTime> GetWeeklyDate()
	{
		DateTime today = DateTimeController.GetCurrentTime().Date;
		return new List<DateTime> { today, today.AddDays(1), today.AddDays(2), today.AddDays(3) };
	}

	public bool GetGotWorldCup(int _day)
	{
		return TournamentDataManager.GetInstance().CheckWorldCupFinished(GetWeeklyDate()[_day].ToString("dd/MM/yyyy"));
	}

	/// <summary>That date's three events, by its day of the week; the third is a World Cup.</summary>
	public List<TournamentEventInfo> GetCurrentTournamentList(int _day)
	{
		TournamentDays data = JsonUtility.FromJson<TournamentDays>(Resources.Load<TextAsset>("Tournaments").text);
		List<TournamentEventInfo> events = data.days[(int)GetWeeklyDate()[_day].DayOfWeek].events;
		for (int i = 0; i < events.Count; i++)
			events[i].id = i;
		return events;
	}

	public void ResetStatInfo(TournamentMatchInfo _player, TournamentMatchInfo _opponent)
	{
		_player.ResetStat();
		_opponent.ResetStat();
	}

	public void DisplayStatInfo(TournamentMatchInfo _player, TournamentMatchInfo _opponent)
	{
		_player.SetStat(0);
		_opponent.SetStat(TournamentDataManager.GetInstance().GetCurrentChallenger());
	}

	/// <summary>
	/// Picks the event's opponents at random among the characters, not the player; a character that
	/// the event unlocks comes last, for the showdown.
	/// </summary>
	public void SetFullOpponentList()
	{
		TournamentDataManager data = TournamentDataManager.GetInstance();
		int unlockId = data.GetIsUnlocking() ? data.GetCurrentEventInfo().unlockCharacterId : 0;
		List<int> candidates = DataManager.Instance.GetCharacterDataList().ConvertAll(c => c.ID).FindAll(id => id != 0 && id != unlockId);
		data.GetFullList().Clear();
		while (data.GetFullList().Count < data.GetCurrentEventInfo().GetCurrentPlaces() - (unlockId != 0 ? 1 : 0) && candidates.Count > 0) {
			int pick = UnityEngine.Random.Range(0, candidates.Count);
			data.GetFullList().Add(candidates[pick]);
			candidates.RemoveAt(pick);
		}
		if (unlockId != 0)
			data.GetFullList().Add(unlockId);
		data.GetCurrentList().Clear();
		data.GetCurrentList().AddRange(data.GetFullList());
	}

	/// <summary>A panel for the player, then one for each opponent.</summary>
	public void ShowCompetitorList(Text _title, GameObject _list, GameObject _panelPrefab)
	{
		TournamentEventInfo eventInfo = TournamentDataManager.GetInstance().GetCurrentEventInfo();
		_title.text = eventInfo.GetCountry().ToString().Replace("_", " ") + " " + eventInfo.GetEventType().ToString().Replace("_", " ");
		ClearChildren(_list);
		for (int i = 0; i <= TournamentDataManager.GetInstance().GetFullList().Count; i++)
			Instantiate(_panelPrefab).transform.SetParent(_list.transform);
	}

	/// <summary>Fills the panels: portrait and name; an opponent already beaten is marked so.</summary>
	public void SetCompetitorList(GameObject _list, Sprite _playerSprite)
	{
		List<int> competitors = new List<int> { 0 };
		competitors.AddRange(TournamentDataManager.GetInstance().GetFullList());
		for (int i = 0; i < competitors.Count && i < _list.transform.childCount; i++) {
			Transform panel = _list.transform.GetChild(i);
			panel.GetComponent<Image>().sprite = i == 0 ? _playerSprite : DataManager.Instance.GetCharacterDataById(competitors[i]).avatar;
			panel.GetComponent<Text>().text = GetName(competitors[i])
				+ (i > 0 && !TournamentDataManager.GetInstance().GetCurrentList().Contains(competitors[i]) ? " - " + LanguageManager.Instance.GetText("beaten") : string.Empty);
		}
	}

	public void DisplayMatchInfo(TournamentMatchInfo _player, TournamentMatchInfo _opponent, TournamentMatchInfo _stadium, Sprite _playerSprite)
	{
		if (_playerSprite != null)
			_player.SetPlayerInfo(_playerSprite);
		else
			_player.SetMatchInfo(0);
		_opponent.SetMatchInfo(TournamentDataManager.GetInstance().GetCurrentChallenger());
		_stadium.SetStadiumInfo(TournamentDataManager.GetInstance().GetCountry());
	}

	private int GetRankingPoint(CharacterData _character)
	{
		return _character.ID == 0 ? TournamentDataManager.GetInstance().GetTotalWin() * 10 : _character.RankingPoint;
	}

	private string GetName(int _id)
	{
		string fullName = DataManager.Instance.GetCharacterDataById(_id).FullName;
		return _id == 0 ? fullName : LanguageManager.Instance.GetText(fullName + "_Full");
	}

	private static void ClearChildren(GameObject _list)
	{
		for (int i = _list.transform.childCount - 1; i >= 0; i--) {
			GameObject child = _list.transform.GetChild(i).gameObject;
			child.transform.SetParent(null);
			Destroy(child);
		}
	}
}
