using UnityEngine;
using UnityEngine.UI;

/// <summary>The logo of the running tournament's country at the top of the screen.</summary>
public class TournamentTopLogo : MonoBehaviour
{
	public GameObject topLogo;
	public Text logoText;

	/// <summary>Slides the logo in.</summary>
	public void ActivateTournamentTopLogo(Country _country)
	{
		logoText.text = LanguageManager.Instance.GetText(_country.ToString());
		GameObject.Find("UIController").GetComponent<UIController>().ActivateUI(true, topLogo.name);
	}

	/// <summary>Shows the logo at once.</summary>
	public void SetTournamentTopLogo(Country _country)
	{
		logoText.text = LanguageManager.Instance.GetText(_country.ToString());
		topLogo.SetActive(true);
	}

	public void DeactivateTournamentTopLogo()
	{
		topLogo.SetActive(false);
	}
}
