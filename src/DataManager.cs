/*
 * Keeps one lazily created instance that holds menu flags and a saved menu state in memory, writes
 * the next match's settings to PlayerPrefs, and loads the character and stadium lists from JSON
 * text resources. The list getters load on first use and attach a sprite to each entry by name, so
 * callers need no set-up call first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives across scenes: the menu flags, the saved menu state and the match settings that the next
/// scene reads from PlayerPrefs, and the character and stadium data.
/// </summary>
public class DataManager
{
	private static DataManager instance;
	/// <summary>
	/// Created on first read and held in a static field, so the same data survives scene loads.
	/// </summary>
	public static DataManager Instance { get { if (instance == null) instance = new DataManager(); return instance; } }

	[Serializable]
	private class DataList
	{
		public List<CharacterData> characters;
		public List<StadiumData> stadiums;
	}

	public bool IsApplicationLoaded { get; set; }
	public bool IsJoinedGame { get; set; }
	public bool IsMenuScene { get; set; }
	public bool IsShowPopUp { get; set; }
	public bool IsShowPopUpMenu { get; set; }
	/// <summary>
	/// Stored only in PlayerPrefs, so it reads 0 until something sets it.
	/// </summary>
	public int StadiumID { get { return PlayerPrefs.GetInt("StadiumID"); } set { PlayerPrefs.SetInt("StadiumID", value); } }

	private bool isStateAvailable;
	private int mainState;
	private int subState;
	private List<CharacterData> characterList;
	private List<StadiumData> stadiumList;

	public bool GetIsStateAvailable() { return isStateAvailable; }
	public int GetMainState() { return mainState; }
	public int GetSubState() { return subState; }

	/// <summary>
	/// This is the only place isStateAvailable becomes true.
	/// </summary>
	public void SetCurrentState(int _mainState, int _subState)
	{
		mainState = _mainState;
		subState = _subState;
		isStateAvailable = true;
	}

	public void OnSaveSelectedGameType(GameType _type) { PlayerPrefs.SetInt("GameType", (int)_type); }
	public void OnSaveSelectedGameMode(GameMode _mode) { PlayerPrefs.SetInt("GameMode", (int)_mode); }
	/// <summary>
	/// Casts the stored int, so a mode that was never saved reads as the enum's value 0.
	/// </summary>
	public GameMode GetSelectedGameMode() { return (GameMode)PlayerPrefs.GetInt("GameMode"); }
	public void OnSaveSelectedWinningScore(int _score) { PlayerPrefs.SetInt("WinningScore", _score); }

	public void OnSaveSelectedCharacter(SelectedCharacter _character)
	{
		PlayerPrefs.SetInt("CharacterPlayerType", (int)_character.playerType);
		PlayerPrefs.SetInt("CharacterId", _character.id);
	}

	public void LoadCharacterData()
	{
		// Always reloads, replacing the list and its avatars; each avatar is looked up as
		// "Avatars/" plus FullName.
		characterList = JsonUtility.FromJson<DataList>(Resources.Load<TextAsset>("Characters").text).characters;
		characterList.ForEach(c => c.avatar = Resources.Load<Sprite>("Avatars/" + c.FullName));
	}

	public List<CharacterData> GetCharacterDataList()
	{
		if (characterList == null)
			LoadCharacterData();
		return characterList;
	}

	/// <summary>
	/// Find gives the type's default value when no character has the ID.
	/// </summary>
	public CharacterData GetCharacterDataById(int _id) { return GetCharacterDataList().Find(c => c.ID == _id); }

	public List<StadiumData> GetStadiumList()
	{
		if (stadiumList == null) {
			stadiumList = JsonUtility.FromJson<DataList>(Resources.Load<TextAsset>("Stadiums").text).stadiums;
			stadiumList.ForEach(s => s.StadiumPicture = Resources.Load<Sprite>("Stadiums/" + s.StadiumName));
		}
		return stadiumList;
	}

	/// <summary>
	/// Returns the first stadium whose country matches, or the default value when none does.
	/// </summary>
	public StadiumData GetStadiumByCountry(Country _country) { return GetStadiumList().Find(s => s.StadiumCountry == _country); }
}
