// Stand-in for the app store behind IAPManager. It answers a product list for the ids asked, with
// prices from its own small catalogue, and answers each purchase a moment later, as unpaid. Only a
// test's own call (Paying = true) makes it pay, and only a test's own call (Down = true) makes it
// answer no product list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AppStoreSdk
{
	public static class Store
	{
		static readonly Dictionary<string, string> catalogue = new Dictionary<string, string>
		{
			{ "character", "$1.99" }, { "characterall", "$4.99" }, { "racquet", "$0.99" },
			{ "clothes", "$0.99" }, { "pants", "$0.99" }, { "shoes", "$0.99" },
		};
		public static bool Paying, Down;
		public static readonly List<string> Requests = new List<string>();
		static Courier courier;

		class Courier : MonoBehaviour { }

		/// <summary>The ids asked with their prices; an id of a kind the catalogue lacks is left out, and all are while Down.</summary>
		public static List<(string id, string price)> GetProducts(IEnumerable<string> _ids) =>
			_ids.Where(id => !Down && catalogue.ContainsKey(Kind(id))).Select(id => (id, catalogue[Kind(id)])).ToList();

		public static void Purchase(string _id, Action<string> _onPaid, Action<string> _onFailed)
		{
			Requests.Add(_id);
			if (!courier)
			{
				var go = new GameObject("AppStore");
				UnityEngine.Object.DontDestroyOnLoad(go);
				courier = go.AddComponent<Courier>();
			}
			courier.StartCoroutine(Answer(_id, _onPaid, _onFailed));
		}

		static IEnumerator Answer(string _id, Action<string> _onPaid, Action<string> _onFailed)
		{
			yield return new WaitForSeconds(0.5f);
			if (Paying) _onPaid(_id);
			else _onFailed("unpaid");
		}

		// "shop.racquet3" is of kind "racquet": the part after the dot, without its number.
		static string Kind(string _id) => _id.Substring(_id.IndexOf('.') + 1).TrimEnd("0123456789".ToCharArray());
	}
}
