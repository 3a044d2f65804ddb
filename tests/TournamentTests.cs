/*
 * Drives the tournament screen through scripted steps (loading a scene, clicking named objects,
 * pressing Escape and waiting) and checks shown objects, their text, PlayerPrefs and the
 * tournament data singleton. The helpers build on each other: Open loads the screen and dismisses
 * a first tip if one appears, Enter adds picking and paying for one of today's events, and
 * ReopenAfterMatch stores a match result before opening again so the screen can read it on load.
 * Dates are compared as day/month/year text relative to the current day.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TournamentTests : GameTest
{
	static TournamentDataManager Data => TournamentDataManager.GetInstance();
	/// <summary>
	/// Today(1) is tomorrow; the two-digit day/month/year text must match what the screen writes to
	/// PlayerPrefs exactly.
	/// </summary>
	static string Today(int _days = 0) => DateTime.Now.Date.AddDays(_days).ToString("dd/MM/yyyy");

	/// <summary>
	/// Looked up by name on every use, so it fails if no active Tournament object exists.
	/// </summary>
	static TournamentView View => GameObject.Find("Tournament").GetComponent<TournamentView>();

	/// <summary>Opens the screen and closes its first tip.</summary>
	static void Open()
	{
		Do("load Tournament", "wait 1.5");
		// The tip does not appear on every open, so it is only dismissed when shown.
		if (Shown("MessageBox"))
			Do("click YesButton");
	}

	/// <summary>Enters today's event (1 to 3) and confirms both boxes.</summary>
	static void Enter(int _event)
	{
		Open();
		// The first YesButton accepts the cost question and the second dismisses the "Good luck!"
		// box that follows it.
		Do("click Event" + _event, "click YesButton", "click YesButton", "wait 1");
	}

	static void ReopenAfterMatch(bool _isWin)
	{
		// Set before Open because the screen reads the result while loading and then deletes the
		// key.
		PlayerPrefs.SetInt(TournamentManager.MatchResultKey, _isWin ? 1 : 0);
		Open();
	}

	[Fact]
	public void OpensWithTheRankingTheFourDatesAndWonWorldCups()
	{
		// The expected "Player 200" in the ranking pairs with these 20 wins.
		Data.SetTotalWin(20);
		// A World Cup won tomorrow puts the trophy on Day2, not Day1.
		PlayerPrefs.SetString("WorldCupFinished", Today(1));
		Open();
		Assert.Equal(DateTime.Now.ToString("ddd") + "\nToday", TextOf("Day1"));
		int day = DateTime.Now.AddDays(2).Day;
		// The teens take "th": day 22 gives "nd", but day 12 gives "th".
		string suffix = day % 10 == 1 && day != 11 ? "st" : day % 10 == 2 && day != 12 ? "nd" : day % 10 == 3 && day != 13 ? "rd" : "th";
		Assert.EndsWith("\n" + day + suffix, TextOf("Day3"));
		Assert.True(Shown("Day2Trophy") && !Shown("Day1Trophy"));

		Do("click Next", "wait 1");
		Transform ranking = GameObject.Find("RankingList").transform;
		Assert.Equal(10, ranking.childCount);
		Assert.Equal("1. Player 200", ranking.GetChild(0).GetComponent<Text>().text);
		Assert.Equal("2. Aren Vesk 120", ranking.GetChild(1).GetComponent<Text>().text);
	}

	[Fact]
	public void AnotherDayShowsItsEventsButBlocksThem()
	{
		Open();
		Do("click Day2");
		Assert.Equal("Available on " + Today(1), TextOf("NoticeText"));
		Assert.True(Shown("MainBlocker"));
		// Index 1 is the second day, matching Day2; its third event is the World Cup.
		var events = GameObject.Find("Tournament").GetComponent<TournamentManager>().GetCurrentTournamentList(1);
		Assert.StartsWith(events[0].GetCountry().ToString().Replace("_", " "), TextOf("Event1"));
		Assert.Equal(TournamentType.World_Cup, events[2].GetEventType());
		Do("click Event1");
		Assert.False(Shown("MessageBox"));

		Do("click Day1");
		Assert.False(Shown("MainBlocker") || Shown("Notice"));
	}

	[Fact]
	public void TodaysWonWorldCupIsBlocked()
	{
		PlayerPrefs.SetString("WorldCupFinished", Today());
		Open();
		Assert.True(Shown("WorldCupComplete") && Shown("Event3Blocker"));
		Do("click Event3");
		Assert.False(Shown("MessageBox"));
	}

	[Fact]
	public void EnteringAsksTheCostThenTakesTheCoinsAndStarts()
	{
		Open();
		Do("click Event1");
		Assert.Equal("Entering this tournament costs JS 100.\nDo you want to enter?", TextOf("Message"));
		// Declining leaves the starting 500 coins; accepting the 100 cost below leaves 400.
		Do("click NoButton", "wait 1");
		Assert.Equal("JS 500", TextOf("JSCoin"));
		Assert.True(Shown("Tournament List") && !Data.GetIsPlaying());

		Do("click Event1", "click YesButton");
		Assert.Equal("Good luck!", TextOf("Message"));
		Do("click YesButton", "wait 1");
		Assert.Equal("JS 400", TextOf("JSCoin"));
		TournamentEventInfo entered = Data.GetCurrentEventInfo();
		Assert.Equal(entered.GetCountry().ToString().Replace("_", " ") + " Grand Prix", TextOf("Title"));
		Assert.True(Shown("Tournament Info") && !Shown("Tournament List"));
		// One child more than the event's current places.
		Assert.Equal(entered.GetCurrentPlaces() + 1, View.competitorList.transform.childCount);
		Assert.Equal(1, PlayerPrefs.GetInt("TournamentPlaying"));
		Assert.Equal(Today(), PlayerPrefs.GetString("TournamentDate"));
		Assert.Equal("Grand Prix", Assert.Single(AnalyticsSdk.Agent.Events).parameters["Tournament"]);
	}

	[Fact]
	public void TooFewCoinsStartNothingAndACheaperEventStillStarts()
	{
		// 150 coins are too few for event 3 but cover event 1's cost of 100, leaving 50.
		PlayerPrefs.SetInt("JSCoin", 150);
		Open();
		Do("click Event3", "click YesButton");
		Assert.Equal("You do not have enough JS coins.", TextOf("Message"));
		Do("click YesButton", "wait 1");
		Assert.False(Data.GetIsPlaying());
		Assert.True(Shown("Tournament List") && !Shown("Event3Highlight"));
		Assert.Equal("JS 150", TextOf("JSCoin"));

		Do("click Event1", "click YesButton", "click YesButton", "wait 1");
		Assert.True(Data.GetIsPlaying() && Shown("Tournament Info"));
		Assert.Equal("JS 50", TextOf("JSCoin"));
	}

	[Fact]
	public void NextAndBackMoveBetweenTheScreens()
	{
		Open();
		Do("click Next", "wait 1");
		Assert.Equal("Tournament Ranking", TextOf("Title"));
		// Escape goes back from the ranking the same way Back does.
		Do("key Escape", "wait 1");
		Assert.Equal("Select Tournament", TextOf("Title"));
		Do("click Back", "wait 1");
		Assert.Equal("MainMenu", Scene);

		Enter(1);
		Do("click Next", "wait 1");
		Assert.Equal("JS Shop", TextOf("Title"));
		Assert.True(Shown("JSPlusPanel"));
		Do("click Back", "wait 1", "click ShowCompetitors", "wait 1");
		Assert.Equal("Competitors", TextOf("Title"));
		Do("click YesButton", "click Back", "wait 1");
		Assert.True(Shown("ShowCompetitors") && !Shown("JSPlusPanel"));
		Do("click Back", "wait 1");
		Assert.Equal("MainMenu", Scene);

		// Leaving does not end the tournament, so opening again lands on the entered event.
		Open();
		Assert.True(Shown("Tournament Info"));
		Assert.EndsWith("Grand Prix", TextOf("Title"));
	}

	[Fact]
	public void StartingAMatchTakesEnergyAndSavesTheMatch()
	{
		PlayerPrefs.SetInt("Energy", 0);
		Enter(1);
		Do("click Next", "wait 1", "click Next", "wait 1");
		Assert.Equal("You do not have enough energy.", TextOf("Message"));
		Assert.Equal("Tournament", Scene);

		PlayerPrefs.SetInt("Energy", 5);
		Open();
		Do("click Next", "wait 1", "click Next", "wait 1");
		Assert.Equal("HowToStart", Scene);
		// Starting a match takes GetEnergyUsed from the 5 energy set above.
		Assert.Equal(5 - Data.GetEnergyUsed(), PlayerPrefs.GetInt("Energy"));
		Assert.Equal((int)GameMode.TOURNAMENT, PlayerPrefs.GetInt("GameMode"));
		Assert.Equal((int)GameType.SINGLE, PlayerPrefs.GetInt("GameType"));
		Assert.Equal(Data.GetWinningScore(), PlayerPrefs.GetInt("WinningScore"));
		Assert.Equal(DataManager.Instance.GetStadiumByCountry(Data.GetCountry()).StadiumID, DataManager.Instance.StadiumID);
		Assert.Equal(Data.GetCurrentChallenger(), PlayerPrefs.GetInt("CharacterId"));
		Assert.Equal((int)PlayerType.AI, PlayerPrefs.GetInt("CharacterPlayerType"));
	}

	[Fact]
	public void TheShowdownWithTheCharacterToUnlockPlaysTheStoryFirst()
	{
		Enter(3);
		int unlockId = Data.GetCurrentEventInfo().unlockCharacterId;
		Assert.Equal(unlockId, Data.GetFullList().Last());
		// Leaves only the last competitor, the character to unlock, so the next match is the
		// showdown.
		Data.GetCurrentList().RemoveRange(0, Data.GetCurrentList().Count - 1);
		Do("click Next", "wait 1", "click Next", "wait 1");
		Assert.Equal("BeforePlaying", Scene);
		Assert.Equal((int)StoryState.PREMATCH, PlayerPrefs.GetInt("StoryState"));
	}

	[Fact]
	public void ThePreMatchPanelsShowBothPlayersAndTheVenue()
	{
		Enter(1);
		CharacterData opponent = DataManager.Instance.GetCharacterDataById(Data.GetCurrentChallenger());
		Assert.Equal("Player", GameObject.Find("PlayerInfo").transform.Find("Name").GetComponent<Text>().text);
		Assert.Equal("Kessa", GameObject.Find("PlayerInfo").transform.Find("Country").GetComponent<Text>().text);
		Assert.Equal("PlayerAvatar100", GameObject.Find("PlayerInfo").transform.Find("Portrait").GetComponent<Image>().sprite.name);
		Transform panel = GameObject.Find("OpponentInfo").transform;
		Assert.Equal(LanguageManager.Instance.GetText(opponent.FullName + "_Full"), panel.Find("Name").GetComponent<Text>().text);
		Assert.Same(opponent.avatar, panel.Find("Portrait").GetComponent<Image>().sprite);
		Assert.Equal((opponent.Offense + opponent.AffectedOffense).ToString(), panel.Find("Offence").GetComponent<Text>().text);
		// Compared to three decimal places; for example, a total accuracy of 75 gives a fill of
		// 0.75.
		Assert.Equal((opponent.Accuracy + opponent.AffectedAccuracy) / 100f, panel.Find("Accuracy").GetComponent<Image>().fillAmount, 3);
		StadiumData venue = DataManager.Instance.GetStadiumByCountry(Data.GetCountry());
		Assert.Equal(venue.StadiumName, TextOf("StadiumName"));
		Assert.Same(venue.StadiumPicture, GameObject.Find("StadiumPicture").GetComponent<Image>().sprite);
	}

	[Fact]
	public void AWonMatchBeatsTheChallengerAndTheLastWinEndsTheTournament()
	{
		Enter(3);
		int unlockId = Data.GetCurrentEventInfo().unlockCharacterId;
		int second = Data.GetCurrentList()[1], matches = Data.GetCurrentList().Count;
		// One match: two Next clicks reach the match, then Won and a two-second wait bring the
		// screen back.
		string[] winAMatch = { "click Next", "wait 1", "click Next", "wait 1", "click Won", "wait 2" };
		Do(winAMatch);
		Assert.Equal(second, Data.GetCurrentChallenger());
		Assert.Equal(1, Data.GetTotalWin());
		Assert.True(Shown("Tournament Info"));
		// Row 1 is the first challenger, the one just beaten.
		Assert.Contains(" - Beaten", View.competitorList.transform.GetChild(1).GetComponent<Text>().text);

		// Starts at 1 because one match is already won; the whole tournament takes as many wins as
		// the list had entries.
		for (int i = 1; i < matches; i++)
			Do(winAMatch);
		Assert.False(Data.GetIsPlaying());
		Assert.True(Data.CheckWorldCupFinished(Today()));
		Assert.Contains(unlockId, PlayerDataManager.Instance.unlockedCharacterList);
		Assert.True(Shown("Tournament List") && Shown("Event3Blocker") && Shown("Day1Trophy"));
	}

	[Fact]
	public void ALostMatchEndsTheTournament()
	{
		Enter(1);
		ReopenAfterMatch(false);
		Assert.False(Data.GetIsPlaying());
		Assert.Equal(0, Data.GetTotalWin());
		Assert.True(Shown("Tournament List"));
		// The result key is gone once read, so a later open does not apply it again.
		Assert.False(PlayerPrefs.HasKey(TournamentManager.MatchResultKey));
	}
}
