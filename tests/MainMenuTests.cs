/*
 * Drives the main menu with host commands: the start page, the main bar with its glow and
 * highlight, sub-pages, the back key and the scenes that menu choices load. A bar entry counts as
 * highlighted only when its text colour equals the pressed yellow exactly, and the glow's place is
 * read from its local x. Clicks sent in one step, with no wait between them, check what is dropped
 * during a transition.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : GameTest
{
	static readonly Color32 Pressed = new Color32(255, 216, 62, 255);

	static bool IsHighlighted(string _entry) => GameObject.Find(_entry).GetComponent<Text>().color.Equals(Pressed);
	static float GlowX => GameObject.Find("Glow").transform.localPosition.x;

	[Fact]
	public void FirstLaunchShowsTheStartPageAndAfterAMatchTheLeftPageReopens()
	{
		Assert.True(Shown("StartPanel"));
		Assert.False(Shown("MainMenuBar"));
		Do("click StartButton", "wait 1");
		Assert.False(Shown("StartPanel"));
		Assert.True(Shown("HomePage") && IsHighlighted("HOME"));

		Do("click PLAY", "wait 1", "click PlayExhibition", "wait 1", "click Single", "wait 1", "load MainMenu", "wait 1");
		// A match followed by a return to the main menu reopens the page last left, and the start
		// page is not shown again.
		Assert.True(Shown("PlayExhibitionPage"));
		Assert.False(Shown("StartPanel"));
	}

	[Fact]
	public void MainBarChangesThePageWithGlowAndHighlightAndIgnoresTheSamePage()
	{
		Do("click StartButton", "wait 1", "click PLAY", "wait 1");
		Assert.True(Shown("PlayPage") && !Shown("HomePage"));
		Assert.True(IsHighlighted("PLAY") && !IsHighlighted("HOME"));
		// The glow sits at 750 under PLAY and, after the scroll below, at 1050 under SETTING.
		Assert.Equal(750f, GlowX);

		Do("click PLAY", "wait 1");
		Assert.True(Shown("PlayPage"));
		// Clicking the page already shown must not leave clicks blocked.
		Assert.True(GameObject.Find("MainMenu").GetComponent<MainMenuView>().enableClick);

		// A leftward drag of 1000 scrolls to the settings page, and the bar follows the scroll as
		// it does a click.
		Do("drag MainMenuScroll -1000");
		Assert.True(Shown("SettingPage") && IsHighlighted("SETTING") && !IsHighlighted("PLAY"));
		Assert.Equal(1050f, GlowX);
		Do("click PLAY", "wait 1");
		Assert.True(Shown("PlayPage") && IsHighlighted("PLAY"));
	}

	[Fact]
	public void ClicksAreDroppedWhileATransitionRuns()
	{
		// PLAY and SETTING come in one step, so SETTING arrives during PLAY's transition and is
		// dropped.
		Do("click StartButton", "wait 1", "click PLAY", "click SETTING", "wait 1");
		Assert.True(Shown("PlayPage") && IsHighlighted("PLAY"));
	}

	[Fact]
	public void HomeSubPagesOpenTheirBoxPageOrTheShop()
	{
		Do("click StartButton", "wait 1", "click Tip", "wait 1");
		// The message must be some part of the tips text.
		Assert.Contains(TextOf("Message"), Resources.Load<TextAsset>("Tips").text);
		Do("click YesButton", "click Achievement", "wait 1");
		string[] achievements = Resources.Load<TextAsset>("DailyAchievements").text.Trim().Split('\n');
		Assert.Equal(achievements[DateTimeController.GetCurrentTime().DayOfYear % achievements.Length], TextOf("Message"));

		Do("click YesButton", "click GiffMe", "wait 1");
		Assert.True(Shown("GiffMePage") && !Shown("MainMenuBar"));
		Do("click Back", "wait 1");
		Assert.True(Shown("HomePage") && !Shown("GiffMePage"));

		Do("click Premium", "wait 2");
		Assert.True(Shown("ShopUI"));
	}

	[Fact]
	public void PlaySubPagesOneToThreeLeadToTheLockerRoomUntilItWasVisited()
	{
		Do("click StartButton", "wait 1", "click PLAY", "wait 1", "click PlayTournament", "wait 1");
		// Before any visit to the locker room, the tournament entry leads to the locker room page
		// instead.
		Assert.True(Shown("PlayLockerRoomPage") && !Shown("PlayTournamentPage"));

		Do("click EnterLockerRoom", "wait 1");
		Assert.Equal("LockerRoom", Scene);
		Do("load MainMenu", "wait 1", "click PLAY", "wait 1", "click PlayTournament", "wait 1");
		Assert.True(Shown("PlayTournamentPage"));
		Do("click EnterTournament", "wait 1");
		Assert.Equal("Tournament", Scene);
	}

	[Fact]
	public void MatchChoicesSaveTypeAndModeThenLoadTheMatchOrTheLobby()
	{
		// Double and then Single in one step save the double type with the exhibition mode before
		// the local match loads.
		Do("click StartButton", "wait 1", "click Exhibition", "wait 1", "click Double", "click Single", "wait 1");
		Assert.Equal("LocalMatch", Scene);
		Assert.Equal((int)GameType.DOUBLE, PlayerPrefs.GetInt("GameType"));
		Assert.Equal((int)GameMode.EXHIBITION, PlayerPrefs.GetInt("GameMode"));

		SceneManager.GetInstance().LoadLevel(2, false);
		Do("wait 0.1", "load MainMenu", "wait 1", "click Back", "wait 1", "click PLAY", "wait 1", "click PlayMultiplayer", "wait 1", "click Lan", "wait 1");
		Assert.Equal("MultiplayerLobby", Scene);
		Assert.Equal((int)GameMode.LAN, PlayerPrefs.GetInt("GameMode"));
	}

	[Fact]
	public void BackKeyClosesThePageElseAsksToQuit()
	{
		Do("click StartButton", "wait 1", "click PLAY", "wait 1", "click PlayExhibition", "wait 1", "key Escape", "wait 1");
		Assert.True(Shown("PlayPage") && !Shown("PlayExhibitionPage"));

		Do("key Escape", "wait 0.1");
		Assert.Equal("Do you want to quit the game?", TextOf("Message"));
		Do("click NoButton", "wait 0.1");
		Assert.False(Shown("MessageBox"));

		Do("click PlayExhibition", "wait 1");
		// While a pop-up is flagged, the back key is ignored and the page stays.
		DataManager.Instance.IsShowPopUp = true;
		Do("key Escape", "wait 1");
		Assert.True(Shown("PlayExhibitionPage"));
		DataManager.Instance.IsShowPopUp = false;
		Do("key Escape", "wait 1", "key Escape", "wait 0.1");
		Do("click YesButton");
		// The Yes answer to the quit question is expected to set Runtime.quit.
		Assert.True(Runtime.quit);
	}

	[Fact]
	public void TempFuncLoadsTheAnalyticsScene()
	{
		Do("send MainMenu tempFunc");
		Assert.Equal("LocalAnalyticScene", Scene);
	}
}
