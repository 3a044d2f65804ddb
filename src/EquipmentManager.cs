/*
 * Loads the Equipment JSON resource once, when the singleton is first made, and hands out lists
 * drawn from that cached list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The equipment data: every item, or the items of one type.</summary>
public class EquipmentManager
{
    [Serializable]
    private class EquipmentList
    {
        public List<EquipmentDetail> equipment;
    }

    private static EquipmentManager _instance;
    public static EquipmentManager instance { get { if (_instance == null) _instance = new EquipmentManager(); return _instance; } }

    private readonly List<EquipmentDetail> equipmentList =
        JsonUtility.FromJson<EquipmentList>(Resources.Load<TextAsset>("Equipment").text).equipment;

    public List<EquipmentDetail> InitCompleteEquipmentList()
    {
        // Returns a new list, so a caller can add or remove entries without changing the cached
        // list; the items themselves are the same objects.
        return new List<EquipmentDetail>(equipmentList);
    }

    public List<EquipmentDetail> InitEquipmentListByType(string _type)
    {
        // Matching is exact and case-sensitive. An unknown type gives an empty list.
        return equipmentList.FindAll(e => e.type == _type);
    }
}
