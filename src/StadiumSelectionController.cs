/*
 * Cycles an index over the stadium list from DataManager, wrapping at both ends, and shows that
 * stadium's picture, localized country name and name. SetDataReference and SetScrollingObject must
 * both run before InitUI, which draws at once. Each step then redraws and raises OnUpdateUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Steps through the stadiums: their picture, country and name.</summary>
public class StadiumSelectionController : MonoBehaviour
{
	public Action OnUpdateUI;
	private List<StadiumData> stadiums;
	private int current;
	private Image stadiumPicture;
	private Text countryName;
	private Text stadiumName;

	public void SetDataReference()
	{
		stadiums = DataManager.Instance.GetStadiumList();
	}

	public void SetScrollingObject(Image _stadiumPicture)
	{
		stadiumPicture = _stadiumPicture;
	}

	public void InitUI(Text _countryName, Text _stadiumName)
	{
		countryName = _countryName;
		stadiumName = _stadiumName;
		ShowStadium();
	}

	public void OnSelectNext()
	{
		// With three stadiums, index 2 steps to (2 + 1) % 3 = 0.
		current = (current + 1) % stadiums.Count;
		ShowStadium();
		OnUpdateUI();
	}

	public void OnSelectPrevious()
	{
		current = (current + stadiums.Count - 1) % stadiums.Count;
		ShowStadium();
		OnUpdateUI();
	}

	public int GetStadiumId()
	{
		return stadiums[current].StadiumID;
	}

	private void ShowStadium()
	{
		stadiumPicture.sprite = stadiums[current].StadiumPicture;
		// The country enum's name serves as the localization key.
		countryName.text = LanguageManager.Instance.GetText(stadiums[current].StadiumCountry.ToString());
		stadiumName.text = stadiums[current].StadiumName;
	}
}
