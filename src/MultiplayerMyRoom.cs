using UnityEngine;
using UnityEngine.UI;

/// <summary>A row of the room list: its number, name, host and match type; a tap selects it.</summary>
public class MultiplayerMyRoom : MonoBehaviour
{
	public GameObject selected;
	public Text roomText;
	private MultiplayerRoomInfo info;
	private string roomNumber;

	void Awake()
	{
		info = GetComponent<MultiplayerRoomInfo>();
		GetComponent<Button>().onClick.AddListener(OnSelected);
	}

	public void SetUniqueID(string _id) { info.roomID = _id; }
	public void SetRoomName(string _name) { info.roomName = _name; ShowRoom(); }
	public void SetHostName(string _name) { info.hostName = _name; ShowRoom(); }
	public void SetMatchType(int _matchType) { info.matchType = _matchType; ShowRoom(); }

	public void SetHasPassword(bool _hasPassword)
	{
		info.hasPassword = _hasPassword;
		ShowRoom();
	}

	/// <summary>Numbers the row; the row is named after its number, so it can be tapped by name.</summary>
	public void SetRoomNumber(string _number)
	{
		roomNumber = _number;
		gameObject.name = "Room" + _number;
		ShowRoom();
	}

	public void OnSelected()
	{
		selected.SetActive(true);
		GameObject.Find("MultiplayerLobby").GetComponent<MultiplayerLobbyManager>().OnRoomSelected(info.roomID);
	}

	public void OnDeselect()
	{
		selected.SetActive(false);
	}

	private void ShowRoom()
	{
		roomText.text = roomNumber + ". " + info.roomName + " - " + info.hostName + " - " + (MultiplayerType)info.matchType
			+ (info.hasPassword ? " - " + LanguageManager.Instance.GetText("locked") : string.Empty);
	}
}
