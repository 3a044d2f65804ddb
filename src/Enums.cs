/// <summary>
/// Shared enums for game type and mode, countries, servers, lobby and tournament states, scenes and
/// story states.
/// </summary>
public enum GameType { SINGLE, DOUBLE }

public enum GameMode { EXHIBITION, LAN, ONLINE, TOURNAMENT }

public enum Country { SELNORA_1, SELNORA_2, VALDORIA, ORUNE, KESSA }

public enum PlayerType { PLAYER, AI }

public enum MultiplayerType { SINGLE, DOUBLE }

public enum LobbyState { FINDING, CREATING }

public enum PhotonServer { US, EU, ASIA, JAPAN }

public enum IAPType { PremiumItem }

public enum FlurryEventType { InAppPurchase, GameSession }

public enum TournamentState { SELECT, START, COMPETITOR, JSSHOP, RANKING }

public enum TournamentButton
{
	TO_SELECT, TO_START, TO_SHOW_COMPETITOR, TO_JS_SHOP, TO_RANKING,
	/// <summary>
	/// FIRST_DAY is set to 21, so the days run from 21 to 24 and the events from 25 to 27, while
	/// the first five buttons keep the values 0 to 4.
	/// </summary>
	FIRST_DAY = 21, SECOND_DAY, THIRD_DAY, FORTH_DAY, FIRST_EVENT, SECOND_EVENT, THIRD_EVENT
}

public enum TournamentType { Grand_Prix, Master_Series, Open, World_Cup }

/// <summary>
/// The values up to BEFOREPLAYING are build indices of scenes; the others name screens for tips.
/// </summary>
public enum SceneState { MAINMENU = 0, HOWTOSTART = 3, BEFOREPLAYING = 4, SELECTTOURNAMENT = 100, TOURNAMENTCOMPETITORS }

public enum StoryState { NONE, PREMATCH }
