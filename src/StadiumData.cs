/*
 * Serializable record of one stadium: id, name, country and picture.
 */
using System;
using UnityEngine;

[Serializable]
public class StadiumData
{
	public int StadiumID;
	public string StadiumName;
	public Country StadiumCountry;
	public Sprite StadiumPicture;
}
