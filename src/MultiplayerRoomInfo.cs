/*
 * Plain fields for one listed room, written by its row's setters.
 */
using UnityEngine;

public class MultiplayerRoomInfo : MonoBehaviour
{
	public string roomID;
	public string roomName;
	public int matchType;
	public string hostName;
	public bool hasPassword;
}
