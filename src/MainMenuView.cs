using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's screens: the main pages (a scroll of HOME, PLAY and SETTING) with their bar, and the
/// sub-pages of PLAY and HOME. A hide runs its transition and then raises the Repos event of its
/// screen; a show runs its transition, turns clicking back on and raises OnTransitionComplete.
/// </summary>
public class MainMenuView : MonoBehaviour
{
	public GameObject glowingObject;
	public GameObject mainMenubar;
	public GameObject mainMenuScrollObject;
	public Text[] mainMenuTexts;
	public GameObject[] playSubPages;
	public GameObject[] homeSubPages;
	public bool enableClick = true;

	public Action OnReposPlayUI;
	public Action OnReposMainUI;
	public Action OnReposHomeUI;
	public Action OnButtonClicked;
	public Action<bool> OnTransitionComplete;
	public Action<int> OnPlaySubClicked;

	private UIController uiController;

	void Awake()
	{
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
	}

	/// <summary>The match choices of the sub-pages (SINGLE, DOUBLE, LAN, ONLINE).</summary>
	public void PlaySubClicked(int _value)
	{
		if (!enableClick)
			return;
		enableClick = false;
		if (OnButtonClicked != null)
			OnButtonClicked();
		if (OnPlaySubClicked != null)
			OnPlaySubClicked(_value);
	}

	public void HighlightText(MainMenuManager.MainMenuSub _mainSub, Color32 _pressed, Color32 _idle)
	{
		for (int i = 0; i < mainMenuTexts.Length; i++)
			mainMenuTexts[i].color = i == (int)_mainSub ? _pressed : _idle;
	}

	public void ActiveMainMenu(bool _isActive, int _mainSub)
	{
		ShowPage(_isActive, _mainSub);
		RunTransition(_isActive, () => OnReposMainUI(), mainMenubar.name, mainMenuScrollObject.name);
	}

	public void ActiveMainMenuBar(bool _isActive, int _mainSub)
	{
		ShowPage(_isActive, _mainSub);
		RunTransition(_isActive, _mainSub == (int)MainMenuManager.MainMenuSub.PLAY ? OnReposPlayUI : OnReposHomeUI,
			mainMenubar.name, mainMenuScrollObject.name);
	}

	public void ActivePlaySub(bool _isActive, int _playSub)
	{
		RunTransition(_isActive, () => OnReposPlayUI(), PageName(playSubPages, _playSub));
	}

	public void ActiveHomeSub(bool _isActive, int _homeSub)
	{
		RunTransition(_isActive, () => OnReposHomeUI(), PageName(homeSubPages, _homeSub));
	}

	public void ActiveTopBanner(bool _isActive, float _delay)
	{
		CurrencySystemController.Instance.CurrencySystemManager().ActivateTopBanner(_isActive, _delay);
	}

	/// <summary>The tournament and locker room pages enter their scene.</summary>
	public void EnterScene(int _scene)
	{
		SceneManager.GetInstance().LoadLevel(_scene, true);
	}

	public void RunTransition(bool _isShow, Action _onHidden, params string[] _names)
	{
		foreach (string uiName in _names)
			uiController.ActivateUI(_isShow, uiName);
		Action onComplete = null;
		onComplete = () => {
			uiController.OnCompleteTransition -= onComplete;
			if (!_isShow) {
				_onHidden();
				return;
			}
			enableClick = true;
			if (OnTransitionComplete != null)
				OnTransitionComplete(true);
		};
		uiController.AddOnCompleteTransition(onComplete);
	}

	private void ShowPage(bool _isActive, int _mainSub)
	{
		if (_isActive)
			mainMenuScrollObject.transform.localPosition = new Vector3(-_mainSub * mainMenuScrollObject.GetComponent<RectTransform>().rect.width, 0f, 0f);
	}

	private static string PageName(GameObject[] _pages, int _index)
	{
		return _index >= 0 && _index < _pages.Length && _pages[_index] != null ? _pages[_index].name : null;
	}
}
