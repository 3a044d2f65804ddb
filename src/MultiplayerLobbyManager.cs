/*
 * Drives a multiplayer lobby screen with two panels, one for finding rooms and one for creating a
 * room, and switches between them through animated transitions run by the UI controller. The view
 * raises events that this component routes into server selection, numeric button codes and panel
 * text, while the networking itself is left to callbacks registered through the Add methods. Each
 * transition sets isTransition and queues one-shot completion handlers that unsubscribe
 * themselves, so Escape in Update is ignored until the animation ends. The room list is rebuilt
 * wholesale from room infos, with the title row kept at index 0 of totalRoomList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class MultiplayerLobbyManager : MonoBehaviour 
{
	UIController uiController;
	MultiplayerLobbyView multiplayerLobbyView;
	UIAudio uiAudio;

	/// <summary>
	/// Callbacks supplied from outside through the Add methods; each is null-checked before it is
	/// raised, so one nobody registered is simply skipped.
	/// </summary>
	Action OnCreateRoomBtn;
	Action<string> OnPhotonServerSelect;
	Action<string, string, int, int> OnCreateRoom;
	/// <summary>
	/// Returns whether the join succeeded; JoinRoom treats a missing subscriber as a failed join.
	/// </summary>
	Func<string, string, bool> OnJoinRoom;
	Action OnRandomJoin;
	Action OnBackBtn;
	Action OnRefreshBtn;

	public PhotonServer currentServer;
	MultiplayerType multiplayerType;
	LobbyState lobbyState;
	/// <summary>
	/// Open state of the server drop-down box, flipped by the parameterless ServerDropDown.
	/// </summary>
	bool isDropDown;

	public GameObject roomListPrefab;
	public Sprite myRoomListEven;
	public Sprite myRoomListOdd;

	/// <summary>
	/// Index 0 always holds the room list title added in Init, and room rows follow from index 1,
	/// which is why every loop over rooms starts at 1.
	/// </summary>
	List<GameObject> totalRoomList = new List<GameObject>();
	List<Button> allButtons = new List<Button>();
	List<MultiplayerMyRoom> myRoomList = new List<MultiplayerMyRoom>();
	/// <summary>
	/// Room ID of the highlighted row; set to null when a refresh brings an empty list.
	/// </summary>
	string selectedRoom;
	string selectedPassword;
	/// <summary>
	/// Scroll view size as laid out in the scene, used as the base each time the list is resized.
	/// </summary>
	Vector2 roomListSizeDeltaDefault;
	Vector2 roomListSizeDeltaTemp;
	/// <summary>
	/// True while a UI transition is running; only RemoveTransitionCompleteEvent clears it, once
	/// that transition completes.
	/// </summary>
	bool isTransition;

	ScoreSelectionController scoreSelectionController;
	StadiumSelectionController stadiumSelectionController;

	/// <summary>
	/// Finds its collaborators by scene object name, so objects with these exact names must exist.
	/// It also starts with the finding-panel button layout: next hidden and refresh shown.
	/// </summary>
	void Awake() {
		uiController = GameObject.Find ("UIController").GetComponent<UIController>();
		multiplayerLobbyView = transform.GetComponent<MultiplayerLobbyView>();
		uiAudio = GameObject.Find ("UIAudio").GetComponent<UIAudio>();
		scoreSelectionController = GameObject.Find ("MultiplayerLobby").GetComponent<ScoreSelectionController>();
		stadiumSelectionController = GameObject.Find ("MultiplayerLobby").GetComponent<StadiumSelectionController>();

		multiplayerLobbyView.nextBtn.gameObject.SetActive(false);
		multiplayerLobbyView.refreshBtn.gameObject.SetActive(true);
		roomListSizeDeltaDefault = multiplayerLobbyView.roomListScrollView.sizeDelta;
		roomListSizeDeltaTemp = multiplayerLobbyView.roomListScrollView.sizeDelta;
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(true);
		AddEventListener();
	}

	void AddEventListener() {
		multiplayerLobbyView.OnShowLanLobby += LanLobby;
		multiplayerLobbyView.OnShowOnlineLobby += OnlineLobby;
		multiplayerLobbyView.OnSetServer += SetServer;
		multiplayerLobbyView.OnLobbyButtonClick += LobbyButton;
		multiplayerLobbyView.OnLobbyStateToCreating += LobbyStateToCreatingUI;
		multiplayerLobbyView.OnLobbyStateToFinding += LobbyStateToFindingUI;
	}

	void Start() {
		Init ();
	}

	void Init() {

		// The title goes in first so that it occupies index 0 and room rows start at 1.
		totalRoomList.Add(multiplayerLobbyView.roomListTitle.gameObject);

		scoreSelectionController.SetDataReference();
		scoreSelectionController.OnUpdateUI += () => {
			uiController.ActivateUI(true, "ScoreTextFade");
		};
		scoreSelectionController.InitUI(multiplayerLobbyView.points);
		// A right drag steps the score forward, while the stadium area below uses the opposite
		// mapping.
		multiplayerLobbyView.touchAreaScore.OnDragtoRight += scoreSelectionController.OnSelectNext;
		multiplayerLobbyView.touchAreaScore.OnDragtoLeft += scoreSelectionController.OnSelectPrevious;

		stadiumSelectionController.SetDataReference();
		stadiumSelectionController.SetScrollingObject(multiplayerLobbyView.stadiumPicture);
		stadiumSelectionController.OnUpdateUI += () => {
			uiController.ActivateUI(true, "StadiumTextFade");
		};
		stadiumSelectionController.InitUI(multiplayerLobbyView.countryName, multiplayerLobbyView.stadiumName);
		// Mirrored relative to the score area: here a right drag selects the previous stadium.
		multiplayerLobbyView.touchAreaStadium.OnDragtoRight += stadiumSelectionController.OnSelectPrevious;
		multiplayerLobbyView.touchAreaStadium.OnDragtoLeft += stadiumSelectionController.OnSelectNext;
	}

	private void LanLobby(RectTransform _topBarText, RectTransform _server, RectTransform _quickGameBtn) {
		_topBarText.GetComponent<Text>().text = LanguageManager.Instance.GetText("multiplayer_lan");
		_server.gameObject.SetActive(false);
		_quickGameBtn.gameObject.SetActive(false);
		MainBtnState();
	}
	private void OnlineLobby(RectTransform _topBarText, RectTransform _server, RectTransform _quickGameBtn) {
		_topBarText.GetComponent<Text>().text = LanguageManager.Instance.GetText("multiplayer_online");
		_server.gameObject.SetActive(true);
		_quickGameBtn.gameObject.SetActive(true);
		InitServer();
		MainBtnState();
	}

	/// <summary>
	/// The online lobby always starts on the Asia region, and listeners receive the matching Photon
	/// host.
	/// </summary>
	void InitServer() {
		currentServer = PhotonServer.ASIA;
		multiplayerLobbyView.serverText.text = LanguageManager.Instance.GetText("multiplayer_asia");
		ServerDropDown(false);
		if (OnPhotonServerSelect != null) {
			OnPhotonServerSelect("app-asia.exitgamescloud.com");
		}
	}

	/// <summary>
	/// Maps the view's server codes 1 to 4 onto US, EU, Asia and Japan: it sets the label, closes
	/// the drop-down and reports the region host. Any other code changes nothing except rebinding
	/// the main buttons.
	/// </summary>
	private void SetServer(int _server, Text _serverText) {
		uiAudio.OnButtonClicked();
		switch (_server) {
		case 1:
			currentServer = PhotonServer.US;
			_serverText.text = LanguageManager.Instance.GetText("multiplayer_us");
			ServerDropDown(false);
			if (OnPhotonServerSelect != null) {
				OnPhotonServerSelect("app-us.exitgamescloud.com");
			}
			break;
		case 2:
			currentServer = PhotonServer.EU;
			_serverText.text = LanguageManager.Instance.GetText("multiplayer_eu");
			ServerDropDown(false);
			if (OnPhotonServerSelect != null) {
				OnPhotonServerSelect("app-eu.exitgamescloud.com");
			}
			break;
		case 3:
			currentServer = PhotonServer.ASIA;
			_serverText.text = LanguageManager.Instance.GetText("multiplayer_asia");
			ServerDropDown(false);
			if (OnPhotonServerSelect != null) {
				OnPhotonServerSelect("app-asia.exitgamescloud.com");
			}
			break;
		case 4:
			currentServer = PhotonServer.JAPAN;
			_serverText.text = LanguageManager.Instance.GetText("multiplayer_japan");
			ServerDropDown(false);
			if (OnPhotonServerSelect != null) {
				OnPhotonServerSelect("app-jp.exitgamescloud.com");
			}
			break;
		}
		MainBtnState();
	}

	void ServerDropDown() {
		ServerDropDown(!isDropDown);
	}

	/// <summary>
	/// Both branches play the drop-down transition and block Escape until it completes; only
	/// opening plays the click sound.
	/// </summary>
	void ServerDropDown(bool _isDropDown) {
		isDropDown = _isDropDown;
		if (isDropDown) {
			uiController.ActivateUI (isDropDown, "DropDownBox");
			uiAudio.OnButtonClicked();
			isTransition = true;
			uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
		}
		else {
			uiController.ActivateUI (isDropDown, "DropDownBox");
			isTransition = true;
			uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
		}
	}

	/// <summary>
	/// Button codes: 1 asks listeners to start room creation, 2 returns from Creating to Finding, 3
	/// toggles the server drop-down, 101 creates the room, 102 joins the selected room, 103 joins a
	/// random room and 999 refreshes.
	/// </summary>
	void LobbyButton(int _state) {
		switch (_state) {
		case 1:
			if (OnCreateRoomBtn != null) {
				OnCreateRoomBtn();
			}
			break;
		case 2:
			lobbyState = LobbyState.FINDING;
			uiController.ActivateUI(false, "Creating");
			uiAudio.OnUITransition();
			// Clearing first drops any pending completion handlers from earlier transitions, so
			// only the two handlers added below run when the Creating panel finishes hiding.
			uiController.ClearOnCompleteTransition();
			isTransition = true;
			uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
			uiController.AddOnCompleteTransition(LobbyStateToFinding);
			break;
		case 3:
			ServerDropDown();
			break;

		case 101:
			CreateRoom();
			break;
		case 102:
			CheckHasPasswordJoinRoom();
			break;
		case 103:
			RandomJoin();
			break;
		case 999:
			if (OnRefreshBtn != null) {
				OnRefreshBtn();
			}
			break;
		}
	}

	/// <summary>
	/// First step of switching to the Creating panel: Finding hides now, and LobbyStateToCreating
	/// shows Creating once that hide completes.
	/// </summary>
	public void CreateRoomButton() {
		lobbyState = LobbyState.CREATING;
		uiController.ActivateUI(false, "Finding");
		uiAudio.OnUITransition();
		isTransition = true;
		uiController.AddOnCompleteTransition(LobbyStateToCreating);
		uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
	}

	/// <summary>
	/// Unsubscribes itself first so it runs once per transition, then chains the show-Creating
	/// transition.
	/// </summary>
	void LobbyStateToCreating() {
		uiController.OnCompleteTransition -= LobbyStateToCreating;
		uiController.ActivateUI (true, "Creating");
		uiAudio.OnUITransition();
		isTransition = true;
		uiController.AddOnCompleteTransition(OnLobbyStateToCreatingComplete);
		uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
	}

	void LobbyStateToCreatingUI(RectTransform _textTitle, InputField _roomNameInput, InputField _passwordInput) {
		_textTitle.GetComponent<Text>().text = LanguageManager.Instance.GetText("create_room");
		_roomNameInput.text = string.Empty;
		_passwordInput.text = string.Empty;
	}

	/// <summary>
	/// Runs after Creating is visible: it swaps refresh for next and rebinds back and next for the
	/// creating state.
	/// </summary>
	void OnLobbyStateToCreatingComplete() {
		multiplayerLobbyView.nextBtn.gameObject.SetActive (true);
		multiplayerLobbyView.refreshBtn.gameObject.SetActive(false);
		MainBtnState();
		uiController.OnCompleteTransition -= OnLobbyStateToCreatingComplete;
	}

	/// <summary>
	/// Second step of returning to Finding, queued by code 2 after the Creating panel has hidden.
	/// </summary>
	void LobbyStateToFinding() {
		uiController.ClearOnCompleteTransition();
		uiController.ActivateUI (true, "Finding");
		uiAudio.OnUITransition();
		isTransition = true;
		uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
		uiController.AddOnCompleteTransition(OnLobbyStateToFindingComplete);
	}

	void LobbyStateToFindingUI(RectTransform _textTitle, RectTransform _nextBtn) {
		_textTitle.GetComponent<Text>().text = LanguageManager.Instance.GetText("lobby");
		_nextBtn.gameObject.SetActive (false);
	}

	void OnLobbyStateToFindingComplete() {
		MainBtnState();
		uiController.OnCompleteTransition -= OnLobbyStateToFindingComplete;
	}

	/// <summary>
	/// RemoveAllListeners before each AddListener keeps repeated calls from stacking duplicate
	/// handlers. In CREATING, back returns to Finding and next submits code 101; in FINDING only
	/// back is rebound, to leave the lobby.
	/// </summary>
	void MainBtnState() {
		switch (lobbyState) {
		case LobbyState.CREATING:
			multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.RemoveAllListeners();
			multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.AddListener(BackBtnStateCreating);
			multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.AddListener(uiAudio.OnButtonClicked);

			multiplayerLobbyView.nextBtn.GetComponent<Button>().onClick.RemoveAllListeners();
			multiplayerLobbyView.nextBtn.GetComponent<Button>().onClick.AddListener(() => {LobbyButton(101);});
			multiplayerLobbyView.nextBtn.GetComponent<Button>().onClick.AddListener(uiAudio.OnButtonClicked);
			break;
		case LobbyState.FINDING:
			multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.RemoveAllListeners();
			multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.AddListener(BackBtnStateFinding);
			multiplayerLobbyView.backBtn.GetComponent<Button>().onClick.AddListener(uiAudio.OnButtonClicked);
			break;
		}
	}

	void Update() {
		// Escape acts like the back button only when no pop-up is open, no transition is pending
		// and no tweens are running, so a press during an animation is dropped.
		if (!DataManager.Instance.IsShowPopUp && !DataManager.Instance.IsShowPopUpMenu && !isTransition && uiController.CheckTotalTweening() <= 0) {
			if (Input.GetKeyUp (KeyCode.Escape)) {
				switch (lobbyState) {
				case LobbyState.CREATING:
					BackBtnStateCreating();
					break;
				case LobbyState.FINDING:
					BackBtnStateFinding();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Registered alongside every transition; it unsubscribes itself, so it clears the flag once
	/// per transition.
	/// </summary>
	public void RemoveTransitionCompleteEvent() {
		isTransition = false;
		uiController.OnCompleteTransition -= RemoveTransitionCompleteEvent;
	}

	/// <summary>
	/// Restores the finding-panel buttons before code 2 runs the panel transition.
	/// </summary>
	void BackBtnStateCreating() {
		multiplayerLobbyView.nextBtn.gameObject.SetActive (false);
		multiplayerLobbyView.refreshBtn.gameObject.SetActive(true);
		LobbyButton(2);
	}


	/// <summary>
	/// Raises OnBackBtn before hiding the Finding panel; the return to the menu happens in
	/// BackBtnStateFindingCallback once the hide completes.
	/// </summary>
	public void BackBtnStateFinding() {
		if (OnBackBtn != null) {
			OnBackBtn();
		}
		uiController.ActivateUI (false, "Finding");
		uiAudio.OnUITransition();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false);
		uiController.AddOnCompleteTransition(BackBtnStateFindingCallback);
		isTransition = true;
		uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
	}

	void BackBtnStateFindingCallback() {
		uiController.OnCompleteTransition -= BackBtnStateFindingCallback;
		SceneManager.GetInstance().BackToMenu();
	}

	/// <summary>
	/// An empty room name does nothing beyond rebinding the buttons. Otherwise the room is
	/// requested with its name, password, winning score and stadium ID, and the scene changes after
	/// Creating hides.
	/// </summary>
	void CreateRoom() {
		MainBtnState();

		if (!string.IsNullOrEmpty (multiplayerLobbyView.roomNameInput.text)) {
			uiController.ActivateUI(false, "Creating");
			uiAudio.OnUITransition();
			if (OnCreateRoom != null) {
				OnCreateRoom(multiplayerLobbyView.roomNameInput.text, multiplayerLobbyView.passwordInput.text, scoreSelectionController.GetWinningScore(), stadiumSelectionController.GetStadiumId());
			}
			CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false);
			uiController.ClearOnCompleteTransition();
			isTransition = true;
			uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
			uiController.AddOnCompleteTransition(SceneChange);
		}
	}

	/// <summary>
	/// Finds the selected room's row by ID; rows without MultiplayerRoomInfo, such as the title,
	/// are skipped. A room without a password is joined at once, while one with a password opens
	/// the password pop-up instead.
	/// </summary>
	void CheckHasPasswordJoinRoom() {
		if (!string.IsNullOrEmpty(selectedRoom)) {
			foreach (GameObject GO in totalRoomList) {
				if (GO.GetComponent<MultiplayerRoomInfo>()) {
					if (GO.GetComponent<MultiplayerRoomInfo>().roomID == selectedRoom) {
						if (!GO.GetComponent<MultiplayerRoomInfo>().hasPassword) {
							JoinRoom();
						} else {
							JoinRoomConfirmPassword();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false when nobody is registered, so the password pop-up then shows the
	/// invalid-password message.
	/// </summary>
	bool JoinRoom() {
		Debug.Log ("Room Joined");
		return OnJoinRoom != null && OnJoinRoom(selectedRoom, selectedPassword);
	}


	/// <summary>
	/// Hides the invalid-password message before showing the pop-up, so a previous failure is not
	/// still displayed.
	/// </summary>
	void JoinRoomConfirmPassword() {
		multiplayerLobbyView.popUpBox.SetActive (true);
		multiplayerLobbyView.popUpPassword.SetActive (true);
		multiplayerLobbyView.popUpPasswordInvalidPassword.SetActive (false);
		uiController.ActivateUI (true, "PopUpPassword");
		isTransition = true;
		uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
	}

	/// <summary>
	/// Code 1 submits the typed password; code 2 cancels through a hide transition, and
	/// PopUpBoxBtnCancel does the cleanup.
	/// </summary>
	public void PopUpBoxBtn (int _state) {
		switch (_state) {
		case 1:
			// The server checks the password: the room list never holds it.
			selectedPassword = multiplayerLobbyView.popUpPasswordInput.text;
			if (JoinRoom()) {
				multiplayerLobbyView.popUpBox.SetActive (false);
				multiplayerLobbyView.popUpPasswordInput.text = string.Empty;
				// JoinRoom sends selectedPassword for any room, so it is cleared after success to
				// keep it from reaching the next join.
				selectedPassword = null;
			} else {
				multiplayerLobbyView.popUpPasswordInvalidPassword.SetActive (true);
				multiplayerLobbyView.popUpPasswordInvalidPassword.GetComponent<Animation>().Play();
			}
			break;
		case 2:
			uiController.ActivateUI (false, "PopUpPassword");
			uiController.ClearOnCompleteTransition();
			isTransition = true;
			uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
			uiController.AddOnCompleteTransition(PopUpBoxBtnCancel);
			break;
		}
	}

	/// <summary>
	/// Runs after the pop-up has hidden: it restores the password panel for its next use and clears
	/// both the typed and the stored password.
	/// </summary>
	void PopUpBoxBtnCancel() {
		uiController.OnCompleteTransition -= PopUpBoxBtnCancel;
		multiplayerLobbyView.popUpPassword.SetActive (true);
		multiplayerLobbyView.popUpBox.SetActive (false);
		multiplayerLobbyView.popUpPasswordInput.text = string.Empty;
		selectedPassword = null;
	}

	/// <summary>
	/// Delegates entirely to the OnRandomJoin listeners; nothing here changes panels.
	/// </summary>
	void RandomJoin() {
		Debug.Log ("Random Joined");
		if (OnRandomJoin != null) {
			OnRandomJoin();
		}
	}

	/// <summary>
	/// Hides Finding and loads the game scene after the transition, dropping any other pending
	/// completion handlers first.
	/// </summary>
	public void JoinChangeScene() {
		uiController.ActivateUI(false, "Finding");
		uiAudio.OnUITransition();
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(false);
		uiController.ClearOnCompleteTransition();
		isTransition = true;
		uiController.AddOnCompleteTransition(RemoveTransitionCompleteEvent);
		uiController.AddOnCompleteTransition(SceneChange);
	}

	/// <summary>
	/// Destroys all room rows, then grows the scroll content by 64 for each room beyond five: with
	/// 8 rooms the height rises by 64 × 3 = 192 over the default.
	/// </summary>
	public void ShowRoomList(List<MultiplayerRoomInfo> _roomInfos) {
		DeleteRoom();
		roomListSizeDeltaTemp = roomListSizeDeltaDefault;
		if (_roomInfos.Count > 5) {
			roomListSizeDeltaTemp.y += 64 * (_roomInfos.Count - 5);
		}
		multiplayerLobbyView.roomListScrollView.sizeDelta = roomListSizeDeltaTemp;

		// i counts from 1, so totalRoomList[i] is the row just added and totalRoomList[i - 1] is
		// the row above it, starting with the title.
		for (int i = 1; i <= _roomInfos.Count; i++) {
			AddNewRoom(_roomInfos[i - 1].roomID, 
				_roomInfos[i - 1].roomName, 
				_roomInfos[i - 1].hasPassword,
				_roomInfos[i - 1].matchType,
				_roomInfos[i - 1].hostName);

			Vector3 tempVector = totalRoomList[i - 1].transform.position;
			// Each row is placed one row-height below the row above it: if that row sits at y 500
			// with height 64, the new row goes to 436.
			float yPos = tempVector.y - totalRoomList[i - 1].GetComponent<RectTransform>().rect.height;
			// Rows 1, 3 and 5 get the odd sprite, so the list alternates in stripes.
			if (i % 2 == 1) {
				totalRoomList[i].GetComponent<Image>().sprite = myRoomListOdd;
			} else {
				totalRoomList[i].GetComponent<Image>().sprite = myRoomListEven;
			}
			totalRoomList[i].transform.position = new Vector3(tempVector.x, yPos, tempVector.z);

			totalRoomList[i].GetComponent<MultiplayerMyRoom>().SetRoomNumber(i.ToString());

			// Keeps the previous selection highlighted across a refresh when that room ID is still
			// listed.
			if (totalRoomList[i].GetComponent<MultiplayerRoomInfo>().roomID == selectedRoom) {
				totalRoomList[i].GetComponent<MultiplayerMyRoom>().OnSelected();
			} else {
				totalRoomList[i].GetComponent<MultiplayerMyRoom>().OnDeselect();
			}
		}

		// When there are rooms but no selection, the first row is highlighted; when the list is
		// empty, the selection is dropped.
		if (_roomInfos.Count >= 1) {
			if (selectedRoom == null) {
				totalRoomList[1].GetComponent<MultiplayerMyRoom>().OnSelected();
			}
		} else {
			selectedRoom = null;
		}
	}

	/// <summary>
	/// Instantiates a row under the scroll view, resets its scale to one, fills in its data and
	/// appends it to totalRoomList, where ShowRoomList positions it by index.
	/// </summary>
	void AddNewRoom(string _uniqueID, string _roomName, bool _hasPassword, int _matchType, string _hostName) {
		GameObject templistTable = Instantiate(roomListPrefab);
		templistTable.transform.SetParent(multiplayerLobbyView.roomListScrollView);
		templistTable.transform.localScale = Vector3.one;

		MultiplayerMyRoom myroom = templistTable.GetComponent<MultiplayerMyRoom>();

		myroom.SetUniqueID(_uniqueID);
		myroom.SetRoomName(_roomName);
		myroom.SetHasPassword(_hasPassword);
		myroom.SetMatchType(_matchType);
		myroom.SetHostName(_hostName);

		totalRoomList.Add(templistTable);
	}

	/// <summary>
	/// Always removes index 1 so the title at index 0 stays: with 4 entries the loop runs 3 times
	/// and leaves only the title.
	/// </summary>
	void DeleteRoom() {
		int listSize = totalRoomList.Count;
		for (int i = 1; i < listSize; i++) {
			GameObject deleteRoom = totalRoomList[1];
			totalRoomList.RemoveAt(1);
			Destroy(deleteRoom);
		}
	}

	/// <summary>
	/// Stores the ID and shows the selected marker only on rows whose room ID matches it.
	/// </summary>
	public void OnRoomSelected(string _roomID) {
		selectedRoom = _roomID;
		for (int i = 1; i < totalRoomList.Count; i++) {
			if (totalRoomList[i].GetComponent<MultiplayerRoomInfo>().roomID == selectedRoom) {
				totalRoomList[i].GetComponent<MultiplayerMyRoom>().selected.SetActive(true);
			}  else {
				totalRoomList[i].GetComponent<MultiplayerMyRoom>().selected.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Unsubscribes itself so the level load is requested once per completed transition.
	/// </summary>
	public void SceneChange() {
		uiController.OnCompleteTransition -= SceneChange;
		SceneManager.GetInstance().LoadLevel(6, false);
	}

	/// <summary>
	/// Removing before adding means that registering the same delegate twice leaves one
	/// subscription, and a null callback is ignored; the other Add methods follow the same pattern.
	/// </summary>
	public void AddOnCreateRoomBtn(Action _callback) {
		if (_callback != null) {
			OnCreateRoomBtn -= _callback;
			OnCreateRoomBtn += _callback;
		}
	}
	
	public void AddOnPhotonServerSelect(Action<string> _callback) {
		if (_callback != null) {
			OnPhotonServerSelect -= _callback;
			OnPhotonServerSelect += _callback;
		}
	}

	public void AddOnCreateRoom(Action<string, string, int, int> _callback) {
		if (_callback != null) {
			OnCreateRoom -= _callback;
			OnCreateRoom += _callback;
		}
	}

	public void AddOnJoinRoom(Func<string, string, bool> _callback) {
		if (_callback != null) {
			OnJoinRoom -= _callback;
			OnJoinRoom += _callback;
		}
	}

	public void AddOnRandomJoin(Action _callback) {
		if (_callback != null) {
			OnRandomJoin -= _callback;
			OnRandomJoin += _callback;
		}
	}

	public void AddOnBackBtn(Action _callback) {
		if (_callback != null) {
			OnBackBtn -= _callback;
			OnBackBtn += _callback;
		}
	}

	public void AddOnRefreshBtn(Action _callback) {
		if (_callback != null) {
			OnRefreshBtn -= _callback;
			OnRefreshBtn += _callback;
		}
	}
}
