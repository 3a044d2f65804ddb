/*
 * Fills a tournament match panel with data from DataManager: a stadium's picture, name and country
 * for a given country, and a character's avatar, name, country and three stat meters for a given
 * id. Character names and countries are turned into display text by LanguageManager. The stat
 * meters are animated by MeterController coroutines started on this component, so the component
 * must be active when SetStat or ResetStat runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TournamentMatchInfo : MonoBehaviour
{
    public List<Sprite> imageList;
    public Image avatarImg;
    public Text nameTxt;
    public Text countryTxt;

    public Text offenceTxt, defenceTxt, accuracyTxt;

    public Image offenceImg, defenceImg, accuracyImg;

    public Image stadiumAvatarImg;
    public Text stadiumCountryTxt;
    public Text stadiumNameTxt;

    public void SetStadiumInfo(Country _country)
    {
        stadiumAvatarImg.sprite = DataManager.Instance.GetStadiumByCountry(_country).StadiumPicture;
        stadiumNameTxt.text = DataManager.Instance.GetStadiumByCountry(_country).StadiumName;
        stadiumCountryTxt.text = DataManager.Instance.GetStadiumByCountry(_country).StadiumCountry.ToString();
    }

    public void SetMatchInfo(int _id)
    {
        // An id of 0 keeps whatever avatar is already on the image, such as one set by
        // SetPlayerInfo, but the name and country are still filled in from character 0.
        if(_id != 0)
        {
            avatarImg.sprite = DataManager.Instance.GetCharacterDataById(_id).avatar;
        }
        
        // The lookup key is the character's FullName with "_Full" appended, so a FullName of "X"
        // looks up "X_Full".
        nameTxt.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCharacterDataById(_id).FullName + "_Full");

        countryTxt.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCharacterDataById(_id).Country.ToString());
    }

    public void SetPlayerInfo(Sprite _sprite)
    {
        avatarImg.sprite = _sprite;
        nameTxt.text = DataManager.Instance.GetCharacterDataById(0).FullName;
        countryTxt.text = LanguageManager.Instance.GetText(DataManager.Instance.GetCharacterDataById(0).Country.ToString());
    }

    public void SetStat(int _id)
    {
        var data = DataManager.Instance.GetCharacterDataById(_id);

        // Each meter's target is the base stat plus its affected bonus; for example, Offense 60
        // and AffectedOffense 15 pass 75.
        StartCoroutine(MeterController.StartStatChanges(offenceImg, offenceTxt, data.Offense + data.AffectedOffense, 0, 100));
        StartCoroutine(MeterController.StartStatChanges(defenceImg, defenceTxt, data.Defense + data.AffectedDefense, 0, 100));
        StartCoroutine(MeterController.StartStatChanges(accuracyImg, accuracyTxt, data.Accuracy + data.AffectedAccuracy, 0, 100));
    }

    public void ResetStat()
    {
        StartCoroutine(MeterController.StartStatChanges(offenceImg, offenceTxt, 100, 0, 100));
        StartCoroutine(MeterController.StartStatChanges(defenceImg, defenceTxt, 100, 0, 100));
        StartCoroutine(MeterController.StartStatChanges(accuracyImg, accuracyTxt, 100, 0, 100));
    }
}
