using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One message box at a time: CONFIRM has a yes and a no button, ALERT one button, DIALOG none
/// (a "please wait"). IsShowPopUp is set while a box is up.
/// </summary>
public class AlertMessageController
{
	public enum MESSAGE_TYPE { CONFIRM, ALERT, DIALOG }

	private static AlertMessageController instance;
	public static AlertMessageController Instance { get { if (instance == null) instance = new AlertMessageController(); return instance; } }

	private GameObject messageBox;

	public void InstantiateMessageBox(MESSAGE_TYPE _type, string _message, string _yes, string _no, Action _onYes, Action _onNo, bool _isPopUp)
	{
		DestroyMessageBox();
		messageBox = new GameObject("MessageBox");
		AddPart("Message", _message, null);
		if (_type != MESSAGE_TYPE.DIALOG)
			AddPart("YesButton", _yes, _onYes);
		if (_type == MESSAGE_TYPE.CONFIRM)
			AddPart("NoButton", _no, _onNo);
		DataManager.Instance.IsShowPopUp = _isPopUp;
	}

	public void DestroyMessageBox() { DestroyMessageBox(true); }

	public void DestroyMessageBox(bool _isClearPopUp)
	{
		if (messageBox)
			UnityEngine.Object.Destroy(messageBox);
		messageBox = null;
		if (_isClearPopUp)
			DataManager.Instance.IsShowPopUp = false;
	}

	private void AddPart(string _name, string _text, Action _onClick)
	{
		GameObject part = new GameObject(_name);
		part.transform.SetParent(messageBox.transform);
		part.AddComponent<Text>().text = _text;
		if (_name != "Message")
			part.AddComponent<Button>().onClick.AddListener(() => { if (_onClick != null) _onClick(); });
	}
}
