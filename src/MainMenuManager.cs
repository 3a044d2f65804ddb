/*
 * Drives the main menu scene's navigation between a start page, the top-level pages (home, play,
 * setting) and the sub-pages or match launches under home and play. Each change runs in two
 * phases. UpdateMainUI, UpdatePlayUI and UpdateHomeUI record the previous state, store the new one
 * and tell MainMenuView to hide what is showing. The Repos handlers, wired to the view's events in
 * Awake, then show the new page or save the state and load a match scene. Button handlers ignore
 * clicks while UIController reports running tweens, and Start reads back any state saved through
 * DataManager so the menu reopens where it was left.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// The values double as the glow bar slot and the page index passed to MainMenuView; STARTPAGE
	/// (-1) is handled by StartPageView instead of MainMenuView.
	/// </summary>
	public enum MainMenuSub
	{
		HOME, PLAY, SETTING, STARTPAGE = - 1
	}
	
	/// <summary>
	/// Values 0 to 4 are the play sub-pages shown through ActivePlaySub; PLAYMENU (-1) means no
	/// sub-page is open, so selecting it hides the previous one.
	/// </summary>
	public enum MainMenuPlaySub
	{
		EXHIBITION, MULTIPLAYER, TOURNAMENT, LOCKERROOM, HOWTOPLAY,
		/// <summary>
		/// SINGLE and the entries after it start at 100 so they never collide with the on-screen
		/// sub-pages; ReposPlayUI loads a match scene for these values instead of opening a page. The
		/// entries follow in order as 101, 102 and 103.
		/// </summary>
		PLAYMENU = -1,SINGLE = 100, DOUBLE, MULTIPLAYERLAN, MULTIPLAYERONLINE,
	}
	
	/// <summary>
	/// Numbered differently from MainMenuPlaySub (EXHIBITION is 2 here but 0 there), so a stored
	/// int sub-state only has meaning alongside the current mainMenuSub. HOMEMENU (-1) means no
	/// home sub-page is open.
	/// </summary>
	public enum HomeMenuSub
	{
		TIP, ACHIEVEMENT, EXHIBITION, HOWTOPLAY, GIFFME, CREDIT, MULTIPLAYER,
		HOMEMENU = - 1, SINGLE = 100, DOUBLE, MULTIPLAYERLAN, MULTIPLAYERONLINE,
	}
	
	private MainMenuView mainMenuView;
	private StartPageView startPageView;
	private PremiumShopManager shopManager;
	private UIController uiController;
	
	/// <summary>
	/// The previous value names the page to hide in the Update methods, and it is what
	/// SetCurrentState saves as the page to return to after a match.
	/// </summary>
	private MainMenuPlaySub playSub;
	private MainMenuPlaySub previousPlaySub;
	private HomeMenuSub homeSub;
	private HomeMenuSub previousHomeSub;
	
	private SnapToGrid snappingTool;
	private float mainMenuSnappingOffset;
	private float menuBarSnappingOffset;
	/// <summary>
	/// mainMenuGrid is the slot the glow sits on and the start of its next move; glowingGrid is the
	/// slot from the last snap, one less than the tool's selected grid.
	/// </summary>
	private int mainMenuGrid;
	private int glowingGrid;
	
	/// <summary>
	/// Target used by UpdateMainUI when it is called with a negative value; Start sets it to HOME.
	/// </summary>
	private MainMenuSub fixedMainMenuSub;
	private MainMenuSub mainMenuSub;
	private MainMenuSub previousMainMenuSub;
	private UIAudio uiAudio;
	
	private Vector3 mainMenuPos = new Vector3 (0f, - 90f, 0f);
	private Vector3 displayPos = new Vector3 (0f, - 66f, 0f);
	private Vector3 hidePos = new Vector3 (4000f, - 66f, 0f);
	private readonly Color32 onPressed = new Color32 (255,216,62,255);
	private readonly Color32 onIdle = new Color32 (239,239,239,255);
	
	/// <summary>
	/// Number of top-level pages; the bar width divided by this gives the width of one glow slot.
	/// </summary>
	private readonly int maxPages = 3;
	/// <summary>
	/// Set the first time a Repos method slides the top banner in, so later Repos calls skip that
	/// step.
	/// </summary>
	private bool isBannerIn;

	void Awake ()
	{
		snappingTool = new SnapToGrid ();
		// Each named object must exist when Awake runs; GameObject.Find returns null otherwise and
		// the chained GetComponent throws.
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
		mainMenuView = transform.GetComponent<MainMenuView> ();
		uiAudio = GameObject.Find ("UIAudio").GetComponent<UIAudio> ();
		shopManager = GameObject.Find ("PremiumShop").GetComponent<PremiumShopManager>();
		startPageView = GameObject.Find ("StartPage").GetComponent<StartPageView>();
		
		// The glow's starting x minus one slot width; for example, a bar 900 wide has 300-wide
		// slots, so a glow at x 0 gives an offset of -300.
		menuBarSnappingOffset = mainMenuView.glowingObject.GetComponent<RectTransform> ().transform.localPosition.x - (mainMenuView.mainMenubar.GetComponent<RectTransform> ().rect.width / maxPages);
		mainMenuGrid = 0;
		
		// Subscribed in Awake so the handlers that finish each transition are in place before
		// Start triggers the first one.
		mainMenuView.OnReposPlayUI += ReposPlayUI;
		mainMenuView.OnReposMainUI += ReposMainUI;
		mainMenuView.OnReposHomeUI += ReposHomeUI;
		mainMenuView.OnTransitionComplete += OnUITransitionComplete;
	}

	// Use this for initialization
	void Start ()
	{
		mainMenuView.OnPlaySubClicked += UpdatePlayUI;
		mainMenuView.OnButtonClicked += uiAudio.OnButtonClicked;

		// Defaults before any restore: no sub-page open, with HOME as the fallback target for
		// UpdateMainUI.
		playSub = MainMenuPlaySub.PLAYMENU;
		homeSub = HomeMenuSub.HOMEMENU;
		fixedMainMenuSub = MainMenuSub.HOME;

		// The start page is shown only on the first launch of the app. ReposMainUI, ReposPlayUI and
		// ReposHomeUI set IsApplicationLoaded, so later visits skip it.
		if (!DataManager.Instance.IsApplicationLoaded)
				mainMenuSub = MainMenuSub.STARTPAGE;
		else
				mainMenuSub = MainMenuSub.HOME;

		// A state saved by SetCurrentState before a match scene loads overrides the start-page
		// choice. The single saved sub-state is cast to both enums, and the branch below passes
		// only the one that matches the restored main state. For example, main state 0 with
		// sub-state 2 calls UpdateHomeUI(2), which reopens the EXHIBITION home page.
		if (DataManager.Instance.GetIsStateAvailable()) {
			mainMenuSub = (MainMenuSub)DataManager.Instance.GetMainState ();
			playSub = (MainMenuPlaySub)DataManager.Instance.GetSubState ();
			homeSub = (HomeMenuSub)DataManager.Instance.GetSubState ();
		} else if (!AudioManager.GetInstance().GetBGMIsPlaying()){
		}
		// PLAY and HOME go through the normal Update transition with the restored sub-state;
		// SETTING starts nothing here.
		if (mainMenuSub == MainMenuSub.STARTPAGE)
				startPageView.InitStartPage ();
		else if (mainMenuSub == MainMenuSub.PLAY)
				UpdatePlayUI ((int)playSub);
		else if (mainMenuSub == MainMenuSub.HOME)
				UpdateHomeUI ((int)homeSub);

        // Each time this component starts, these two player values are cleared.
        PlayerDataManager.Instance.Stamina = 0;
        PlayerDataManager.Instance.Supershot = 0;
	}
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape does nothing while a pop-up or pop-up menu is open.
			if (DataManager.Instance.IsShowPopUp || DataManager.Instance.IsShowPopUpMenu)
				return;

			if (mainMenuSub == MainMenuSub.HOME) {
				// Match-launch sub-states step back to the page recorded before the launch, and
				// open sub-pages close. Anything else, including HOMEMENU and any unlisted value,
				// asks whether to quit.
				switch (homeSub) {
				case HomeMenuSub.SINGLE:
				case HomeMenuSub.DOUBLE:
				case HomeMenuSub.MULTIPLAYERLAN:
				case HomeMenuSub.MULTIPLAYERONLINE:
						UpdateHomeUI ((int)previousHomeSub);
						break;
				case HomeMenuSub.EXHIBITION:
				case HomeMenuSub.MULTIPLAYER:
						// Passing HOMEMENU closes the open sub-page and returns to the home menu.
						OnButtonHomeSubClicked ((int)HomeMenuSub.HOMEMENU);
						break;
				default:
				case HomeMenuSub.TIP:
				case HomeMenuSub.ACHIEVEMENT:
				case HomeMenuSub.HOWTOPLAY:
				case HomeMenuSub.CREDIT:
				case HomeMenuSub.GIFFME:
						// Both callbacks close the box; only the confirm callback then quits the
						// application.
						AlertMessageController.Instance.InstantiateMessageBox (AlertMessageController.MESSAGE_TYPE.CONFIRM, 
						LanguageManager.Instance.GetText ("mes_mainmenu_1"), 
						LanguageManager.Instance.GetText ("yes"), 
						LanguageManager.Instance.GetText ("no"),
						() => {
								AlertMessageController.Instance.DestroyMessageBox (true);
								Application.Quit ();
						},
						() => {
								AlertMessageController.Instance.DestroyMessageBox (true);
						},true);
						break;
				}
			} else if (mainMenuSub == MainMenuSub.PLAY) {
				switch (playSub) {
				case MainMenuPlaySub.SINGLE:
				case MainMenuPlaySub.DOUBLE:
				case MainMenuPlaySub.MULTIPLAYERLAN:
				case MainMenuPlaySub.MULTIPLAYERONLINE:
						// UpdateHomeUI forwards this to UpdatePlayUI because mainMenuSub is PLAY,
						// so previousPlaySub is read as a play sub-state.
						UpdateHomeUI ((int)previousPlaySub);
						break;
				case MainMenuPlaySub.EXHIBITION:
				case MainMenuPlaySub.MULTIPLAYER:
						// Passing PLAYMENU closes the open sub-page and returns to the play menu.
						OnButtonPlaySubClicked ((int)MainMenuPlaySub.PLAYMENU);
						break;
				default:
				case MainMenuPlaySub.TOURNAMENT:
				case MainMenuPlaySub.LOCKERROOM:
				case MainMenuPlaySub.HOWTOPLAY:
						AlertMessageController.Instance.InstantiateMessageBox (AlertMessageController.MESSAGE_TYPE.CONFIRM, 
						LanguageManager.Instance.GetText ("mes_mainmenu_1"), 
						LanguageManager.Instance.GetText ("yes"), 
						LanguageManager.Instance.GetText ("no"),
						() => {
								AlertMessageController.Instance.DestroyMessageBox (true);
								Application.Quit ();
						},
						() => {
								AlertMessageController.Instance.DestroyMessageBox (true);
						},true);
						break;
				}
			} else {
				// SETTING and STARTPAGE have no sub-states, so Escape there asks whether to quit.
				AlertMessageController.Instance.InstantiateMessageBox (AlertMessageController.MESSAGE_TYPE.CONFIRM, 
				LanguageManager.Instance.GetText ("mes_mainmenu_1"), 
				LanguageManager.Instance.GetText ("yes"), 
				LanguageManager.Instance.GetText ("no"),
				() => {
						AlertMessageController.Instance.DestroyMessageBox (true);
						Application.Quit ();
				},
				() => {
						AlertMessageController.Instance.DestroyMessageBox (true);
				},true);
			}
		}
	}

	public void SetText ()
	{

	}

	public void StartSnapping ()
	{
		// The same SnapToGrid instance is reconfigured before each StartSnapping. It first uses
		// the scroll content width to snap the page scroll and read the page index, then the slot
		// width to move the glow to that page.
		snappingTool.AssignValue (maxPages, mainMenuView.mainMenuScrollObject.GetComponent<RectTransform> ().rect.width, (int)mainMenuSnappingOffset);
		snappingTool.StartSnapping ((int)mainMenuView.mainMenuScrollObject.GetComponent<RectTransform> ().transform.localPosition.x, mainMenuView.mainMenuScrollObject);
		mainMenuGrid = snappingTool.GetSelectedGrid ();

		snappingTool.AssignValue (maxPages, mainMenuView.mainMenubar.GetComponent<RectTransform> ().rect.width / maxPages, (int)menuBarSnappingOffset);
		// Moves the glow from glowingGrid to the swiped page. The selected grid minus one becomes
		// both glowingGrid and mainMenuSub, so the main state follows the swipe without going
		// through UpdateMainUI.
		snappingTool.StartSnapping (glowingGrid, mainMenuGrid, mainMenuView.glowingObject, 1);
		glowingGrid = snappingTool.GetSelectedGrid () - 1;
		mainMenuSub = (MainMenuSub)glowingGrid;
		mainMenuView.HighlightText ((MainMenuSub)glowingGrid, onPressed, onIdle);
	}
	
	public void OnButtonClicked (int _target)
	{
		// The sound plays before the tween check, so a click ignored during an animation is still
		// heard.
		uiAudio.OnButtonClicked ();

		if (uiController.CheckTotalTweening () > 0)
			return;

		// View clicks stay disabled through the change; UpdateMainUI re-enables them only when the
		// target page is already current.
		mainMenuView.enableClick = false;
		OnHighlightGlowingBar (_target);
        UpdateMainUI(_target);
	}

	public void OnButtonPlaySubClicked (int _value)
	{
		// Unlike OnButtonClicked, the tween check comes before the sound, so ignored clicks are
		// silent.
		if (uiController.CheckTotalTweening () > 0)
			return;
		uiAudio.OnButtonClicked ();
		mainMenuView.enableClick = false;

		// Multiplayer, tournament and locker room need the LockerRoom scene to have been visited at
		// least once. Until then, the player is sent to LOCKERROOM instead.
		if (_value == (int)MainMenuPlaySub.MULTIPLAYER || _value == (int)MainMenuPlaySub.TOURNAMENT || _value == (int)MainMenuPlaySub.LOCKERROOM) {
			if (SceneManager.GetInstance().GetSceneCount("LockerRoom") < 1) {
				UpdatePlayUI ((int)MainMenuPlaySub.LOCKERROOM);
			} else {
				UpdatePlayUI (_value);
			}
		} else {
			UpdatePlayUI (_value);
		}
	}
	
	public void OnButtonHomeSubClicked (int _value)
	{
		Debug.Log (uiController.CheckTotalTweening ());
		if (uiController.CheckTotalTweening () > 0)
			return;

		uiAudio.OnButtonClicked ();
		mainMenuView.enableClick = false;
		UpdateHomeUI (_value);
	}

	public void OnHighlightGlowingBar (int _target)
	{
		snappingTool.AssignValue (maxPages, mainMenuView.mainMenubar.GetComponent<RectTransform> ().rect.width / maxPages, (int)menuBarSnappingOffset);
		// StartSnapping reads the old mainMenuGrid as the start slot, so mainMenuGrid becomes
		// _target only afterwards and is the start of the next move.
		snappingTool.StartSnapping (mainMenuGrid, _target, mainMenuView.glowingObject, 1);
		glowingGrid = snappingTool.GetSelectedGrid () -1;
		mainMenuGrid = _target;
		OnSnapMenuBar ();
		mainMenuView.HighlightText ((MainMenuSub)_target, onPressed, onIdle);
	
	}

	public void OnSnapMenuBar ()
	{

	}

	public void UpdateMainUI (int _value = - 1)
	{
		previousMainMenuSub = mainMenuSub;
		
		// A call with no argument or any negative value targets fixedMainMenuSub.
		if (_value < 0)
				_value = (int)fixedMainMenuSub;

		// Re-selecting the current page starts no transition, so the click lock set by
		// OnButtonClicked is released here.
		if (_value == (int)previousMainMenuSub) {
				mainMenuView.enableClick = true;
				Debug.Log ("MainMenuManager : Ignore UI update, same state detected ...");
				return;
		}
		
		mainMenuSub = (MainMenuSub)_value;
		
		// Only the hide happens here; ReposMainUI, called through the view's OnReposMainUI, shows
		// the page now stored in mainMenuSub. Leaving STARTPAGE hides StartPageView instead.
		if (previousMainMenuSub != MainMenuSub.STARTPAGE)
				mainMenuView.ActiveMainMenu (false, (int)previousMainMenuSub);
		else
				startPageView.DisplayStartPage (false);

		uiAudio.OnUITransition ();
	}

	public void ReposMainUI ()
	{
        // Marks the app as loaded and the menu as active, and clears IsJoinedGame. Once the app is
        // loaded and no game is joined, the block is skipped, so IsMenuScene is set only on those
        // passes.
        if (!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame) {
				
				if(!DataManager.Instance.IsApplicationLoaded)
						DataManager.Instance.IsApplicationLoaded = true;
				
				if(DataManager.Instance.IsJoinedGame)
						DataManager.Instance.IsJoinedGame = false;
				
				if(!DataManager.Instance.IsMenuScene)
						DataManager.Instance.IsMenuScene = true;
		}

		// Shows the page UpdateMainUI stored, or the start page while the state is still
		// STARTPAGE.
		if (mainMenuSub != MainMenuSub.STARTPAGE)
             mainMenuView.ActiveMainMenu(true, (int)mainMenuSub);
		else
				startPageView.DisplayStartPage (true);

		if (isBannerIn == false) {
			mainMenuView.ActiveTopBanner (true, 0.1f);
			isBannerIn = true;
		}
	}
	
	public void UpdatePlayUI (int _value)
	{
		// UpdatePlayUI and UpdateHomeUI forward to each other by mainMenuSub (HOME goes to the
		// home method, PLAY to the play method), so at most one forward happens. SETTING and
		// STARTPAGE are handled here as play sub-states.
		if (mainMenuSub == MainMenuSub.HOME) {
				UpdateHomeUI (_value);
				return;
		}

		previousPlaySub = playSub;
		playSub = (MainMenuPlaySub)_value;
		
		// Hides what the new sub-state replaces: the menu bar for a sub-page, with tournament,
		// locker room and how-to-play also hiding the banner, or the previous sub-page when
		// returning to PLAYMENU or launching a match. ReposPlayUI completes the change.
		switch (playSub) {
		case MainMenuPlaySub.EXHIBITION:
		case MainMenuPlaySub.MULTIPLAYER:
				mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
				break;
		case MainMenuPlaySub.TOURNAMENT:
		case MainMenuPlaySub.LOCKERROOM:
		case MainMenuPlaySub.HOWTOPLAY:
				mainMenuView.ActiveTopBanner (false, 0.1f);
				mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
				break;
		case MainMenuPlaySub.PLAYMENU:
				mainMenuView.ActivePlaySub (false, (int)previousPlaySub);
				break;
		case MainMenuPlaySub.SINGLE:
		case MainMenuPlaySub.DOUBLE:
		case MainMenuPlaySub.MULTIPLAYERLAN:
		case MainMenuPlaySub.MULTIPLAYERONLINE:
				mainMenuView.ActiveTopBanner (false, 0.1f);
				mainMenuView.ActivePlaySub (false, (int)previousPlaySub);
				break;
		default:
				Debug.Log ("Invalid input value...");
				break;
		}

		uiAudio.OnUITransition ();
	}
	
	public void ReposPlayUI ()
	{
		if (isBannerIn == false) {
				mainMenuView.ActiveTopBanner (true, 0.1f);
				isBannerIn = true;
		}

		// Same flag update as in ReposMainUI.
		if (!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame) {
				
				if(!DataManager.Instance.IsApplicationLoaded)
						DataManager.Instance.IsApplicationLoaded = true;
				
				if(DataManager.Instance.IsJoinedGame)
						DataManager.Instance.IsJoinedGame = false;
				
				if(!DataManager.Instance.IsMenuScene)
						DataManager.Instance.IsMenuScene = true;
		}
		
		// Sub-pages are shown. PLAYMENU re-highlights the bar slot of mainMenuSub and shows the
		// bar again. Launch values save the game type, the mode and the return state before
		// loading a build index.
		switch (playSub) {
		case MainMenuPlaySub.EXHIBITION:
		case MainMenuPlaySub.MULTIPLAYER:
		case MainMenuPlaySub.TOURNAMENT:
		case MainMenuPlaySub.LOCKERROOM:
		case MainMenuPlaySub.HOWTOPLAY:
				mainMenuView.ActivePlaySub (true, (int)playSub);
				break;
		case MainMenuPlaySub.PLAYMENU:
				OnHighlightGlowingBar ((int)mainMenuSub);
				mainMenuView.ActiveMainMenuBar (true, (int)mainMenuSub);
				break;
		case MainMenuPlaySub.SINGLE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
                // Saves the play page that was open before the launch, not the launch value, so
                // Start reopens that page on return.
                DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel(5, false);
				break;
		case MainMenuPlaySub.DOUBLE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.DOUBLE);
                DataManager.Instance.OnSaveSelectedGameMode(GameMode.EXHIBITION);
                DataManager.Instance.SetCurrentState((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel(5, false);
				break;
		// Both network modes save GameType.SINGLE and load build index 7; only the GameMode
		// differs.
		case MainMenuPlaySub.MULTIPLAYERLAN:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
				DataManager.Instance.OnSaveSelectedGameMode (GameMode.LAN);
				DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel(7, false);
				break;
		case MainMenuPlaySub.MULTIPLAYERONLINE:
                DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
				DataManager.Instance.OnSaveSelectedGameMode (GameMode.ONLINE);
				DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousPlaySub);
                SceneManager.GetInstance().LoadLevel(7, false);
				break;
		default:
				Debug.Log ("Invalid input value...");
				break;
		}
	}

	public void OnUITransitionComplete (bool _control)
	{

	}
	
	public void UpdateHomeUI (int _value)
	{
		// Mirror of the check in UpdatePlayUI: the int is read as a home sub-state only when
		// mainMenuSub is not PLAY.
		if (mainMenuSub == MainMenuSub.PLAY) {
				UpdatePlayUI (_value);
				return;
		}
		
		previousHomeSub = homeSub;
		homeSub = (HomeMenuSub)_value;

		switch (homeSub) {
		// TIP and ACHIEVEMENT open their content at once without hiding anything, so clicks are
		// re-enabled here and ReposHomeUI leaves them alone.
		case HomeMenuSub.TIP:
				mainMenuView.enableClick = true;
				TipBoxManager.Instance.RandomTip ();
				break;
		case HomeMenuSub.ACHIEVEMENT:
				mainMenuView.enableClick = true;
				DailyAchievementController.Instance.ShowDailyAchievement ();
				break;
		case HomeMenuSub.EXHIBITION:
				mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
				break;
		case HomeMenuSub.MULTIPLAYER:
				mainMenuView.enableClick = true;
				// Resetting homeSub to HOMEMENU records no open home sub-page while the shop is
				// up; previousHomeSub still holds the prior value.
				shopManager.OnActivePremiumShopUi ();
                homeSub = HomeMenuSub.HOMEMENU;
				break;
		case HomeMenuSub.HOWTOPLAY:
				mainMenuView.ActiveTopBanner (false, 0.1f);
				mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
				break;
		case HomeMenuSub.GIFFME:
				mainMenuView.ActiveTopBanner (false, 0.1f);
				mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
				break;
		case HomeMenuSub.CREDIT:
				mainMenuView.ActiveTopBanner (false, 0.1f);
				mainMenuView.ActiveMainMenuBar (false, (int)mainMenuSub);
				break;
		case HomeMenuSub.HOMEMENU:
				mainMenuView.ActiveHomeSub (false, (int)previousHomeSub);
				break;
		// Launch values hide the banner and the open sub-page; ReposHomeUI then saves the state
		// and loads the match scene.
		case HomeMenuSub.SINGLE:
		case HomeMenuSub.DOUBLE:
		case HomeMenuSub.MULTIPLAYERLAN:
		case HomeMenuSub.MULTIPLAYERONLINE:
				mainMenuView.ActiveTopBanner (false, 0f);
				mainMenuView.ActiveHomeSub (false, (int)previousHomeSub);
				break;
		default:
				Debug.Log ("Invalid input value...");
				break;
		}
		uiAudio.OnUITransition ();
	}
	
	public void ReposHomeUI ()
	{
		if (isBannerIn == false) {
				mainMenuView.ActiveTopBanner (true, 0.1f);
				isBannerIn = true;
		}
		
		// Same flag update as in ReposMainUI.
		if (!DataManager.Instance.IsApplicationLoaded || DataManager.Instance.IsJoinedGame) {
				
				if(!DataManager.Instance.IsApplicationLoaded)
						DataManager.Instance.IsApplicationLoaded = true;
				
				if(DataManager.Instance.IsJoinedGame)
						DataManager.Instance.IsJoinedGame = false;
				
				if(!DataManager.Instance.IsMenuScene)
						DataManager.Instance.IsMenuScene = true;
		}
		
		switch (homeSub) {
		// Nothing to show here, because UpdateHomeUI already opened the content for these values.
		case HomeMenuSub.TIP:
		case HomeMenuSub.ACHIEVEMENT:
		case HomeMenuSub.MULTIPLAYER:
				break;
		case HomeMenuSub.EXHIBITION:
		case HomeMenuSub.HOWTOPLAY:
		case HomeMenuSub.GIFFME:
		case HomeMenuSub.CREDIT:
				mainMenuView.ActiveHomeSub (true, (int)homeSub);
				break;
		case HomeMenuSub.HOMEMENU:
				// With HOMEMENU, mainMenuSub is HOME (0), so the glow moves to slot 0 before the
				// bar is shown again.
				OnHighlightGlowingBar ((int)mainMenuSub);
				mainMenuView.ActiveMainMenuBar (true, (int)mainMenuSub);
				break;
		case HomeMenuSub.SINGLE:
				DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
				DataManager.Instance.OnSaveSelectedGameMode (GameMode.EXHIBITION);
				// Stores previousHomeSub so Start reopens the home page that was open before the
				// match.
				DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance().LoadLevel(5, false);
				break;
		case HomeMenuSub.DOUBLE:
				DataManager.Instance.OnSaveSelectedGameType(GameType.DOUBLE);
				DataManager.Instance.OnSaveSelectedGameMode (GameMode.EXHIBITION);
				DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance().LoadLevel(5, false);
				break;
		case HomeMenuSub.MULTIPLAYERLAN:
				DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
				DataManager.Instance.OnSaveSelectedGameMode (GameMode.LAN);
				DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance().LoadLevel(7, false);
				break;
		case HomeMenuSub.MULTIPLAYERONLINE:
				DataManager.Instance.OnSaveSelectedGameType(GameType.SINGLE);
				DataManager.Instance.OnSaveSelectedGameMode (GameMode.ONLINE);
				DataManager.Instance.SetCurrentState ((int)mainMenuSub, (int)previousHomeSub);
                SceneManager.GetInstance().LoadLevel(7, false);
				break;
		default:
				Debug.Log ("Invalid input value...");
				break;
		}
	}

	public void tempFunc ()
	{
				// Loads the scene by name through Application.LoadLevel, not through the
				// SceneManager instance used for match scenes.
				Application.LoadLevel ("LocalAnalyticScene");
	}
	
}
