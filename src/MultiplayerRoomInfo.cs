using UnityEngine;

public class MultiplayerRoomInfo : MonoBehaviour
{
	public string roomID;
	public string roomName;
	public string password;
	public int matchType;
	public string hostName;
	public bool hasPassword;
}
