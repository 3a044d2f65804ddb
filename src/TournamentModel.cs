/*
 * Drives the tournament menu scene as a small state machine. The view raises events for setup,
 * button presses, date display and a tournament check, and this component answers by setting
 * tournamentState, moving panels through uiController transitions and rebinding the next and back
 * buttons. Each transition disables the view's buttons and sets isUITransition. It then queues a
 * state callback plus RemoveCompleteTransitionEvent, and the callback re-enables the buttons and
 * calls MainBtnState. Picking an event spends coins and saves new progress in
 * TournamentDataManager; the shop step spends energy, stores the match setup in DataManager and
 * loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;

public class TournamentModel : MonoBehaviour
{
	/// <summary>
	/// Awake assigns this from GameObject.Find, so any value set in the inspector is replaced at
	/// startup.
	/// </summary>
	public PlayerAvatarController playerAvatarController;

	/// <summary>
	/// OnDaySelected invokes this with the chosen day's event list. AddEventListener attaches the
	/// view's EventShow to it, and Invoke would throw if nothing were attached.
	/// </summary>
	public System.Action<List<TournamentEventInfo>> OnEventShow;

	/// <summary>
	/// Day whose events are listed. It starts as DateTime's default value, so the first
	/// OnDaySelected from ShowDate never matches it and always runs the full refresh.
	/// </summary>
	private DateTime selectedDate;

	/// <summary>
	/// Event slot the player tapped. OnEventSelected sets it and ResetEventInfo(true) clears it.
	/// TournamentSelected and TournamentStateToStart read it, and the latter needs it non-null when
	/// no tournament is in progress.
	/// </summary>
	private TournamentEventButton selectedEvent;

	private TournamentManager tournamentManager;
	private TournamentView tournamentView;

	private UIController uiController;
	private JSShopManager jsShopManager;
	private TournamentTopLogo tournamentTopLogo;

	public DateTime lastLoginDate;

    /// <summary>
    /// Days from TournamentManager.GetWeeklyDate. Index 0 is treated as today, and ShowDate reads
    /// indexes 0 to 3, so the list needs at least four entries.
    /// </summary>
    private List<DateTime> currentWeeklyDate;

	/// <summary>
	/// Current screen. MainBtnState binds the buttons from it, and Update routes Escape by it.
	/// </summary>
	private TournamentState tournamentState;

	private List<TournamentEventInfo> tournamentEventInfos;
	/// <summary>
	/// Assigned from selectedEvent when a new tournament begins in TournamentStateToStart.
	/// </summary>
	private TournamentEventButton currentPlayingTournament;
	private TournamentEventInfo currentPlayingEventInfo;
	private UIAudio uiAudio;

	public GameObject competitorUI, rankingUI, informationUI, tournamentListUI;

	/// <summary>
	/// True from the start of a panel transition until RemoveCompleteTransitionEvent runs. While it
	/// is true, Update ignores Escape, so a back press cannot start a second transition
	/// mid-animation.
	/// </summary>
	private bool isUITransition;

	/// <summary>
	/// Collaborators are found by scene object name, so renaming those objects breaks this
	/// component, while the manager and view must sit on the same GameObject. Awake also loads
	/// character data and subscribes to the view's events.
	/// </summary>
	void Awake()
	{
		isUITransition = false;
		PlayerDataManager.Instance.IsDefaultPlayerData = false;

		playerAvatarController = GameObject.Find ("PlayerAvatar").GetComponent<PlayerAvatarController> ();
		tournamentManager = GetComponent<TournamentManager> ();
		tournamentView = GetComponent<TournamentView> ();
		uiController = GameObject.Find ("UIController").GetComponent<UIController> ();
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
		
		// The returned manager is not kept; every later use calls CurrencySystemManager() again.
		CurrencySystemController.Instance.CurrencySystemManager();
		jsShopManager = GameObject.Find ("JSShopManager").GetComponent<JSShopManager> ();
		tournamentTopLogo = GameObject.Find ("TournamentTopLogo").GetComponent<TournamentTopLogo> ();
		

        DataManager.Instance.LoadCharacterData();

		AddEventListener ();
	}

	/// <summary>
	/// Raises the stored total win count to 5 when it is below 6. For example, 2 becomes 5, 5 stays
	/// 5 and 7 is left alone.
	/// </summary>
	void DebugTest()
	{
		if(TournamentDataManager.GetInstance().GetTotalWin() < 6)
		{
			TournamentDataManager.GetInstance().SetTotalWin(5);
		}
	}

	/// <summary>
	/// Input flows from view to model through the view's events, and event lists flow back through
	/// OnEventShow.
	/// </summary>
	void AddEventListener()
	{
		tournamentView.OnInitialize += Initialize;
		tournamentView.OnButtonPressed += ButtonPressed;

		OnEventShow += tournamentView.EventShow;

		tournamentView.OnShowDate += ShowDate;

		tournamentView.OnCheckTournament += CheckTournament;
	}

	/// <summary>
	/// Hides the avatar image until a captured sprite arrives. The sprite comes through
	/// OnCaptureComplete, which binds the two-argument SetPlayerAvatarScreenshot overload. Saved
	/// tournament state is then loaded ahead of MatchEnd and the ranking list.
	/// </summary>
	void Initialize()
	{
		tournamentView.imgAvatar.SetActive (false);
		playerAvatarController.CreatePlayerAvatar(true);
		playerAvatarController.OnCaptureComplete += SetPlayerAvatarScreenshot;

		TournamentDataManager.GetInstance ().LoadTournamentData ();
		TournamentDataManager.GetInstance ().LoadTournamentCount ();
		TournamentDataManager.GetInstance ().LoadWorldCupFinished ();
		TournamentDataManager.GetInstance().LoadEventInfo();

		tournamentManager.MatchEnd ();
		GetRankingList ();
		PlayMusicPlayer();
	}

	/// <summary>
	/// Sets tournamentState from the saved progress, then binds the main buttons for it at once.
	/// ShowTournamentState is started by name, so renaming that method breaks the call at run time
	/// rather than at compile time.
	/// </summary>
	void CheckTournament()
	{
		CheckTournamentPlaying ();
		StartCoroutine ("ShowTournamentState");
		MainBtnState();
		
	}

	/// <summary>
	/// Only updates DataManager flags. On the first load of the application, or when returning
	/// after a game, it marks the app as loaded, clears the joined-game flag and marks the menu
	/// scene. In any other case it changes nothing.
	/// </summary>
	void PlayMusicPlayer()
	{
		if(!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame)
		{
			if(!DataManager.Instance.IsApplicationLoaded)
				DataManager.Instance.IsApplicationLoaded = true;
			
			if(DataManager.Instance.IsJoinedGame)
				DataManager.Instance.IsJoinedGame = false;
			
			if(!DataManager.Instance.IsMenuScene)
				DataManager.Instance.IsMenuScene = true;

		}
	}

	/// <summary>
	/// Fills the view's ranking list from its prefab, then passes the same list to SetRankingList.
	/// </summary>
	void GetRankingList()
	{
		tournamentManager.ShowRankingList (tournamentView.rankingList, tournamentView.rankingListPrefab);

		tournamentManager.SetRankingList (tournamentView.rankingList);
	}

	/// <summary>
	/// Compares today and the saved tournament date as dd/MM/yyyy strings, so only the calendar day
	/// counts: 23:59 and 00:01 the next day differ. When they differ while a tournament is in
	/// progress, it alerts the player, blocks the buttons until the OK callback, and resets and
	/// saves the progress.
	/// </summary>
	void CheckDate()
	{
		if (DateTimeController.GetCurrentTime ().Date.ToString ("dd/MM/yyyy") != TournamentDataManager.GetInstance ().GetCurrentDate ().Date.ToString ("dd/MM/yyyy")
			&& TournamentDataManager.GetInstance ().GetIsPlaying ()) {
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, LanguageManager.Instance.GetText ("mes_tournament_3"), LanguageManager.Instance.GetText ("ok"), String.Empty,
				CheckDateButtonCallback, null, true);
			
			tournamentView.DisableButton();
			
			TournamentDataManager.GetInstance ().ResetProgress ();
			TournamentDataManager.GetInstance ().SaveTournamentData ();
		}
	}

	void CheckDateButtonCallback()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		tournamentView.EnableButton();
	}

    /// <summary>
    /// Fills the calendar header and the four day labels. Later days show the weekday from
    /// ToString("ddd"), looked up as a LanguageManager key, a line break and the day with a suffix.
    /// For example, a date on the 22nd ends in 22nd. ToString("ddd") follows the current culture,
    /// so the lookup keys depend on it.
    /// </summary>
    void ShowDate(Text _date, Text _date1, Text _date2, Text _date3, Text _date4)
    {
        currentWeeklyDate = tournamentManager.GetWeeklyDate();
		// ShowDate always selects the first day. The day buttons are numbered from FIRST_DAY, which
		// maps to currentWeeklyDate[0].
		OnDaySelected((int)TournamentButton.FIRST_DAY);

		_date.text = LanguageManager.Instance.GetText("calendar") + "\n" + currentWeeklyDate[0].ToString("dd/MM/yy");
        _date1.text = LanguageManager.Instance.GetText(currentWeeklyDate[0].ToString("ddd")) + "\n" + LanguageManager.Instance.GetText("today");

        _date2.text = LanguageManager.Instance.GetText(currentWeeklyDate[1].ToString("ddd")) + "\n" + currentWeeklyDate[1].Day 
			+ GetDaySuffix(1);
        _date3.text = LanguageManager.Instance.GetText(currentWeeklyDate[2].ToString("ddd")) + "\n" + currentWeeklyDate[2].Day 
			+ GetDaySuffix(2);
        _date4.text = LanguageManager.Instance.GetText(currentWeeklyDate[3].ToString("ddd")) + "\n" + currentWeeklyDate[3].Day 
			+ GetDaySuffix(3);

		// Every trophy is hidden first, so a day no longer reported as won does not keep showing
		// one. Each of the four day indexes is then lit if TournamentManager reports a World Cup
		// for it.
		tournamentView.firstDayTrophy.SetActive(false);
		tournamentView.secondDayTrophy.SetActive(false);
		tournamentView.thirdDayTrophy.SetActive(false);
		tournamentView.fourthDayTrophy.SetActive(false);

		if(tournamentManager.GetGotWorldCup(0))
		{
			tournamentView.firstDayTrophy.SetActive(true);
		}
		if(tournamentManager.GetGotWorldCup(1))
		{
			tournamentView.secondDayTrophy.SetActive(true);
		}
		if(tournamentManager.GetGotWorldCup(2))
		{
			tournamentView.thirdDayTrophy.SetActive(true);
		}
		if(tournamentManager.GetGotWorldCup(3))
		{
			tournamentView.fourthDayTrophy.SetActive(true);
		}

    }

	string GetDaySuffix(int _date)
	{
		// _date is an index into currentWeeklyDate from 0 to 3, not a day of the month. Days 11
		// and 12 are not listed below, so they fall to th like every day not named.
		string _dateString = String.Empty;

		// This picks the English ordinal suffix for the day of the month, for example 21 gives
		// "st", 22 "nd", 23 "rd", and 13 and 14 "th".
		if(currentWeeklyDate[_date].Day == 1 || currentWeeklyDate[_date].Day  == 21 
			|| currentWeeklyDate[_date].Day  == 31)
		{
			_dateString = "st";
		}
		else if(currentWeeklyDate[_date].Day  == 2 || currentWeeklyDate[_date].Day  == 22)
		{	
			_dateString = "nd";
		}
		else if(currentWeeklyDate[_date].Day  == 3 || currentWeeklyDate[_date].Day  == 23)
		{
			_dateString = "rd";
		}		
		else
		{
			_dateString = "th";
		}

		return _dateString;
	}

    /// <summary>
    /// Opens the panel for the state CheckTournamentPlaying chose. In START, the stats are reset
    /// and redrawn and the competitor list and match info are filled before the transition.
    /// ChangeTopLogo is attached to the currency transition only when no tournament is saved as in
    /// progress. Other states do nothing here.
    /// </summary>
    IEnumerator ShowTournamentState()
    {
        // Defers the transition to the next frame, after CheckTournament has already bound the
        // buttons.
        yield return null;
        switch (tournamentState)
        {
            case TournamentState.SELECT:
                ButtonPressed((int)TournamentButton.TO_SELECT);
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0);
                break;
            case TournamentState.START:
                tournamentManager.ResetStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
                tournamentManager.DisplayStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
                ButtonPressed((int)TournamentButton.TO_START);
                tournamentManager.ShowCompetitorList(tournamentView.competitorTitle, tournamentView.competitorList, tournamentView.competitorPanelPrefab);
				SetPlayerAvatarScreenshot();
				CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true, 0);

				if(!TournamentDataManager.GetInstance().GetIsPlaying())
					CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += ChangeTopLogo;
                break;
        }

    }

	/// <summary>
	/// One-shot handler. It captures the avatar into the image's parent and removes itself from
	/// completeTransitionAction, so later currency transitions do not repeat it. It then shows the
	/// top logo for the saved country.
	/// </summary>
	void ChangeTopLogo()
	{
		playerAvatarController.GetCapturedSprite(tournamentView.imgAvatar.transform.parent.gameObject, 100f);

		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= ChangeTopLogo;

		tournamentTopLogo.ActivateTournamentTopLogo(TournamentDataManager.GetInstance ().GetCountry());
	}

    /// <summary>
    /// Every view button arrives here as an int cast to TournamentButton. Screen changes disable
    /// the buttons and set tournamentState before starting the transition, so the callback and
    /// MainBtnState see the new state. Day and event values pass on unchanged because OnDaySelected
    /// and OnEventSelected convert them. Values not listed do nothing.
    /// </summary>
    void ButtonPressed(int _button)
    {
        switch ((TournamentButton)_button)
        {
            case TournamentButton.TO_SELECT:
				tournamentView.DisableButton();
				tournamentState = TournamentState.SELECT;
				uiAudio.OnUITransition();
				TournamentStateToSelect (0f);
                break;
            case TournamentButton.TO_START:
				tournamentView.DisableButton();
                tournamentState = TournamentState.START;
				TournamentStateToStart(0f);
                break;
            case TournamentButton.TO_SHOW_COMPETITOR:
				tournamentView.DisableButton();
                tournamentState = TournamentState.COMPETITOR;
				// Hides the info panel that the competitor screen replaces.
				uiController.ActivateUI(false, "Tournament Info");
				uiAudio.OnUITransition();
                TournamentStateToCompetitor();
                break;
            case TournamentButton.TO_JS_SHOP:
				tournamentView.DisableButton();
                tournamentState = TournamentState.JSSHOP;
				uiController.ActivateUI(false, "Tournament Info");
				uiAudio.OnUITransition();
                TournamentStateToShop();
                break;
            case TournamentButton.TO_RANKING:
				tournamentView.DisableButton();
                tournamentState = TournamentState.RANKING;
				uiController.ActivateUI(false, "Tournament List");
				uiAudio.OnUITransition();
				TournamentStateToRanking();
                break;
            case TournamentButton.FIRST_DAY:
            case TournamentButton.SECOND_DAY:
            case TournamentButton.THIRD_DAY:
            case TournamentButton.FORTH_DAY:
                OnDaySelected(_button);
                break;
            case TournamentButton.FIRST_EVENT:
            case TournamentButton.SECOND_EVENT:
            case TournamentButton.THIRD_EVENT:
                OnEventSelected(_button);
                break;
        }
    }
    
    /// <summary>
    /// Shows the tournament list after _delay. DisableUI hides the ranking and list panels, then
    /// only the list is re-enabled. Pending completion callbacks are cleared before the select
    /// callback and RemoveCompleteTransitionEvent are queued for this transition.
    /// </summary>
    private void TournamentStateToSelect(float _delay)
    {
		DisableUI();
		EnableUI("TournamentList");
       	isUITransition = true;
       	uiController.ClearOnCompleteTransition();
	   	uiController.ActivateUI(true, _delay, "Tournament List");
	   	uiAudio.OnUITransition();
	   	uiController.AddOnCompleteTransition(TournamentStateToSelectCallback);
		uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
    }

	/// <summary>
	/// Runs once the list is shown: shows the tip box, rebinds the buttons, clears the queued
	/// callbacks and re-enables input.
	/// </summary>
	private void TournamentStateToSelectCallback()
	{
		TipBoxManager.Instance.ShowTipBox(SceneState.SELECTTOURNAMENT, null);

		MainBtnState();
	   	uiController.ClearOnCompleteTransition();
		tournamentView.EnableButton();
	}

    /// <summary>
    /// Moves to the tournament info panel. With no tournament in progress, this is where one
    /// begins. The tapped event is saved as progress with today's date (currentWeeklyDate[0]), its
    /// places and its info, and the full opponent list is built and shown. That path needs
    /// selectedEvent set. With a tournament in progress, the saved state is shown unchanged.
    /// </summary>
    private void TournamentStateToStart(float _delay)
	{
		DisableUI();
		EnableUI("Information");
       	tournamentManager.ResetStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);

		if(!TournamentDataManager.GetInstance().GetIsPlaying())
		{
		   	currentPlayingTournament = selectedEvent;
			TournamentDataManager.GetInstance().SetProgress(true, currentWeeklyDate[0], selectedEvent.GetInfo().GetCurrentPlaces(),
			                                                selectedEvent.GetInfo());
			tournamentManager.SetFullOpponentList();
            tournamentManager.ShowCompetitorList(tournamentView.competitorTitle, tournamentView.competitorList, tournamentView.competitorPanelPrefab);
			tournamentTopLogo.ActivateTournamentTopLogo(TournamentDataManager.GetInstance().GetCountry());
			SetPlayerAvatarScreenshot();
		}
	   
	   	uiController.ClearOnCompleteTransition();
       	isUITransition = true;
	   	uiController.ActivateUI(true, _delay, "Tournament Info");
	   	uiAudio.OnUITransition();
	   	uiController.AddOnCompleteTransition(TournamentStateToStartCallback);
	   	uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
	}
	
	/// <summary>
	/// Runs when the info panel has appeared and detaches itself. If the avatar image still has no
	/// sprite, it requests a capture, whose result reaches the two-argument
	/// SetPlayerAvatarScreenshot through OnCaptureComplete. The stats are drawn and the buttons
	/// rebound last.
	/// </summary>
	private void TournamentStateToStartCallback()
	{
	   	tournamentView.EnableButton();
	   	uiController.OnCompleteTransition -= TournamentStateToStartCallback;

		if(tournamentView.imgAvatar.GetComponent<Image>().sprite == null)
			playerAvatarController.GetCapturedSprite(tournamentView.imgAvatar.transform.parent.gameObject, 100f);
		
	   	tournamentManager.DisplayStatInfo(tournamentView.playerInfo, tournamentView.opponentInfo);
	   	MainBtnState();
	}
    
    /// <summary>
    /// Shows the competitor panel with no delay, queuing the same pair of callbacks as the other
    /// transitions.
    /// </summary>
    private void TournamentStateToCompetitor()
    {
       	DisableUI();
       	EnableUI("Competitor");
       	isUITransition = true;
       	uiController.ClearOnCompleteTransition();
	   	uiController.ActivateUI(true, "Tournament Competitor");
	   	uiAudio.OnUITransition();
       	uiController.AddOnCompleteTransition(TournamentStateToCompetitorCallback);
       	uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
    }
    
    private void TournamentStateToCompetitorCallback()
    {
		TipBoxManager.Instance.ShowTipBox(SceneState.TOURNAMENTCOMPETITORS, null);
        MainBtnState();
	   	uiController.ClearOnCompleteTransition();
        tournamentView.EnableButton();
    }

    /// <summary>
    /// Unlike the other transitions, this activates no uiController panel itself. jsShopManager
    /// opens the shop panel, and the two callbacks wait on uiController's completion list.
    /// </summary>
    private void TournamentStateToShop()
    {
       	isUITransition = true;
       	uiController.ClearOnCompleteTransition();
	   	jsShopManager.ActivateJSPlusPanel();
	   	uiController.AddOnCompleteTransition(TournamentStateToShopCallback);
	   	uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
    }
    
    private void TournamentStateToShopCallback()
    {
        MainBtnState();
	   uiController.ClearOnCompleteTransition();
        tournamentView.EnableButton();
    }
    
    /// <summary>
    /// Shows the ranking panel with no delay. It hides the list first through DisableUI.
    /// </summary>
    private void TournamentStateToRanking()
    {
		DisableUI();
		EnableUI("Ranking");
       	uiController.ClearOnCompleteTransition();
       	isUITransition = true;
	   	uiController.ActivateUI(true, "Ranking");
	   	uiAudio.OnUITransition();
       	uiController.AddOnCompleteTransition(TournamentStateToRankingCallback);
       	uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
    }
    
    private void TournamentStateToRankingCallback()
    {
        MainBtnState();
	   	uiController.ClearOnCompleteTransition();
        tournamentView.EnableButton();
    }

	/// <summary>
	/// Picks the state from saved progress. With a tournament in progress, it sets the top logo,
	/// chooses START and loads the saved opponent lists. Otherwise it chooses SELECT, clears the
	/// tapped event and compares selectedDate with today by day of month only. For example, the
	/// 14th against the 14th unlocks the events, while the 15th locks them and shows available on
	/// with the selected date.
	/// </summary>
	void CheckTournamentPlaying()
	{
		if(TournamentDataManager.GetInstance ().GetIsPlaying())
        {
				tournamentTopLogo.SetTournamentTopLogo(TournamentDataManager.GetInstance().GetCountry());
				tournamentState = TournamentState.START;

				TournamentDataManager.GetInstance ().LoadFullList ();
				TournamentDataManager.GetInstance ().LoadCurrentList ();

		}
		else
		{
			tournamentState = TournamentState.SELECT;

			if(selectedDate.Day != DateTimeController.GetCurrentTime().Day)
			{
				ResetEventInfo(true);
				ActivateEventInfo(false);
				
				tournamentView.noticeTxt.text = LanguageManager.Instance.GetText ("available_on") + " " + selectedDate.Date.ToString ("dd/MM/yyyy");
			}
			else
			{
				ResetEventInfo(true);
				ActivateEventInfo(true);
			}
		}
	}
    
    /// <summary>
    /// Rebinds the title and the next and back buttons for tournamentState. RemoveAllListeners
    /// precedes each AddListener so repeated calls do not stack handlers; it removes only listeners
    /// added from code. COMPETITOR and RANKING hide the next button. In START, the title joins the
    /// country and event type names with underscores turned into spaces, for example Master_Series
    /// becomes Master Series.
    /// </summary>
    private void MainBtnState()
    {
        switch (tournamentState)
        {
            case TournamentState.SELECT:
			tournamentView.title.text = LanguageManager.Instance.GetText ("select_tournament");
                tournamentView.nextBtn.onClick.RemoveAllListeners();
                tournamentView.nextText.SetActive(true);
			tournamentView.nextText.GetComponent<Text>().text = LanguageManager.Instance.GetText ("ranking");
                tournamentView.nextBtn.gameObject.SetActive(true);
                tournamentView.nextBtn.onClick.AddListener(NextBtnStateSelecting);

                tournamentView.backBtn.onClick.RemoveAllListeners();
                tournamentView.backBtn.onClick.AddListener(BackBtnStateSelecting);
                break;
            case TournamentState.START:
			tournamentView.title.text = TournamentDataManager.GetInstance().GetCurrentEventInfo().GetCountry().ToString().Replace("_", " ") + " " + 
					TournamentDataManager.GetInstance().GetCurrentEventInfo().GetEventType().ToString().Replace("_", " ");
                tournamentView.nextText.SetActive(true);
			tournamentView.nextText.GetComponent<Text>().text = LanguageManager.Instance.GetText ("ok");
                tournamentView.nextBtn.gameObject.SetActive(true);
                tournamentView.nextBtn.onClick.RemoveAllListeners();
                tournamentView.nextBtn.onClick.AddListener(NextBtnStateStarting);

                tournamentView.backBtn.onClick.RemoveAllListeners();
                tournamentView.backBtn.onClick.AddListener(BackBtnStateStarting);
                break;
            case TournamentState.COMPETITOR:
			tournamentView.title.text = LanguageManager.Instance.GetText ("tournament_competitor");
                tournamentView.nextBtn.onClick.RemoveAllListeners();
                tournamentView.nextText.SetActive(false);
                tournamentView.nextBtn.gameObject.SetActive(false);

                tournamentView.backBtn.onClick.RemoveAllListeners();
                tournamentView.backBtn.onClick.AddListener(BackBtnStateCompetitor);
                break;
            case TournamentState.JSSHOP:
			tournamentView.title.text = LanguageManager.Instance.GetText ("js_shop");
                tournamentView.nextText.SetActive(true);
			tournamentView.nextText.GetComponent<Text>().text = LanguageManager.Instance.GetText ("start");
                tournamentView.nextBtn.gameObject.SetActive(true);
                tournamentView.nextBtn.onClick.RemoveAllListeners();
                tournamentView.nextBtn.onClick.AddListener(NextBtnStateShop);

                tournamentView.backBtn.onClick.RemoveAllListeners();
                tournamentView.backBtn.onClick.AddListener(BackBtnStateShop);
                break;
            case TournamentState.RANKING:
			tournamentView.title.text = LanguageManager.Instance.GetText ("tournament_ranking");
                tournamentView.nextBtn.onClick.RemoveAllListeners();
                tournamentView.nextText.SetActive(false);
                tournamentView.nextBtn.gameObject.SetActive(false);

                tournamentView.backBtn.onClick.RemoveAllListeners();
                tournamentView.backBtn.onClick.AddListener(BackBtnStateRanking);
                break;
        }
    }

	// Update is called once per frame
	void Update () 
	{
		// Escape, which Unity also reports for the Android back button, runs the current state's
		// back handler. It does so only while no popup is shown, no transition is pending and
		// uiController reports no running tweens. GetKeyUp fires once per release, so holding the
		// key does not repeat it.
		if(!DataManager.Instance.IsShowPopUpMenu && !DataManager.Instance.IsShowPopUp)
		{
			if(!isUITransition && !(uiController.CheckTotalTweening() > 0))
			{
				if(Input.GetKeyUp(KeyCode.Escape))
				{
					Debug.Log("Pressed");
					switch(tournamentState)
					{
						case TournamentState.SELECT:
							BackBtnStateSelecting();
						break;
						case TournamentState.START:
							BackBtnStateStarting();
						break;
						case TournamentState.COMPETITOR:
							BackBtnStateCompetitor();
						break;
						case TournamentState.JSSHOP:
							BackBtnStateShop();
						break;
						case TournamentState.RANKING:
							BackBtnStateRanking();
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Queued after each state callback. It ends the transition guard so Escape works again, then
	/// detaches itself. The log runs whenever any handler, this one included, is still attached.
	/// </summary>
	private void RemoveCompleteTransitionEvent()
	{
		isUITransition = false;
		if(uiController.OnCompleteTransition != null)
		{
			Debug.Log("Remove the Transition Event");
		}

		uiController.OnCompleteTransition -= RemoveCompleteTransitionEvent;
	}

	#region Tournament Main Button
	/// <summary>
	/// In SELECT, the next button opens the rankings.
	/// </summary>
	private void NextBtnStateSelecting()
	{
		ButtonPressed((int)TournamentButton.TO_RANKING);
	}

	/// <summary>
	/// Leaves the tournament list for the menu. The list slides out, the top banner hides, and
	/// BackToMenuCallback runs once the transition completes. The guard is set before the
	/// transition starts, so Escape cannot fire this twice.
	/// </summary>
	private void BackBtnStateSelecting()
	{
		uiAudio.OnButtonClicked();
		isUITransition = true;

		uiController.ActivateUI(false, "Tournament List");
		uiAudio.OnUITransition();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0);
		
		uiController.ClearOnCompleteTransition();
		uiController.AddOnCompleteTransition(BackToMenuCallback);
		uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
	}

	/// <summary>
	/// In START, the next button opens the shop.
	/// </summary>
	private void NextBtnStateStarting()
	{
		ButtonPressed((int)TournamentButton.TO_JS_SHOP);
	}

	/// <summary>
	/// Same path as leaving the list, but from the info panel, and the tournament logo is hidden as
	/// well.
	/// </summary>
	private void BackBtnStateStarting()
	{
		Debug.Log ("BackBtnStateStarting");
		uiAudio.OnButtonClicked();
		isUITransition = true;

		uiController.ActivateUI(false, "Tournament Info");
		uiAudio.OnUITransition();
		tournamentTopLogo.DeactivateTournamentTopLogo();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0);

		uiController.ClearOnCompleteTransition();
		uiController.AddOnCompleteTransition(BackToMenuCallback);
		uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
	}

	/// <summary>
	/// Loads the HOWTOSTART scene, the same load NextBtnStateShopCallback uses when the story
	/// branch does not apply.
	/// </summary>
	private void StartTournament()
	{
		SceneManager.GetInstance().LoadLevel((int)SceneState.HOWTOSTART, true);
	}

	/// <summary>
	/// TO_START first queues the info panel's callbacks and starts its transition. Then the
	/// competitor panel hides and one more RemoveCompleteTransitionEvent is queued. Queueing it
	/// after TO_START keeps it out of that path's ClearOnCompleteTransition call.
	/// </summary>
	private void BackBtnStateCompetitor()
	{
		ButtonPressed((int)TournamentButton.TO_START);
		isUITransition = true;
		uiController.ActivateUI(false, "Tournament Competitor");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
	}
	
	/// <summary>
	/// Nothing happens unless MinusEnergy succeeds with the event's energy cost. The opponent is
	/// stored as an AI character with the current challenger's id. Tournament mode, the event's
	/// winning score, single game type and the country's stadium are saved too. The shop, logo and
	/// banner then close, and NextBtnStateShopCallback waits for the currency transition.
	/// </summary>
	private void NextBtnStateShop()
	{
		if(CurrencySystemController.Instance.CurrencySystemManager().MinusEnergy(TournamentDataManager.GetInstance().GetEnergyUsed()))
		{
			SelectedCharacter _selectedCharacter;
			_selectedCharacter.playerType = PlayerType.AI;
			_selectedCharacter.id = TournamentDataManager.GetInstance().GetCurrentChallenger();
			DataManager.Instance.OnSaveSelectedGameMode(GameMode.TOURNAMENT);
			DataManager.Instance.OnSaveSelectedWinningScore(TournamentDataManager.GetInstance().GetWinningScore());
			DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
			DataManager.Instance.StadiumID = DataManager.Instance.GetStadiumByCountry(TournamentDataManager.GetInstance().GetCountry()).StadiumID;

			DataManager.Instance.OnSaveSelectedCharacter(_selectedCharacter);

			jsShopManager.DeactivateJSPlusPanel(null);
			tournamentTopLogo.DeactivateTournamentTopLogo();

			CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false, 0);

			CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction += NextBtnStateShopCallback;
		}
	}
	
	/// <summary>
	/// One-shot: it detaches itself first. When GetIsUnlocking and CheckIsShowDown both return
	/// true, the story is set to PREMATCH and BEFOREPLAYING loads with the fast loader. Otherwise
	/// HOWTOSTART loads.
	/// </summary>
	private void NextBtnStateShopCallback()
	{
		CurrencySystemController.Instance.CurrencySystemManager().completeTransitionAction -= NextBtnStateShopCallback;
		tournamentTopLogo.DeactivateTournamentTopLogo();

		if(TournamentDataManager.GetInstance().GetIsUnlocking() && TournamentDataManager.GetInstance().CheckIsShowDown())
		{
			TournamentDataManager.GetInstance().SetStoryState(StoryState.PREMATCH);
            SceneManager.GetInstance().LoadLevel_Fast((int)SceneState.BEFOREPLAYING, true);
		}
		else
		{
            SceneManager.GetInstance().LoadLevel((int)SceneState.HOWTOSTART, true);
		}
	}

	/// <summary>
	/// TO_START restarts the info transition. The shop panel's close callback is
	/// RemoveCompleteTransitionEvent, which ends the Escape guard.
	/// </summary>
	private void BackBtnStateShop()
	{
		uiAudio.OnButtonClicked();
		ButtonPressed((int)TournamentButton.TO_START);
		isUITransition = true;

		jsShopManager.DeactivateJSPlusPanel(RemoveCompleteTransitionEvent);
	}
	
	/// <summary>
	/// TO_SELECT starts the list transition and sets the guard. The ranking panel is then hidden
	/// and a further RemoveCompleteTransitionEvent is queued.
	/// </summary>
	private void BackBtnStateRanking()
	{
		uiAudio.OnButtonClicked();
		ButtonPressed((int)TournamentButton.TO_SELECT);
		uiController.ActivateUI(false, "Ranking");
		uiAudio.OnUITransition();
		uiController.AddOnCompleteTransition(RemoveCompleteTransitionEvent);
	}
	#endregion

	/// <summary>
	/// Hides the logo, returns to the menu and clears pending uiController callbacks.
	/// </summary>
	private void BackToMenuCallback()
	{
		tournamentTopLogo.DeactivateTournamentTopLogo();
		SceneManager.GetInstance ().BackToMenu ();
		uiController.ClearOnCompleteTransition();
	}

    /// <summary>
    /// The calendar label updates on every call, but pressing the day already selected returns
    /// early, so the highlights and events are not rebuilt. For a new day, it stores the date and
    /// clears the day highlights. It then re-checks the lock state and publishes that day's events;
    /// for example, SECOND_DAY reads list index 1.
    /// </summary>
    private void OnDaySelected(int _selected)
	{
		// TournamentButton day values start at FIRST_DAY, so subtracting it gives an index of 0 to 3
		// into currentWeeklyDate. Any other value is out of range.
		tournamentView.date.text = LanguageManager.Instance.GetText ("calendar") + "\n" + currentWeeklyDate[_selected - (int)TournamentButton.FIRST_DAY].ToString("dd/MM/yy");

		if (currentWeeklyDate [_selected - (int)TournamentButton.FIRST_DAY] == selectedDate) {
				return;
		}

		selectedDate = currentWeeklyDate[_selected - (int)TournamentButton.FIRST_DAY];
		ResetAllDayButtons();

		CheckTournamentPlaying ();

		switch ((TournamentButton)_selected)
		{
		case TournamentButton.FIRST_DAY:
			tournamentEventInfos = tournamentManager.GetCurrentTournamentList(0);
			OnEventShow.Invoke(tournamentEventInfos);
			tournamentView.firstDaySelect.SetActive(true);
			break;
		case TournamentButton.SECOND_DAY:
			tournamentEventInfos = tournamentManager.GetCurrentTournamentList(1);
			OnEventShow.Invoke(tournamentEventInfos);
			tournamentView.secondDaySelect.SetActive(true);
			break;
		case TournamentButton.THIRD_DAY:
			tournamentEventInfos = tournamentManager.GetCurrentTournamentList(2);
			OnEventShow.Invoke(tournamentEventInfos);
			tournamentView.thirdDaySelect.SetActive(true);
			break;
		case TournamentButton.FORTH_DAY:
			tournamentEventInfos = tournamentManager.GetCurrentTournamentList(3);
			OnEventShow.Invoke(tournamentEventInfos);
			tournamentView.fourthDaySelect.SetActive(true);
			break;
		}
		
		// Only for today: a World Cup already finished on this date shows the completion marker
		// and the third blocker, and any other day hides both. Both sides use dd/MM/yyyy, so the
		// time of day is ignored.
		if(selectedDate.Date.ToString("dd/MM/yyyy") == DateTimeController.GetCurrentTime().ToString("dd/MM/yyyy"))
		{
			if(TournamentDataManager.GetInstance().CheckWorldCupFinished(selectedDate.Date.ToString("dd/MM/yyyy")))
			{
				tournamentView.worldCupComplete.SetActive(true);
				tournamentView.blocker[2].SetActive(true);
			}
			else
			{
				tournamentView.worldCupComplete.SetActive(false);
				tournamentView.blocker[2].SetActive(false);
			}
		}
		else
		{
			tournamentView.worldCupComplete.SetActive(false);
			tournamentView.blocker[2].SetActive(false);
		}
	}

	/// <summary>
	/// Clears all four day highlights, so only the one set afterwards stays lit.
	/// </summary>
	private void ResetAllDayButtons()
	{
		tournamentView.firstDaySelect.SetActive(false);
		tournamentView.secondDaySelect.SetActive(false);
		tournamentView.thirdDaySelect.SetActive(false);
		tournamentView.fourthDaySelect.SetActive(false);
	}

    /// <summary>
    /// Acts only when no tournament is in progress and the selected day is today by day of month.
    /// It highlights the slot and asks for confirmation, showing the event's cost between two
    /// localized question parts. Yes runs TournamentSelected and No runs TournamentDeselected, and
    /// the buttons stay disabled until one of them re-enables them. _selected must be an event
    /// value, or selectedEvent stays null and GetInfo fails.
    /// </summary>
    private void OnEventSelected(int _selected)
	{
        if (!TournamentDataManager.GetInstance().GetIsPlaying())
        {
			ResetEventInfo(true);

			if(selectedDate.Day == DateTimeController.GetCurrentTime().Day)
			{
				switch ((TournamentButton)_selected)
				{
				case TournamentButton.FIRST_EVENT:
					selectedEvent = tournamentView.eventInfo[0];
					tournamentView.highlightedBar[0].SetActive(true);
					break;
				case TournamentButton.SECOND_EVENT:
					selectedEvent = tournamentView.eventInfo[1];
					tournamentView.highlightedBar[1].SetActive(true);
					break;
				case TournamentButton.THIRD_EVENT:
					selectedEvent = tournamentView.eventInfo[2];
					tournamentView.highlightedBar[2].SetActive(true);
					break;
				}
				
				AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.CONFIRM, 
				                                                      LanguageManager.Instance.GetText ("tournament_ques_1") + selectedEvent.GetInfo().GetCost() 
				                                                      + ".\n" + LanguageManager.Instance.GetText ("tournament_ques_2"), LanguageManager.Instance.GetText ("yes"), LanguageManager.Instance.GetText ("no"), 
				                                                      TournamentSelected, TournamentDeselected, true);
				
				tournamentView.DisableButton ();
			}
        }
	}

	/// <summary>
	/// Pays the entry with coins. Whether RemoveJSCoin succeeds decides which handler BtnAction
	/// later runs: the start callback or the deselect. Each handler is removed before it is added,
	/// so repeated presses leave one copy; removing an absent handler has no effect.
	/// </summary>
	public void TournamentSelected()
	{
		if(selectedEvent != null)
		{
			if(CurrencySystemController.Instance.CurrencySystemManager().RemoveJSCoin(selectedEvent.GetInfo().GetCost(), LanguageManager.Instance.GetText("good_luck"), true, true))
			{

				CurrencySystemController.Instance.CurrencySystemManager().BtnAction -= TournamentSelectedCallback;
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction += TournamentSelectedCallback;
			}
			else
			{
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction -= TournamentDeselected;
				CurrencySystemController.Instance.CurrencySystemManager().BtnAction += TournamentDeselected;
			}
		}
	}

	/// <summary>
	/// TO_START records progress for selectedEvent synchronously inside TournamentStateToStart, so
	/// the saves below persist the new tournament. The list panel then closes, the buttons
	/// re-enable, BtnAction is cleared and the session is logged.
	/// </summary>
	public void TournamentSelectedCallback()
	{
		ButtonPressed((int)TournamentButton.TO_START);
		uiController.ActivateUI(false, "Tournament List");
		uiAudio.OnUITransition();

		TournamentDataManager.GetInstance().SaveTournamentData();
		TournamentDataManager.GetInstance ().SaveTournamentCount ();
		TournamentDataManager.GetInstance ().SaveEventInfo ();
		TournamentDataManager.GetInstance ().SaveFullList ();
		TournamentDataManager.GetInstance ().SaveCurrentList ();
		tournamentView.EnableButton();

		CurrencySystemController.Instance.CurrencySystemManager().ClearBtnAction();
		LogEvent ();
	}

	/// <summary>
	/// Closes the confirm box, forgets the tapped event and its highlight, and re-enables the
	/// buttons.
	/// </summary>
	public void TournamentDeselected()
	{
		AlertMessageController.Instance.DestroyMessageBox(true);
		// As in TournamentSelectedCallback, BtnAction is cleared so this does not run on a later
		// currency popup, before the callback of an entry that was paid.
		CurrencySystemController.Instance.CurrencySystemManager().ClearBtnAction();

		ResetEventInfo(true);
		tournamentView.EnableButton();
	}

	/// <summary>
	/// Inverted flag: true hides the blocker and notice so events can be tapped, and false shows
	/// them.
	/// </summary>
	private void ActivateEventInfo(bool _activate)
	{
		tournamentView.mainBlocker.SetActive(!_activate);
		tournamentView.notice.SetActive(!_activate);
	}

	/// <summary>
	/// Clears the three highlight bars. With _isAll true, the selection is dropped. With false, it
	/// is restored from the saved event info, whose id is used directly as an eventInfo index, so
	/// it must be 0 to 2.
	/// </summary>
	private void ResetEventInfo(bool _isAll)
	{
		if(_isAll)
			selectedEvent = null;
		else
			selectedEvent = tournamentView.eventInfo[TournamentDataManager.GetInstance().GetCurrentEventInfo().GetId()];
		
		tournamentView.highlightedBar[0].SetActive(false);
		tournamentView.highlightedBar[1].SetActive(false);
		tournamentView.highlightedBar[2].SetActive(false);
	}

	/// <summary>
	/// Refreshes the competitor list and match info with no sprite.
	/// </summary>
	void SetPlayerAvatarScreenshot()
	{
		tournamentManager.SetCompetitorList(tournamentView.competitorList, null);
		tournamentManager.DisplayMatchInfo(tournamentView.playerInfo, tournamentView.opponentInfo, tournamentView.stadiumInfo, null);
	}

	/// <summary>
	/// Receives the captured avatar through OnCaptureComplete. It shows the image hidden in
	/// Initialize and passes the sprite to the same two calls.
	/// </summary>
	void SetPlayerAvatarScreenshot(PlayerType _type, Sprite _sprite)
	{
		tournamentView.imgAvatar.SetActive(true);
			tournamentManager.SetCompetitorList(tournamentView.competitorList, _sprite);
			tournamentManager.DisplayMatchInfo(tournamentView.playerInfo, tournamentView.opponentInfo, tournamentView.stadiumInfo, _sprite);
	}

	#region Flurry
	/// <summary>
	/// Sends a GameSession analytics event whose Tournament parameter names the current event type.
	/// Types other than the four listed send nothing.
	/// </summary>
	public void LogEvent()
	{
		Dictionary<string,string> _eventParams = new Dictionary<string, string>();
		
		if(TournamentDataManager.GetInstance().GetCurrentEventInfo ().GetEventType() == TournamentType.Grand_Prix)
		{
			_eventParams.Add("Tournament", "Grand Prix");
			FlurryAnalyticsController.Instance.LogEvent (FlurryEventType.GameSession.ToString (), _eventParams, false);
		}
		else if(TournamentDataManager.GetInstance().GetCurrentEventInfo ().GetEventType() == TournamentType.Master_Series)
		{
			_eventParams.Add("Tournament", "Master Series");
			FlurryAnalyticsController.Instance.LogEvent (FlurryEventType.GameSession.ToString (), _eventParams, false);
		}
		else if(TournamentDataManager.GetInstance().GetCurrentEventInfo ().GetEventType() == TournamentType.Open)
		{
			_eventParams.Add("Tournament", "Open");
			FlurryAnalyticsController.Instance.LogEvent (FlurryEventType.GameSession.ToString (), _eventParams, false);
		}
		else if(TournamentDataManager.GetInstance().GetCurrentEventInfo ().GetEventType() == TournamentType.World_Cup)
		{
			_eventParams.Add("Tournament", "World Cup");
			FlurryAnalyticsController.Instance.LogEvent (FlurryEventType.GameSession.ToString (), _eventParams, false);
		}
 }
	#endregion
	/// <summary>
	/// Hides only the ranking and list panels; the information and competitor panels keep their
	/// state.
	/// </summary>
	public void DisableUI()
	{
		rankingUI.SetActive(false);
		tournamentListUI.SetActive(false);
	}

	/// <summary>
	/// Turns on one panel by name; a name not listed does nothing.
	/// </summary>
	public void EnableUI(string _name)
	{
		switch (_name) 
		{
		case "Information":
			informationUI.SetActive(true);
			break;
		case "Ranking":
			rankingUI.SetActive(true);
			break;
		case "Competitor":
			competitorUI.SetActive(true);
			break;
		case "TournamentList":
			tournamentListUI.SetActive(true);
			break;
		}
	}
}
