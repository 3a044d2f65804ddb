/*
 * Plays a UI sound loaded from Resources by path, adding an AudioSource to this object on first
 * use and reusing it afterwards.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour
{
	private AudioSource audioSource;

	public void OnButtonClicked()
	{
		Play("Audio/ButtonClicked");
	}

	public void OnUITransition()
	{
		Play("Audio/UITransition");
	}

	private void Play(string _clip)
	{
		if (!audioSource)
			audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.clip = Resources.Load<AudioClip>(_clip);
		audioSource.Play();
	}
}
