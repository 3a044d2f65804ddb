using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's avatar. The renderer is not rebuilt: a capture is a blank sprite of the size asked,
/// put on the Image under the given object.
/// </summary>
public class PlayerAvatarController : MonoBehaviour
{
	public Action<PlayerType, Sprite> OnCaptureComplete;
	private GameObject avatar;

	public void CreatePlayerAvatar(bool _isShow)
	{
		if (!avatar) {
			avatar = new GameObject("Avatar");
			avatar.transform.SetParent(transform);
		}
		avatar.SetActive(_isShow);
	}

	public void GetCapturedSprite(GameObject _target, float _size)
	{
		Sprite sprite = new Sprite { name = "PlayerAvatar" + _size };
		_target.GetComponentInChildren<Image>(true).sprite = sprite;
		if (OnCaptureComplete != null)
			OnCaptureComplete(PlayerType.PLAYER, sprite);
	}
}
