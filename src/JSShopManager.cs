using System;
using UnityEngine;

/// <summary>The JS shop panel of the tournament, shown and hidden through the UIController.</summary>
public class JSShopManager : MonoBehaviour
{
	public GameObject jsPlusPanel;
	private UIController uiController;

	void Awake()
	{
		uiController = GameObject.Find("UIController").GetComponent<UIController>();
	}

	public void ActivateJSPlusPanel()
	{
		uiController.ActivateUI(true, jsPlusPanel.name);
	}

	public void DeactivateJSPlusPanel(Action _onHidden)
	{
		uiController.ActivateUI(false, jsPlusPanel.name);
		if (_onHidden != null)
			uiController.AddOnCompleteTransition(_onHidden);
	}
}
