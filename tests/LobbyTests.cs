/*
 * Drives the multiplayer lobby with host commands and checks it against RoomServer. Each test
 * saves a game mode and loads the lobby. Rooms of another player are then put straight on the
 * region the lobby is connected to, and a refresh or a region switch brings them into the list.
 * Assertions read texts, shown objects, the loaded scene and the server's Region and CurrentRoom.
 */
using RoomServerSdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : GameTest
{
	/// <summary>
	/// The mode is saved before the scene loads, because the lobby's title and region are expected
	/// to follow it.
	/// </summary>
	static void OpenLobby(GameMode _mode)
	{
		DataManager.Instance.OnSaveSelectedGameMode(_mode);
		Do("load MultiplayerLobby", "wait 1");
	}

	/// <summary>A room of another player on the server that the lobby is connected to.</summary>
	static Room OtherRoom(string _name, string _password) => RoomServer.CreateRoom(_name, _password, "Other", 0, 11, 2);

	/// <summary>
	/// Reads the active flag of the row's Selected child; a missing row or child throws rather than
	/// answering false.
	/// </summary>
	static bool IsSelected(string _row) => GameObject.Find(_row).transform.Find("Selected").gameObject.activeSelf;

	[Fact]
	public void OpensAsLanOrOnlineAndTheServerListConnectsThere()
	{
		OpenLobby(GameMode.LAN);
		Assert.Equal("LAN Game", TextOf("TopBar"));
		Assert.False(Shown("ServerButton") || Shown("QuickGame"));
		Assert.Equal("LAN", RoomServer.Region);

		OpenLobby(GameMode.ONLINE);
		Assert.Equal("Online Game", TextOf("TopBar"));
		Assert.Equal("ASIA", TextOf("ServerButton"));
		// Made while the lobby is on ASIA, so it exists only in that region; the US list checked
		// next shows no row.
		OtherRoom("Asia room", "");
		Do("click ServerButton", "wait 0.5", "click ServerUS", "wait 0.5");
		Assert.Equal("US", TextOf("ServerButton"));
		Assert.False(Shown("DropDownBox") || Shown("Room1"));
		OtherRoom("US room", "");
		Do("click ServerButton", "wait 0.5", "click ServerASIA", "wait 0.5");
		Assert.StartsWith("1. Asia room", TextOf("Room1"));
	}

	[Fact]
	public void DraggingStepsTheWinningScoreAndTheStadium()
	{
		OpenLobby(GameMode.ONLINE);
		Do("click CreateButton", "wait 1");
		// Forward from 5 gives 7; back from 7 gives 5 and then 21, so the scores wrap from lowest
		// to highest.
		Assert.Equal("5 Points", TextOf("ScoreTextFade"));
		Do("drag ScoreArea 40");
		Assert.Equal("7 Points", TextOf("ScoreTextFade"));
		Do("drag ScoreArea -40", "drag ScoreArea -40");
		Assert.Equal("21 Points", TextOf("ScoreTextFade"));

		Assert.Equal("Selnora Court", TextOf("StadiumName"));
		Do("drag StadiumArea -40");
		Assert.Equal("Harbor Arena", TextOf("StadiumName"));
		Assert.Equal("Selnora South", TextOf("CountryName"));
		// The sprite is expected to carry its resource path under Stadiums as its name.
		Assert.Equal("Stadiums/Harbor Arena", GameObject.Find("StadiumPicture").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void CreatingNeedsANameThenMakesTheRoomAndStartsTheMatch()
	{
		OpenLobby(GameMode.ONLINE);
		Do("click CreateButton", "wait 1");
		Assert.Equal("Create Room", TextOf("Title"));
		Assert.True(Shown("Creating") && Shown("Next"));
		// A password without a room name is refused: the Creating panel stays and the server gets
		// no room.
		Do("type Password secret", "click Next", "wait 1");
		Assert.True(Shown("Creating"));
		Assert.Empty(RoomServer.ListRooms());

		Do("type RoomName Evening game", "drag ScoreArea 40", "drag StadiumArea -40", "click Next", "wait 1");
		Room room = Assert.Single(RoomServer.ListRooms());
		// 7 is one forward score step from 5, 2 is the stadium one backward drag reaches, and
		// Player is a fresh player's name.
		Assert.Equal(("Evening game", 7, 2, "Player"), (room.name, room.winningScore, room.stadiumId, room.host));
		Assert.Equal("OnlineMatch", Scene);
		// Joining with the typed password returns the same room, so the password reached the
		// server.
		Assert.Same(room, RoomServer.JoinRoom(room.id, "secret"));
		Assert.Equal(7, PlayerPrefs.GetInt("WinningScore"));
	}

	[Fact]
	public void TheRoomListShowsStripedNumberedRowsWithTheFirstSelected()
	{
		OpenLobby(GameMode.ONLINE);
		OtherRoom("First", "");
		OtherRoom("Second", "pw");
		Do("click Refresh");
		Assert.StartsWith("1. First - Other", TextOf("Room1"));
		Assert.EndsWith("Password", TextOf("Room2"));
		Assert.Equal("RoomListOdd", GameObject.Find("Room1").GetComponent<Image>().sprite.name);
		Assert.Equal("RoomListEven", GameObject.Find("Room2").GetComponent<Image>().sprite.name);
		Assert.True(GameObject.Find("Room2").transform.position.y < GameObject.Find("Room1").transform.position.y);
		Assert.True(IsSelected("Room1") && !IsSelected("Room2"));

		Do("click Room2", "click Refresh");
		Assert.True(IsSelected("Room2") && !IsSelected("Room1"));
	}

	[Fact]
	public void JoiningAsksForThePasswordOfALockedRoom()
	{
		OpenLobby(GameMode.ONLINE);
		OtherRoom("Locked", "pw");
		Do("click Refresh", "click JoinButton", "wait 0.5");
		Assert.True(Shown("PopUpPassword") && !Shown("InvalidPassword"));
		Do("type PopUpPasswordInput guess", "click PasswordOK");
		Assert.True(Shown("InvalidPassword"));
		Assert.Equal("MultiplayerLobby", Scene);
		Do("click PasswordCancel", "wait 0.5");
		Assert.False(Shown("PopUpBox"));

		Do("click JoinButton", "wait 0.5", "type PopUpPasswordInput pw", "click PasswordOK", "wait 1");
		Assert.Equal("OnlineMatch", Scene);
		// Room.players starts at 1 for the creator, and the lobby's join adds the second.
		Assert.Equal(2, RoomServer.CurrentRoom.players);
	}

	[Fact]
	public void QuickGameJoinsAnOpenRoomWithoutPasswordOrTellsThereIsNone()
	{
		OpenLobby(GameMode.ONLINE);
		OtherRoom("Locked", "pw");
		Do("click QuickGame", "wait 0.1");
		Assert.Equal("No room could be joined.", TextOf("Message"));

		Do("click YesButton");
		Room open = OtherRoom("Open", "");
		Do("click QuickGame", "wait 1");
		Assert.Equal("OnlineMatch", Scene);
		Assert.Same(open, RoomServer.CurrentRoom);
		// 11 is the winning score OtherRoom gives every room, taken over from the joined room.
		Assert.Equal(11, PlayerPrefs.GetInt("WinningScore"));
	}

	[Fact]
	public void BackStepsFromCreatingToFindingToTheMainMenu()
	{
		OpenLobby(GameMode.LAN);
		Do("click CreateButton", "wait 1", "click Back", "wait 1");
		Assert.True(Shown("Finding") && !Shown("Creating") && !Shown("Next"));
		Assert.Equal("Lobby", TextOf("Title"));

		Do("click CreateButton", "wait 1", "key Escape", "wait 1");
		Assert.True(Shown("Finding") && !Shown("Creating"));
		Do("key Escape", "wait 1");
		Assert.Equal("MainMenu", Scene);
		// Leaving the lobby is expected to disconnect, so no region remains.
		Assert.Null(RoomServer.Region);
	}
}
