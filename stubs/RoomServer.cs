// Stand-in for the game's cloud and LAN room server behind MultiplayerNetworkManager: an in-process
// room list per region, kept across scene loads. Nothing is sent over a network.
using System.Collections.Generic;
using System.Linq;

namespace RoomServerSdk
{
	public class Room
	{
		public string id, name, host;
		// Kept on the server: a client sees only whether a room is locked, and the server checks the password on join.
		internal string password;
		public bool locked => !string.IsNullOrEmpty(password);
		public int matchType, winningScore, stadiumId, players = 1;
	}

	public static class RoomServer
	{
		public const int MaxPlayers = 2;
		static readonly Dictionary<string, List<Room>> regions = new Dictionary<string, List<Room>>();
		static int nextId;
		public static string Region { get; private set; }
		public static Room CurrentRoom { get; private set; }

		public static void Connect(string _region)
		{
			Region = _region;
			if (!regions.ContainsKey(_region)) regions[_region] = new List<Room>();
		}

		/// <summary>Forgets every room (a fresh server).</summary>
		public static void Reset()
		{
			regions.Clear();
			Disconnect();
		}

		public static void Disconnect()
		{
			Region = null;
			CurrentRoom = null;
		}

		public static List<Room> ListRooms() => Region == null ? new List<Room>() : regions[Region].ToList();

		public static Room CreateRoom(string _name, string _password, string _host, int _matchType, int _winningScore, int _stadiumId)
		{
			if (Region == null) return null;
			CurrentRoom = new Room { id = "room" + ++nextId, name = _name, password = _password, host = _host,
				matchType = _matchType, winningScore = _winningScore, stadiumId = _stadiumId };
			regions[Region].Add(CurrentRoom);
			return CurrentRoom;
		}

		/// <summary>Joins the room of that id on this region; null when it is missing, full or the password is wrong.</summary>
		public static Room JoinRoom(string _id, string _password) =>
			Join(ListRooms().FirstOrDefault(r => r.id == _id && (r.password ?? "") == (_password ?? "")));

		/// <summary>Joins the first open room without a password; null when there is none.</summary>
		public static Room JoinRandomRoom() => Join(ListRooms().FirstOrDefault(r => !r.locked && r.players < MaxPlayers));

		static Room Join(Room _room)
		{
			if (_room == null || _room.players >= MaxPlayers) return null;
			_room.players++;
			return CurrentRoom = _room;
		}
	}
}
