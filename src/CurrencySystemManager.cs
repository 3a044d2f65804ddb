/*
 * Keeps the JS coin and energy balance and shows it in a top banner. The balance starts from the
 * NewPlayer resource, and any values saved in PlayerPrefs replace it. Each successful spend writes
 * both values back and refreshes both texts. A shortfall leaves the balance as it was and shows an
 * alert with one OK button through AlertMessageController. Showing or hiding the banner runs as a
 * coroutine, which calls completeTransitionAction when it ends.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The JS coins and energy, saved in PlayerPrefs (a new player's come from the data file), and the
/// top banner that shows them.
/// </summary>
public class CurrencySystemManager : MonoBehaviour
{
	[Serializable]
	private class Balance
	{
		public int jsCoin;
		public int energy;
	}

	public Action completeTransitionAction;
	public Action BtnAction;

	private readonly float transitionTime = 0.3f;
	private GameObject topBanner;
	private Text jsCoinText;
	private Text energyText;
	private Balance balance;

	void Awake()
	{
		// The file's values are the defaults for PlayerPrefs.GetInt, so a player with nothing
		// saved gets the file's numbers, and saved keys win.
		balance = JsonUtility.FromJson<Balance>(Resources.Load<TextAsset>("NewPlayer").text);
		balance.jsCoin = PlayerPrefs.GetInt("JSCoin", balance.jsCoin);
		balance.energy = PlayerPrefs.GetInt("Energy", balance.energy);
		topBanner = new GameObject("TopBanner");
		topBanner.transform.SetParent(transform);
		jsCoinText = AddText("JSCoin");
		energyText = AddText("Energy");
		topBanner.SetActive(false);
		ShowBalance();
	}

	public void ActivateTopBanner(bool _isActive)
	{
		ActivateTopBanner(_isActive, 0f);
	}

	public void ActivateTopBanner(bool _isActive, float _delay)
	{
		StartCoroutine(BannerTransition(_isActive, _delay));
	}

	/// <summary>
	/// A show makes the banner active right after the delay. A hide keeps it visible for
	/// transitionTime before turning it off, so ActivateTopBanner(false, 1f) hides it after 1.3
	/// seconds.
	/// </summary>
	private IEnumerator BannerTransition(bool _isActive, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if (_isActive)
			topBanner.SetActive(true);
		yield return new WaitForSeconds(transitionTime);
		topBanner.SetActive(_isActive);
		if (completeTransitionAction != null)
			completeTransitionAction();
	}

	public bool MinusEnergy(int _energy)
	{
		// A cost equal to the balance passes: 5 energy against a cost of 5 leaves 0.
		if (balance.energy < _energy) {
			ShowMessage(LanguageManager.Instance.GetText("not_enough_energy"), null);
			return false;
		}
		balance.energy -= _energy;
		Save();
		return true;
	}

	/// <summary>
	/// Takes the coins when there are enough; the message (or the not-enough alert) is shown when its
	/// flag asks for it, and its OK runs BtnAction. Returns whether the coins were taken.
	/// </summary>
	public bool RemoveJSCoin(int _coin, string _message, bool _isShowMessage, bool _isShowAlert)
	{
		bool isEnough = balance.jsCoin >= _coin;
		if (isEnough) {
			balance.jsCoin -= _coin;
			Save();
		}
		// With 50 coins and a cost of 80, nothing is taken and the method returns false. The
		// not_enough_js alert appears only if _isShowAlert is set. BtnAction runs only when OK is
		// pressed, and it stays set until ClearBtnAction is called.
		if (isEnough ? _isShowMessage : _isShowAlert)
			ShowMessage(isEnough ? _message : LanguageManager.Instance.GetText("not_enough_js"), () => {
				if (BtnAction != null)
					BtnAction();
			});
		return isEnough;
	}

	public void ClearBtnAction()
	{
		BtnAction = null;
	}

	private void ShowMessage(string _message, Action _onOk)
	{
		// The OK action closes the box before it runs _onOk, so _onOk may open a new box.
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, _message,
			LanguageManager.Instance.GetText("ok"), string.Empty, () => {
				AlertMessageController.Instance.DestroyMessageBox();
				if (_onOk != null)
					_onOk();
			}, null, true);
	}

	private void Save()
	{
		PlayerPrefs.SetInt("JSCoin", balance.jsCoin);
		PlayerPrefs.SetInt("Energy", balance.energy);
		ShowBalance();
	}

	private void ShowBalance()
	{
		jsCoinText.text = LanguageManager.Instance.GetText("js_coin") + " " + balance.jsCoin;
		energyText.text = LanguageManager.Instance.GetText("energy") + " " + balance.energy;
	}

	private Text AddText(string _name)
	{
		GameObject text = new GameObject(_name);
		text.transform.SetParent(topBanner.transform);
		return text.AddComponent<Text>();
	}
}
