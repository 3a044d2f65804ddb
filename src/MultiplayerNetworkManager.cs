using RoomServerSdk;
using UnityEngine;

/// <summary>
/// Joins the lobby's seven callbacks to the room server: server select connects there (LAN mode
/// connects to the local network at start), rooms are made, listed and joined, back disconnects.
/// </summary>
public class MultiplayerNetworkManager : MonoBehaviour
{
	private MultiplayerLobbyManager lobbyManager;

	void Awake()
	{
		lobbyManager = GetComponent<MultiplayerLobbyManager>();
		lobbyManager.AddOnCreateRoomBtn(lobbyManager.CreateRoomButton);
		lobbyManager.AddOnPhotonServerSelect(Connect);
		lobbyManager.AddOnCreateRoom(CreateRoom);
		lobbyManager.AddOnJoinRoom((_roomId, _password) => JoinChangeScene(RoomServer.JoinRoom(_roomId, _password), _password == null));
		lobbyManager.AddOnRandomJoin(() => JoinChangeScene(RoomServer.JoinRandomRoom(), true));
		lobbyManager.AddOnBackBtn(RoomServer.Disconnect);
		lobbyManager.AddOnRefreshBtn(ShowRoomList);
	}

	void Start()
	{
		if (DataManager.Instance.GetSelectedGameMode() == GameMode.LAN)
			Connect("LAN");
	}

	private void Connect(string _server)
	{
		RoomServer.Connect(_server);
		ShowRoomList();
	}

	private void CreateRoom(string _roomName, string _password, int _winningScore, int _stadiumId)
	{
		RoomServer.CreateRoom(_roomName, _password, DataManager.Instance.GetCharacterDataById(0).FullName,
			(int)MultiplayerType.SINGLE, _winningScore, _stadiumId);
		SaveMatchSettings(_winningScore, _stadiumId);
	}

	/// <summary>Whether the room was joined; a refusal of a join without a typed password is told in an alert
	/// (the lobby's password box tells a wrong password itself).</summary>
	private bool JoinChangeScene(Room _room, bool _alertOnRefusal)
	{
		if (_room == null) {
			if (_alertOnRefusal)
				AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
					LanguageManager.Instance.GetText("room_join_failed"), LanguageManager.Instance.GetText("ok"), string.Empty,
					AlertMessageController.Instance.DestroyMessageBox, null, true);
			return false;
		}
		SaveMatchSettings(_room.winningScore, _room.stadiumId);
		lobbyManager.JoinChangeScene();
		return true;
	}

	private void SaveMatchSettings(int _winningScore, int _stadiumId)
	{
		DataManager.Instance.OnSaveSelectedWinningScore(_winningScore);
		DataManager.Instance.StadiumID = _stadiumId;
	}

	private void ShowRoomList()
	{
		lobbyManager.ShowRoomList(RoomServer.ListRooms().ConvertAll(r => new MultiplayerRoomInfo {
			roomID = r.id, roomName = r.name, matchType = r.matchType, hostName = r.host, hasPassword = r.locked }));
	}
}
