using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens named UI objects in and out: a show activates the object and tweens it in, a hide tweens it
/// out and deactivates it. When the last running tween ends, OnCompleteTransition is invoked.
/// </summary>
public class UIController : MonoBehaviour
{
	private class Tween
	{
		public GameObject target;
		public bool isShow;
		public float delay;
		public float time;
	}

	public Action OnCompleteTransition;
	private readonly float tweenDuration = 0.3f;
	private readonly List<Tween> tweens = new List<Tween>();

	public void ActivateUI(bool _isShow, string _name)
	{
		ActivateUI(_isShow, 0f, _name);
	}

	public void ActivateUI(bool _isShow, float _delay, string _name)
	{
		GameObject target = Array.Find(Resources.FindObjectsOfTypeAll<GameObject>(), g => g.name == _name);
		// A new tween of an object replaces the one still running on it.
		tweens.RemoveAll(t => t.target == target && target != null);
		tweens.Add(new Tween { target = target, isShow = _isShow, delay = _delay });
	}

	public void AddOnCompleteTransition(Action _callback)
	{
		OnCompleteTransition += _callback;
	}

	public void ClearOnCompleteTransition()
	{
		OnCompleteTransition = null;
	}

	public int CheckTotalTweening()
	{
		return tweens.Count;
	}

	void Update()
	{
		bool hasEnded = false;
		foreach (Tween tween in tweens.ToArray()) {
			tween.time += Time.deltaTime;
			if (tween.isShow && tween.target != null && tween.time >= tween.delay)
				tween.target.SetActive(true);
			if (tween.time < tween.delay + tweenDuration)
				continue;
			tweens.Remove(tween);
			hasEnded = true;
			if (!tween.isShow && tween.target != null)
				tween.target.SetActive(false);
		}
		if (hasEnded && tweens.Count == 0 && OnCompleteTransition != null)
			OnCompleteTransition();
	}
}
