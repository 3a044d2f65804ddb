/*
 * A serializable record of one character: its ID, country, name, base and affected offense,
 * defense and accuracy, ranking points, store product ID and portrait.
 */
using System;
using UnityEngine;

[Serializable]
public class CharacterData
{
    public int ID;
    public Country Country;
    public string FullName;
    public int Offense, Defense, Accuracy;
    public int AffectedOffense, AffectedDefense, AffectedAccuracy;
    public int RankingPoint;
    public string productID;
    public Sprite avatar;
}
