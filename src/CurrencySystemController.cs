using UnityEngine;

public class CurrencySystemController
{
	private static CurrencySystemController instance;
	public static CurrencySystemController Instance { get { if (instance == null) instance = new CurrencySystemController(); return instance; } }

	private CurrencySystemManager manager;

	/// <summary>The scene's top banner with the JS coins and energy, made on the first call.</summary>
	public CurrencySystemManager CurrencySystemManager()
	{
		if (!manager)
			manager = new GameObject("CurrencySystem").AddComponent<CurrencySystemManager>();
		return manager;
	}
}
