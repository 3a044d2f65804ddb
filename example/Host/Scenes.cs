// The build's scenes, built in code with their objects, components and serialized fields, as the
// editor's scene files would hold them. Scenes without code here load empty.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runtime.BuildScene is set to Build, so each scene load calls it with the scene's name, and the
/// helpers below create that scene's objects. An object made without a parent becomes a root that
/// Host.Look walks.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The order gives the build indices: MainMenu 0, Tournament 1, LockerRoom 2, HowToStart 3,
	/// BeforePlaying 4. SceneState and the page values EnterTournament:1 and EnterLockerRoom:2 use
	/// these numbers, and Host.Start loads entry 0, so moving an entry changes what each of them
	/// reaches.
	/// </summary>
	public static readonly string[] BuildList = { "MainMenu", "Tournament", "LockerRoom", "HowToStart", "BeforePlaying",
		"LocalMatch", "OnlineMatch", "MultiplayerLobby", "LocalAnalyticScene" };

	public static void Build(string _scene)
	{
		// These three scenes get their UIController and UIAudio first. MainMenuView and
		// JSShopManager look up the object named UIController in Awake, and Awake runs as soon as
		// they are added below.
		if (_scene == "MainMenu" || _scene == "MultiplayerLobby" || _scene == "Tournament") {
			Obj("UIController").AddComponent<UIController>();
			Obj("UIAudio").AddComponent<UIAudio>();
		}
		// HowToStart and BeforePlaying both build the same Won and Lost pair. Any other name
		// matches no branch and builds nothing.
		if (_scene == "MainMenu")
			MainMenu();
		else if (_scene == "MultiplayerLobby")
			MultiplayerLobby();
		else if (_scene == "Tournament")
			Tournament();
		else if (_scene == "HowToStart" || _scene == "BeforePlaying")
			Match();
	}

	/// <summary>
	/// A stand-in for the match, which is not in this project: Won or Lost leaves the result under
	/// MatchResultKey (1 won, 0 lost), as the match would, and goes back to the tournament.
	/// </summary>
	static void Match()
	{
		GameObject match = Obj("Match");
		Btn("Won", match, () => EndMatch(1));
		Btn("Lost", match, () => EndMatch(0));
	}

	static void EndMatch(int _result)
	{
		// The result is saved before the Tournament load starts, so it is already there when that
		// scene is built.
		PlayerPrefs.SetInt(TournamentManager.MatchResultKey, _result);
		Application.LoadLevel("Tournament");
	}

	static void MainMenu()
	{
		// The manager and the view share the MainMenu object, and the view's fields are filled
		// here as the inspector would fill them.
		GameObject menu = Obj("MainMenu");
		MainMenuManager manager = menu.AddComponent<MainMenuManager>();
		MainMenuView view = menu.AddComponent<MainMenuView>();
		view.mainMenubar = Obj("MainMenuBar", menu, false, 900f);
		view.glowingObject = Obj("Glow", view.mainMenubar);
		view.glowingObject.transform.localPosition = new Vector3(450f, 0f, 0f);
		view.mainMenuTexts = new Text[3];
		string[] pages = { "HOME", "PLAY", "SETTING" };
		for (int i = 0; i < 3; i++) {
			// page copies i because each lambda would otherwise capture the loop variable, and
			// every button would send 3. The texts follow the order HOME, PLAY, SETTING, which is
			// the index HighlightText compares with each MainMenuSub.
			int page = i;
			view.mainMenuTexts[i] = Btn(pages[i], view.mainMenubar, () => manager.OnButtonClicked(page)).GetComponent<Text>();
		}
		// The pages sit at x 0, 900 and 1800 in a scroll 900 wide. ShowPage for PLAY (1) moves the
		// scroll to -900. In Host.Look, PlayPage then gives |900 - 900| = 0 < 450 and is listed,
		// while HomePage gives 900 and is not.
		view.mainMenuScrollObject = Obj("MainMenuScroll", menu, false, 900f);
		// The scroll is its own content, so moving the scroll object is the content offset that
		// Host.Look reads.
		view.mainMenuScrollObject.AddComponent<ScrollRect>().content = view.mainMenuScrollObject.GetComponent<RectTransform>();
		TouchArea swipe = view.mainMenuScrollObject.AddComponent<TouchArea>();
		// Both swipe directions call the same StartSnapping.
		swipe.OnDragtoLeft += manager.StartSnapping;
		swipe.OnDragtoRight += manager.StartSnapping;
		// The home buttons carry no value, so each sends its place: Tip 0, Achievement 1,
		// Exhibition 2, HowToPlay 3, GiffMe 4, Credit 5, Premium 6.
		Page("HomePage", view.mainMenuScrollObject, true, manager.OnButtonHomeSubClicked, "Tip", "Achievement", "Exhibition", "HowToPlay", "GiffMe", "Credit", "Premium");
		// The play buttons send 0 to 4, in the same order as playSubPages below.
		Page("PlayPage", view.mainMenuScrollObject, true, manager.OnButtonPlaySubClicked, "PlayExhibition", "PlayMultiplayer", "PlayTournament", "PlayLockerRoom", "PlayHowToPlay")
			.transform.localPosition = new Vector3(900f, 0f, 0f);
		Label("SettingPage", view.mainMenuScrollObject, "Settings").transform.localPosition = new Vector3(1800f, 0f, 0f);

		// Entry i answers play button i. The values after the colon are sent as written, and the
		// two Enter pages pass build indices to EnterScene.
		view.playSubPages = new[] {
			Page("PlayExhibitionPage", menu, false, view.PlaySubClicked, "Single:100", "Double:101"),
			Page("PlayMultiplayerPage", menu, false, view.PlaySubClicked, "Lan:102", "Online:103"),
			Page("PlayTournamentPage", menu, false, view.EnterScene, "EnterTournament:1"),
			Page("PlayLockerRoomPage", menu, false, view.EnterScene, "EnterLockerRoom:2"),
			Page("PlayHowToPlayPage", menu, false, null) };
		// The slots line up with the home button values. Slots 0 and 1 are null, so PageName gives
		// null for them, and Premium's 6 is past the end, so it gives null too.
		view.homeSubPages = new[] { null, null, Page("HomeExhibitionPage", menu, false, view.PlaySubClicked, "Single:100", "Double:101"),
			Page("HomeHowToPlayPage", menu, false, null), Page("GiffMePage", menu, false, null), Page("CreditPage", menu, false, null) };
		foreach (GameObject page in view.playSubPages)
			Btn("Back", page, () => manager.OnButtonPlaySubClicked(-1));
		// Starts at 2 because slots 0 and 1 hold no page to put a Back button on.
		for (int i = 2; i < view.homeSubPages.Length; i++)
			Btn("Back", view.homeSubPages[i], () => manager.OnButtonHomeSubClicked(-1));

		StartPageView startPage = Obj("StartPage").AddComponent<StartPageView>();
		// The panel starts hidden. Its StartButton sends 0, the same value as the HOME button.
		startPage.startPage = Obj("StartPanel", startPage.gameObject, false);
		Btn("StartButton", startPage.startPage, () => manager.OnButtonClicked(0));

		GameObject shop = Obj("PremiumShop");
		PremiumShopManager shopManager = shop.AddComponent<PremiumShopManager>();
		PremiumShopView shopView = shop.AddComponent<PremiumShopView>();
		// shopView is a non-public instance field of PremiumShopManager, so it is set through
		// reflection, the way a serialized private field would be filled.
		typeof(PremiumShopManager).GetField("shopView", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(shopManager, shopView);
		shopView.shopUi = Obj("ShopUI", shop, false);
		string[] tabs = { "PlayerTab", "RacketTab", "ClothesTab", "PantTab", "ShoeTab" };
		// There are six slots for five tabs. The pages fill 1 to 5, so shopPages[state] is the
		// page of the tab that sent state: RacketTab sends 2, and RacketShop sits at index 2. Slot
		// 0 stays null.
		shopView.shopPages = new GameObject[6];
		for (int i = 1; i <= 5; i++) {
			// state copies i so that each tab's lambda keeps its own number.
			int state = i;
			Btn(tabs[i - 1], shopView.shopUi, () => shopManager.OnMenuButtonCliked(state));
			// The page name swaps Tab for Shop, so PlayerTab gives PlayerShop.
			shopView.shopPages[i] = Obj(tabs[i - 1].Replace("Tab", "Shop"), shopView.shopUi);
		}
		Btn("CloseShop", shopView.shopUi, shopManager.OnDeactivePremiumShopUi);
		shopView.offerPage = Label("OfferPage", shopView.shopUi, "All characters bundle").gameObject;
		// BuyOffer gets no listener here.
		shopView.offerBuyButton = Btn("BuyOffer", shopView.offerPage, null);
		Btn("CloseOffer", shopView.offerPage, shopView.OnCancelOffer);
	}

	static void MultiplayerLobby()
	{
		GameObject lobby = Obj("MultiplayerLobby");
		// The manager, the view, both selection controllers and the network manager all share the
		// MultiplayerLobby object.
		MultiplayerLobbyManager manager = lobby.AddComponent<MultiplayerLobbyManager>();
		MultiplayerLobbyView view = lobby.AddComponent<MultiplayerLobbyView>();
		lobby.AddComponent<ScoreSelectionController>();
		lobby.AddComponent<StadiumSelectionController>();
		lobby.AddComponent<MultiplayerNetworkManager>();
		// Both room list sprites are loaded by name from Resources.
		manager.myRoomListOdd = Resources.Load<Sprite>("RoomListOdd");
		manager.myRoomListEven = Resources.Load<Sprite>("RoomListEven");

		view.topBarText = Rect(Label("TopBar", lobby, ""));
		view.title = Rect(Label("Title", lobby, ""));
		// Each lobby button passes a fixed code to LobbyButtonClick. The server button's text is
		// the Text that the label helper made on that same object.
		view.serverButton = Rect(Btn("ServerButton", lobby, () => view.LobbyButtonClick(3)));
		view.serverText = view.serverButton.GetComponent<Text>();
		GameObject dropDown = Obj("DropDownBox", lobby, false);
		string[] servers = { "US", "EU", "ASIA", "JAPAN" };
		for (int i = 0; i < 4; i++) {
			// The servers send 1 to 4 in the order US, EU, ASIA, JAPAN, and server copies i + 1 so
			// that each lambda keeps its own number.
			int server = i + 1;
			Btn("Server" + servers[i], dropDown, () => view.ServerClick(server));
		}
		view.quickGameButton = Rect(Btn("QuickGame", lobby, () => view.LobbyButtonClick(103)));
		view.refreshBtn = Btn("Refresh", lobby, () => view.LobbyButtonClick(999));
		// Back and Next are made without listeners.
		view.backBtn = Btn("Back", lobby, null);
		view.nextBtn = Btn("Next", lobby, null);

		view.findingPanel = Obj("Finding", lobby);
		Btn("CreateButton", view.findingPanel, () => view.LobbyButtonClick(1));
		Btn("JoinButton", view.findingPanel, () => view.LobbyButtonClick(102));
		// The room list's RectTransform goes to the view, and its title label is made as a child
		// of it.
		view.roomListScrollView = Obj("RoomList", view.findingPanel).GetComponent<RectTransform>();
		view.roomListTitle = Label("RoomListTitle", view.roomListScrollView.gameObject, "Rooms");

		// Creating starts hidden, while Finding starts shown.
		view.creatingPanel = Obj("Creating", lobby, false);
		view.roomNameInput = Obj("RoomName", view.creatingPanel).AddComponent<InputField>();
		view.passwordInput = Obj("Password", view.creatingPanel).AddComponent<InputField>();
		view.points = Label("ScoreTextFade", view.creatingPanel, "");
		view.touchAreaScore = Obj("ScoreArea", view.creatingPanel).AddComponent<TouchArea>();
		view.stadiumPicture = Obj("StadiumPicture", view.creatingPanel).AddComponent<Image>();
		GameObject stadiumText = Obj("StadiumTextFade", view.creatingPanel);
		view.countryName = Label("CountryName", stadiumText, "");
		view.stadiumName = Label("StadiumName", stadiumText, "");
		view.touchAreaStadium = Obj("StadiumArea", view.creatingPanel).AddComponent<TouchArea>();

		view.popUpBox = Obj("PopUpBox", lobby, false);
		view.popUpPassword = Obj("PopUpPassword", view.popUpBox);
		view.popUpPasswordInput = Obj("PopUpPasswordInput", view.popUpPassword).AddComponent<InputField>();
		view.popUpPasswordInvalidPassword = Label("InvalidPassword", view.popUpPassword, "Invalid password").gameObject;
		view.popUpPasswordInvalidPassword.AddComponent<Animation>();
		// OK sends 1 and Cancel sends 2 to PopUpBoxBtn.
		Btn("PasswordOK", view.popUpPassword, () => manager.PopUpBoxBtn(1));
		Btn("PasswordCancel", view.popUpPassword, () => manager.PopUpBoxBtn(2));

		// The room row is made at the root, active and 600 by 64, then turned into the prefab the
		// manager keeps as roomListPrefab. Its Text sits on the row itself, beside the Image and
		// the Button.
		GameObject row = Obj("RoomRow", null, true, 600f, 64f);
		row.AddComponent<Image>();
		row.AddComponent<Button>();
		row.AddComponent<MultiplayerRoomInfo>();
		MultiplayerMyRoom myRoom = row.AddComponent<MultiplayerMyRoom>();
		myRoom.roomText = row.AddComponent<Text>();
		myRoom.selected = Obj("Selected", row, false);
		manager.roomListPrefab = Runtime.MakePrefab(row);
	}

	static void Tournament()
	{
		GameObject tournament = Obj("Tournament");
		// The model, manager and view share the Tournament object, while the avatar, the JS shop
		// and the top logo each get an object of their own.
		TournamentModel model = tournament.AddComponent<TournamentModel>();
		tournament.AddComponent<TournamentManager>();
		TournamentView view = tournament.AddComponent<TournamentView>();
		Obj("PlayerAvatar").AddComponent<PlayerAvatarController>();
		JSShopManager jsShop = Obj("JSShopManager").AddComponent<JSShopManager>();
		// The JS Plus panel starts hidden. JSShopManager shows and hides it through the
		// UIController by this object's name.
		jsShop.jsPlusPanel = Label("JSPlusPanel", jsShop.gameObject, "JS Plus", false).gameObject;
		TournamentTopLogo topLogo = Obj("TournamentTopLogo").AddComponent<TournamentTopLogo>();
		topLogo.topLogo = Obj("TopLogo", topLogo.gameObject, false);
		topLogo.logoText = Label("LogoText", topLogo.topLogo, "");

		view.title = Label("Title", tournament, "");
		view.backBtn = Btn("Back", tournament, null);
		view.nextBtn = Btn("Next", tournament, null);
		// NextText is made as a child of the Next button.
		view.nextText = Label("NextText", view.nextBtn.gameObject, "").gameObject;

		// The list screen is stored on the model and kept in list for the children below. Like the
		// other three screens, it starts hidden.
		GameObject list = model.tournamentListUI = Obj("Tournament List", tournament, false);
		view.date = Label("Date", list, "");
		view.dayButtons = new Button[4];
		GameObject[] selects = new GameObject[4], trophies = new GameObject[4];
		// Each day gets a button plus a hidden Selected object and a hidden Trophy label. The
		// arrays are then copied into the view's named day fields, Day1 going to the first.
		for (int i = 0; i < 4; i++) {
			view.dayButtons[i] = Btn("Day" + (i + 1), list, null);
			selects[i] = Obj("Day" + (i + 1) + "Selected", list, false);
			trophies[i] = Label("Day" + (i + 1) + "Trophy", list, "World Cup won", false).gameObject;
		}
		view.firstDaySelect = selects[0]; view.secondDaySelect = selects[1]; view.thirdDaySelect = selects[2]; view.fourthDaySelect = selects[3];
		view.firstDayTrophy = trophies[0]; view.secondDayTrophy = trophies[1]; view.thirdDayTrophy = trophies[2]; view.fourthDayTrophy = trophies[3];
		view.eventInfo = new TournamentEventButton[3];
		view.highlightedBar = new GameObject[3];
		view.blocker = new GameObject[3];
		// Each event button also carries a TournamentEventButton, and its highlight and blocker
		// start hidden.
		for (int i = 0; i < 3; i++) {
			view.eventInfo[i] = Btn("Event" + (i + 1), list, null).gameObject.AddComponent<TournamentEventButton>();
			view.highlightedBar[i] = Obj("Event" + (i + 1) + "Highlight", list, false);
			view.blocker[i] = Obj("Event" + (i + 1) + "Blocker", list, false);
		}
		view.worldCupComplete = Label("WorldCupComplete", list, "World Cup won", false).gameObject;
		view.mainBlocker = Obj("MainBlocker", list, false);
		view.notice = Obj("Notice", list, false);
		view.noticeTxt = Label("NoticeText", view.notice, "");

		model.rankingUI = Obj("Ranking", tournament, false);
		view.rankingList = Obj("RankingList", model.rankingUI);
		// A ranking row is a bare label made at the root and turned into a prefab.
		view.rankingListPrefab = Runtime.MakePrefab(Label("RankingRow", null, "").gameObject);

		GameObject info = model.informationUI = Obj("Tournament Info", tournament, false);
		// The portrait's Image sits on an object inside a PortraitFrame object under the info
		// screen.
		view.imgAvatar = Obj("PlayerPortrait", Obj("PortraitFrame", info));
		view.imgAvatar.AddComponent<Image>();
		view.playerInfo = MatchInfo("PlayerInfo", info, false);
		view.opponentInfo = MatchInfo("OpponentInfo", info, false);
		view.stadiumInfo = MatchInfo("StadiumInfo", info, true);
		// TO_SHOW_COMPETITOR is 2, so this button calls OnButtonPressed(2).
		Btn("ShowCompetitors", info, () => view.OnButtonPressed((int)TournamentButton.TO_SHOW_COMPETITOR));

		model.competitorUI = Obj("Tournament Competitor", tournament, false);
		view.competitorTitle = Label("CompetitorTitle", model.competitorUI, "");
		view.competitorList = Obj("CompetitorList", model.competitorUI);
		// The competitor panel is a label with an Image, turned into the view's panel prefab.
		GameObject panel = Label("Competitor", null, "").gameObject;
		panel.AddComponent<Image>();
		view.competitorPanelPrefab = Runtime.MakePrefab(panel);
	}

	/// <summary>A pre-match panel: a character's portrait, name, country and meters, or the venue.</summary>
	static TournamentMatchInfo MatchInfo(string _name, GameObject _parent, bool _isVenue)
	{
		// A venue panel fills only the three stadium fields and returns. A character panel fills
		// the portrait, the name, the country and the three meters.
		TournamentMatchInfo info = Obj(_name, _parent).AddComponent<TournamentMatchInfo>();
		if (_isVenue) {
			info.stadiumAvatarImg = Obj("StadiumPicture", info.gameObject).AddComponent<Image>();
			info.stadiumNameTxt = Label("StadiumName", info.gameObject, "");
			info.stadiumCountryTxt = Label("StadiumCountry", info.gameObject, "");
			return info;
		}
		info.avatarImg = Obj("Portrait", info.gameObject).AddComponent<Image>();
		info.nameTxt = Label("Name", info.gameObject, "");
		info.countryTxt = Label("Country", info.gameObject, "");
		info.offenceTxt = Label("Offence", info.gameObject, "");
		info.defenceTxt = Label("Defence", info.gameObject, "");
		info.accuracyTxt = Label("Accuracy", info.gameObject, "");
		// Each meter's Image goes on the same object as its Text.
		info.offenceImg = info.offenceTxt.gameObject.AddComponent<Image>();
		info.defenceImg = info.defenceTxt.gameObject.AddComponent<Image>();
		info.accuracyImg = info.accuracyTxt.gameObject.AddComponent<Image>();
		return info;
	}

	/// <summary>A page with a button a choice; "Name:value" sends that value, else the button's place.</summary>
	static GameObject Page(string _name, GameObject _parent, bool _isActive, Action<int> _onClick, params string[] _buttons)
	{
		GameObject page = Obj(_name, _parent, _isActive);
		for (int i = 0; i < _buttons.Length; i++) {
			// "Single:100" splits into Single and 100, so the button is named Single and sends
			// 100. "Tip" at place 0 sends 0. A text after the colon that is not a number makes
			// int.Parse throw.
			string[] button = _buttons[i].Split(':');
			int value = button.Length > 1 ? int.Parse(button[1]) : i;
			// value is declared inside the loop, so each lambda keeps its own.
			Btn(button[0], page, () => _onClick(value));
		}
		return page;
	}

	static GameObject Obj(string _name, GameObject _parent = null, bool _isActive = true, float _width = 100f, float _height = 100f)
	{
		GameObject gameObject = new GameObject(_name);
		// A null parent leaves the object at the root.
		gameObject.transform.SetParent(_parent == null ? null : _parent.transform);
		gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_width, _height);
		// Activation is set last, after the parent and the size. An inactive object hides its
		// whole subtree from Host.Look, which stops at any object that is not active.
		gameObject.SetActive(_isActive);
		return gameObject;
	}

	static Text Label(string _name, GameObject _parent, string _text, bool _isActive = true)
	{
		Text text = Obj(_name, _parent, _isActive).AddComponent<Text>();
		text.text = _text;
		return text;
	}

	/// <summary>A button labelled with its name, wired as the inspector would wire it.</summary>
	static Button Btn(string _name, GameObject _parent, UnityEngine.Events.UnityAction _onClick)
	{
		// The label text is the name, so Look prints a button as "Name: Name". The Host's commands
		// find it by that name with GameObject.Find, which only sees active objects.
		Button button = Label(_name, _parent, _name).gameObject.AddComponent<Button>();
		// A null action leaves the button with no listener, as with BuyOffer or the tournament's
		// Back and Next.
		if (_onClick != null)
			button.onClick.AddListener(_onClick);
		return button;
	}

	static RectTransform Rect(Component _component)
	{
		// Returns the RectTransform on the component's own object.
		return _component.GetComponent<RectTransform>();
	}
}
