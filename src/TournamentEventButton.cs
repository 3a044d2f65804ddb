/*
 * Keeps one event and labels its Text with the country, the event type with underscores turned
 * into spaces, and the cost in coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentEventButton : MonoBehaviour
{
	private TournamentEventInfo info;

	public void SetInfo(TournamentEventInfo _info)
	{
		info = _info;
		GetComponent<Text>().text = _info.GetCountry().ToString().Replace("_", " ") + " " + _info.GetEventType().ToString().Replace("_", " ")
			+ " - " + _info.GetCost() + " " + LanguageManager.Instance.GetText("js_coin");
	}

	public TournamentEventInfo GetInfo()
	{
		return info;
	}
}
