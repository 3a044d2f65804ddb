/*
 * Lazily creates one SceneManager object that persists across scene loads. It loads scenes by
 * build index and counts loads per scene name in memory, so the counts start over when the app
 * restarts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Loads scenes by build index and counts how often each scene was loaded.</summary>
public class SceneManager : MonoBehaviour
{
	private static SceneManager instance;
	private readonly Dictionary<string, int> sceneCount = new Dictionary<string, int>();

	public static SceneManager GetInstance()
	{
		// Unity's bool check also treats a destroyed instance as missing, so a new object is made
		// in that case.
		if (!instance) {
			GameObject manager = new GameObject("SceneManager");
			DontDestroyOnLoad(manager);
			instance = manager.AddComponent<SceneManager>();
		}
		return instance;
	}

	public void LoadLevel(int _level, bool _isShowLoading)
	{
		Application.LoadLevel(_level);
	}

	public void LoadLevel_Fast(int _level, bool _isShowLoading)
	{
		Application.LoadLevel(_level);
	}

	public void BackToMenu()
	{
		LoadLevel((int)SceneState.MAINMENU, true);
	}

	public int GetSceneCount(string _sceneName)
	{
		int count;
		return sceneCount.TryGetValue(_sceneName, out count) ? count : 0;
	}

	void OnLevelWasLoaded(int _level)
	{
		// Runs after each load; the first load of a scene name stores 1, since the lookup returns
		// 0 for an unseen name.
		sceneCount[Application.loadedLevelName] = GetSceneCount(Application.loadedLevelName) + 1;
	}
}
