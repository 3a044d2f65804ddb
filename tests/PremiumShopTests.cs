/*
 * Drives the premium shop with host commands against AppStoreSdk.Store, which prices ids by kind
 * and answers each purchase half a second later, unpaid unless a test sets Paying. Each test
 * checks the message text, the shown pages and cards, saved PlayerPrefs, the store's request list
 * and the analytics events. OpenShop waits 1.5 seconds, past the shop's requesting message, before
 * any check.
 */
using UnityEngine;
using Xunit;

public class PremiumShopTests : GameTest
{
	static void OpenShop() => Do("click StartButton", "wait 1", "click Premium", "wait 1.5");

	[Fact]
	public void OpensOnlyOnlineWithACardPerSoldItemAndItsStorePrice()
	{
		Do("click StartButton", "wait 1", "offline", "click Premium", "wait 0.1");
		Assert.Equal("No internet connection. Please try again later.", TextOf("Message"));
		Do("click YesButton");
		Assert.False(Shown("ShopUI"));

		// This is set directly to undo the offline command, so the next Premium click finds a
		// connection.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Do("click Premium", "wait 0.1");
		Assert.Equal("Requesting the shop items...", TextOf("Message"));
		Do("wait 1.5");
		Assert.False(Shown("MessageBox"));
		Assert.True(Shown("PlayerShop") && Shown("OfferPage"));
		for (int id = 1; id <= 4; id++)
			Assert.True(Shown("Character" + id));
		Assert.False(Shown("Character5"));
		// The store reads shop.character3 as kind character, priced $1.99.
		Assert.Equal("$1.99", GameObject.Find("Character3").transform.Find("Price").GetComponent<UnityEngine.UI.Text>().text);

		Do("click CloseShop");
		// With the store down, no product list comes back, and the shop reports failure instead of
		// opening.
		AppStoreSdk.Store.Down = true;
		Do("click Premium", "wait 1.5");
		Assert.Equal("The purchase could not be completed.", TextOf("Message"));
		AppStoreSdk.Store.Down = false;
		Do("click YesButton", "click Premium", "wait 1.5");
		Assert.True(Shown("PlayerShop"));
	}

	[Fact]
	public void TabsShowTheirPageWithOnlyPremiumEquipment()
	{
		OpenShop();
		Do("send PremiumShop OnMenuButtonCliked 4");
		Assert.True(Shown("PantShop") && !Shown("PlayerShop"));
		// Tab 4 is the pants page; Item6 is shown and Item5 is not, as only premium equipment is
		// listed.
		Assert.True(Shown("Item6") && !Shown("Item5"));
	}

	[Fact]
	public void PurchasesAreUnpaidUnlessTheStorePaysThenSavedAndShownOwned()
	{
		OpenShop();
		Do("click Character2", "wait 0.1");
		Assert.Equal("Processing your purchase...", TextOf("Message"));
		Do("wait 1");
		// Paying is unset, so the answer half a second later is unpaid and nothing is unlocked.
		Assert.Equal("The purchase could not be completed.", TextOf("Message"));
		Assert.Empty(PlayerDataManager.Instance.unlockedCharacterList);

		AppStoreSdk.Store.Paying = true;
		Do("click YesButton", "click Character2", "wait 1");
		Assert.Equal("Thank you! Your purchase is complete.", TextOf("Message"));
		Assert.Equal("2", PlayerPrefs.GetString("UnlockedCharacters"));
		Assert.True(GameObject.Find("Character2").transform.Find("Owned").gameObject.activeSelf);

		Do("click YesButton", "click Character2", "wait 0.1");
		Assert.Equal("You already own this item.", TextOf("Message"));
		// There are still two requests, because an owned item is refused before the store is
		// asked.
		Assert.Equal(2, AppStoreSdk.Store.Requests.Count);

		Do("click YesButton", "send PremiumShop OnMenuButtonCliked 2", "click Item2", "wait 1");
		Assert.Equal("2", PlayerPrefs.GetString("PurchasedItems"));
	}

	[Fact]
	public void TheBundleUnlocksEveryListedCharacterAndIsLogged()
	{
		AppStoreSdk.Store.Paying = true;
		OpenShop();
		Do("click BuyOffer", "wait 1");
		// The bundle's one payment unlocks characters 1 to 4, saved as a comma list.
		Assert.Equal("1,2,3,4", PlayerPrefs.GetString("UnlockedCharacters"));
		Assert.False(Shown("OfferPage"));
		Assert.True(GameObject.Find("Character4").transform.Find("Owned").gameObject.activeSelf);
		var logged = Assert.Single(AnalyticsSdk.Agent.Events);
		Assert.Equal("InAppPurchase", logged.name);
		// The single event names the item by its kind, characterall.
		Assert.Equal("characterall", logged.parameters["PremiumItem"]);
	}

	[Fact]
	public void OwningOneListedCharacterHidesAndRefusesTheBundle()
	{
		PlayerDataManager.Instance.AddUnlockedCharacterData(3);
		OpenShop();
		// Owning character 3, one of the bundle's characters, is enough to hide the offer.
		Assert.False(Shown("OfferPage"));
		GameObject.Find("PremiumShop").GetComponent<PremiumShopManager>().OnCharacterOfferPurchaseButtonClicked();
		Assert.Equal("You already own this item.", TextOf("Message"));
		Assert.Empty(AppStoreSdk.Store.Requests);
	}

	[Fact]
	public void OnePurchaseAtATimeAndIdZeroIsNeverSentToTheStore()
	{
		OpenShop();
		Do("click Character1");
		// This is called at once, while character 1 is still being bought; only the first request
		// reaches the store.
		GameObject.Find("PremiumShop").GetComponent<PremiumShopManager>().OnCharacterPurchaseButtonClicked(2, "shop.character2");
		Do("wait 1");
		Assert.Equal(new[] { "shop.character1" }, AppStoreSdk.Store.Requests);

		Do("click YesButton", "send PremiumShop OnMenuButtonCliked 2");
		// Item id 0 sends no request, so the count stays at one.
		GameObject.Find("PremiumShop").GetComponent<PremiumShopManager>().OnEQPurchaseButtonClicked(0, "shop.racquet2");
		Do("wait 1");
		Assert.Single(AppStoreSdk.Store.Requests);
	}

	[Fact]
	public void CloseButtonOrBackKeyClosesTheShopButNotWhileABoxIsUp()
	{
		OpenShop();
		Do("click CloseShop");
		Assert.False(Shown("ShopUI"));
		Assert.False(DataManager.Instance.IsShowPopUpMenu);

		// Escape while the purchase box is up leaves the shop open; once the box is dismissed,
		// Escape closes it.
		Do("click Premium", "wait 1.5", "click Character1", "key Escape", "wait 0.2");
		Assert.True(Shown("ShopUI"));
		Do("wait 1", "click YesButton", "key Escape", "wait 0.2");
		Assert.False(Shown("ShopUI"));
		Assert.False(Shown("MessageBox"));
	}
}
