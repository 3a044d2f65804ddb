/*
 * Creates one AudioManager object on the first GetInstance call, keeps it across scene loads with
 * its own AudioSource, and reports whether that source is playing.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	private static AudioManager instance;
	private AudioSource bgm;

	public static AudioManager GetInstance()
	{
		if (!instance) {
			GameObject audio = new GameObject("AudioManager");
			DontDestroyOnLoad(audio);
			instance = audio.AddComponent<AudioManager>();
			instance.bgm = audio.AddComponent<AudioSource>();
		}
		return instance;
	}

	public bool GetBGMIsPlaying()
	{
		return bgm.isPlaying;
	}
}
