/*
 * Picks one line of the DailyAchievements text resource by the current day of the year and shows
 * it in an alert whose OK button closes it.
 */
using UnityEngine;

/// <summary>Shows today's daily achievement, picked by the date from the achievements file.</summary>
public class DailyAchievementController
{
	private static DailyAchievementController instance;
	public static DailyAchievementController Instance { get { if (instance == null) instance = new DailyAchievementController(); return instance; } }

	public void ShowDailyAchievement()
	{
		// The day of the year taken modulo the line count wraps the choice: with 7 lines, day 45
		// picks index 3. Each picked line is trimmed, which drops a trailing \r.
		string[] achievements = Resources.Load<TextAsset>("DailyAchievements").text.Trim().Split('\n');
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
			achievements[DateTimeController.GetCurrentTime().DayOfYear % achievements.Length].Trim(),
			LanguageManager.Instance.GetText("ok"), string.Empty, AlertMessageController.Instance.DestroyMessageBox, null, true);
	}
}
