/*
 * Awake wires the screen's buttons to a single OnButtonPressed callback, with ids counted from
 * TournamentButton.FIRST_DAY for days and FIRST_EVENT for events. Start then hands the date label
 * and the first four day buttons' Text to OnShowDate. EventShow fills the event buttons from a
 * list, while DisableButton and EnableButton switch all day, event, next and back buttons
 * together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tournament screen. At start it raises initialize, show date and check tournament, in that
/// order; its day and event buttons raise OnButtonPressed, an event only while no blocker covers it.
/// </summary>
public class TournamentView : MonoBehaviour
{
	public GameObject imgAvatar;
	public GameObject rankingList, rankingListPrefab;
	public GameObject firstDayTrophy, secondDayTrophy, thirdDayTrophy, fourthDayTrophy;
	public TournamentMatchInfo playerInfo, opponentInfo, stadiumInfo;
	public Text competitorTitle;
	public GameObject competitorList, competitorPanelPrefab;
	public Text date;
	public Button[] dayButtons;
	public GameObject firstDaySelect, secondDaySelect, thirdDaySelect, fourthDaySelect;
	public GameObject worldCupComplete;
	public GameObject[] blocker;
	public TournamentEventButton[] eventInfo;
	public GameObject[] highlightedBar;
	public GameObject mainBlocker, notice;
	public Text noticeTxt, title;
	public Button nextBtn, backBtn;
	public GameObject nextText;

	public Action OnInitialize;
	public Action OnCheckTournament;
	public Action<Text, Text, Text, Text, Text> OnShowDate;
	public Action<int> OnButtonPressed;

	void Awake()
	{
		for (int i = 0; i < dayButtons.Length; i++) {
			// Copied into a local so each listener keeps its own day; the second day button sends
			// FIRST_DAY + 1.
			int day = (int)TournamentButton.FIRST_DAY + i;
			dayButtons[i].onClick.AddListener(() => OnButtonPressed(day));
		}
		for (int i = 0; i < eventInfo.Length; i++) {
			// The index is copied for the closure; blocker needs an entry for each event button,
			// matched by position.
			int index = i;
			eventInfo[i].GetComponent<Button>().onClick.AddListener(() => {
				if (!mainBlocker.activeSelf && !blocker[index].activeSelf)
					OnButtonPressed((int)TournamentButton.FIRST_EVENT + index);
			});
		}
	}

	void Start()
	{
		OnInitialize();
		OnShowDate(date, DayText(0), DayText(1), DayText(2), DayText(3));
		OnCheckTournament();
	}

	public void EventShow(List<TournamentEventInfo> _events)
	{
		// The list must hold at least as many events as there are event buttons; any extra events
		// are ignored.
		for (int i = 0; i < eventInfo.Length; i++)
			eventInfo[i].SetInfo(_events[i]);
	}

	public void DisableButton()
	{
		SetInteractable(false);
	}

	public void EnableButton()
	{
		SetInteractable(true);
	}

	private void SetInteractable(bool _isInteractable)
	{
		List<Button> buttons = new List<Button>(dayButtons) { nextBtn, backBtn };
		Array.ForEach(eventInfo, e => buttons.Add(e.GetComponent<Button>()));
		buttons.ForEach(b => b.interactable = _isInteractable);
	}

	private Text DayText(int _day)
	{
		return dayButtons[_day].GetComponent<Text>();
	}
}
