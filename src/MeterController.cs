using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class MeterController
{
	/// <summary>Moves a meter's fill and number to the value over ten frames.</summary>
	public static IEnumerator StartStatChanges(Image _meter, Text _number, int _value, int _min, int _max)
	{
		float from = _meter.fillAmount;
		float to = (float)(_value - _min) / (_max - _min);
		for (int frame = 1; frame <= 10; frame++) {
			_meter.fillAmount = Mathf.Lerp(from, to, frame / 10f);
			_number.text = Mathf.RoundToInt(_min + _meter.fillAmount * (_max - _min)).ToString();
			yield return null;
		}
	}
}
