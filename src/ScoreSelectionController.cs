/*
 * Cycles an index over fixed winning scores, wrapping at both ends, and shows the choice in a
 * points label. SetDataReference must run before InitUI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Steps through the winning-score choices of a room.</summary>
public class ScoreSelectionController : MonoBehaviour
{
	public Action OnUpdateUI;
	private int[] winningScores;
	private int current;
	private Text pointsText;

	public void SetDataReference()
	{
		winningScores = new int[] { 5, 7, 11, 15, 21 };
	}

	public void InitUI(Text _points)
	{
		pointsText = _points;
		ShowScore();
	}

	public void OnSelectNext()
	{
		current = (current + 1) % winningScores.Length;
		ShowScore();
		OnUpdateUI();
	}

	public void OnSelectPrevious()
	{
		// Adding the length before the modulo keeps the index non-negative: from 0 with five
		// entries, (0 + 5 - 1) % 5 = 4, the last score.
		current = (current + winningScores.Length - 1) % winningScores.Length;
		ShowScore();
		OnUpdateUI();
	}

	public int GetWinningScore()
	{
		return winningScores[current];
	}

	private void ShowScore()
	{
		pointsText.text = winningScores[current] + " " + LanguageManager.Instance.GetText("points");
	}
}
