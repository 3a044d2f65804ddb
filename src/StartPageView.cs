using UnityEngine;

/// <summary>The start page of the first launch; hiding it ends in the menu's ReposMainUI.</summary>
public class StartPageView : MonoBehaviour
{
	public GameObject startPage;
	private MainMenuView mainMenuView;

	void Awake()
	{
		mainMenuView = GameObject.Find("MainMenu").GetComponent<MainMenuView>();
	}

	public void InitStartPage()
	{
		DisplayStartPage(true);
	}

	public void DisplayStartPage(bool _isShow)
	{
		mainMenuView.RunTransition(_isShow, () => mainMenuView.OnReposMainUI(), startPage.name);
	}
}
