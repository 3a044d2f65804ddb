/*
 * Shows tips through the shared alert box: either a random line of the Tips text resource, or a
 * once-per-screen tip remembered by a PlayerPrefs flag. The close callback runs after the box
 * closes, or at once if that screen's tip was already shown.
 */
using System;
using UnityEngine;

/// <summary>Tip boxes: a random tip from the tips file, or a screen's own tip the first time it opens.</summary>
public class TipBoxManager
{
	private static TipBoxManager instance;
	public static TipBoxManager Instance { get { if (instance == null) instance = new TipBoxManager(); return instance; } }

	public void RandomTip()
	{
		// Trimming before the split drops a trailing newline, so no blank tip is picked; each
		// chosen line is trimmed again to remove carriage returns.
		string[] tips = Resources.Load<TextAsset>("Tips").text.Trim().Split('\n');
		ShowBox(tips[UnityEngine.Random.Range(0, tips.Length)].Trim(), null);
	}

	public void ShowTipBox(SceneState _screen, Action _onClose)
	{
		string key = "TipShown_" + _screen;
		if (PlayerPrefs.GetInt(key) == 1) {
			if (_onClose != null)
				_onClose();
			return;
		}
		PlayerPrefs.SetInt(key, 1);
		ShowBox(LanguageManager.Instance.GetText("tip_" + _screen), _onClose);
	}

	private void ShowBox(string _tip, Action _onClose)
	{
		AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT, _tip,
			LanguageManager.Instance.GetText("ok"), string.Empty, () => {
				AlertMessageController.Instance.DestroyMessageBox();
				if (_onClose != null)
					_onClose();
			}, null, true);
	}
}
