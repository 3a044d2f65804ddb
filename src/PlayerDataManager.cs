/*
 * Keeps two id lists, unlocked characters and bought items. Each list is loaded once from a
 * comma-joined PlayerPrefs string when the lazily made singleton is built, and is rewritten whole
 * whenever a new id is added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The player's unlocked characters and bought items, kept in PlayerPrefs.</summary>
public class PlayerDataManager
{
	private static PlayerDataManager instance;
	public static PlayerDataManager Instance { get { if (instance == null) instance = new PlayerDataManager(); return instance; } }

	public int Stamina { get; set; }
	public int Supershot { get; set; }
	public bool IsDefaultPlayerData { get; set; }
	public List<int> unlockedCharacterList = Load("UnlockedCharacters");
	public List<int> purchasedItemList = Load("PurchasedItems");

	public void AddUnlockedCharacterData(int _id) { Add(unlockedCharacterList, "UnlockedCharacters", _id); }
	public void AddPurchasedItemData(int _id) { Add(purchasedItemList, "PurchasedItems", _id); }

	private static List<int> Load(string _key)
	{
		string saved = PlayerPrefs.GetString(_key);
		// An unset key reads as an empty string and gives an empty list; a saved "3,7" gives [3,
		// 7].
		return saved == string.Empty ? new List<int>() : new List<int>(Array.ConvertAll(saved.Split(','), int.Parse));
	}

	private static void Add(List<int> _list, string _key, int _id)
	{
		// A duplicate id is dropped, so nothing is saved for an id already held.
		if (_list.Contains(_id))
			return;
		_list.Add(_id);
		PlayerPrefs.SetString(_key, string.Join(",", _list));
	}
}
