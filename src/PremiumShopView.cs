/*
 * Builds shop cards at runtime as plain GameObjects under the page objects, each holding a Text
 * name, a Button, and Price and Owned child Texts. A card's button records it as the selected card
 * before raising its purchase callback, so a later LockSelectedButton marks that card owned. The
 * offer button clears the selection, so after a bundle buy only LockAllCharacterButton marks
 * cards. Pages are switched by index, with -1 hiding them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The premium shop's pages (by ShopState value) with a card per item: its name, its store price, an
/// "owned" mark and a buy button. The bundle offer page sells every listed character at once.
/// </summary>
public class PremiumShopView : MonoBehaviour
{
    public GameObject shopUi;
    public GameObject[] shopPages;
    public GameObject offerPage;
    public Button offerBuyButton;

    public Action OnPurchaseOffer;
    public Action<int, string> OnCharacterPurchased;
    public Action<int, string> OnEQPurchased;

    /// <summary>
    /// Only character cards are kept, so they can all be marked owned after a bundle; item cards
    /// are not tracked.
    /// </summary>
    private readonly List<GameObject> characterCards = new List<GameObject>();
    private GameObject selectedCard;

    void Awake()
    {
        offerBuyButton.onClick.AddListener(() => {
            selectedCard = null;
            if (OnPurchaseOffer != null)
                OnPurchaseOffer();
        });
    }

    public void GenerateCharacter(List<CharacterData> _characters, List<IAPProduct> _products)
    {
        // Characters always go on page 1, and the Owned mark starts visible for ids already in the
        // unlocked list.
        _characters.ForEach(c => characterCards.Add(AddCard(shopPages[1], "Character" + c.ID,
            LanguageManager.Instance.GetText(c.FullName + "_Full"), Price(c.productID, _products),
            PlayerDataManager.Instance.unlockedCharacterList.Contains(c.ID), () => OnCharacterPurchased(c.ID, c.productID))));
    }

    public void GenerateShopItem(int _page, List<EquipmentDetail> _items, List<IAPProduct> _products)
    {
        _items.ForEach(e => AddCard(shopPages[_page], "Item" + e.id, e.name, Price(e.productID, _products),
            PlayerDataManager.Instance.purchasedItemList.Contains(e.id), () => OnEQPurchased(e.id, e.productID)));
    }

    public void DeactiveAllShop()
    {
        ActiveSelectedShop(-1);
    }

    public void ActiveSelectedShop(int _page)
    {
        // Null pages are skipped; an index matching no page, such as -1, leaves every page
        // inactive.
        for (int i = 0; i < shopPages.Length; i++)
        {
            if (shopPages[i] != null)
                shopPages[i].SetActive(i == _page);
        }
    }

    public void ActiveUi(bool _isActive)
    {
        shopUi.SetActive(_isActive);
    }

    public void ActiveOfferPage(bool _isActive)
    {
        offerPage.SetActive(_isActive);
    }

    public void OnCancelOffer()
    {
        offerPage.SetActive(false);
    }

    public void LockAllCharacterButton()
    {
        characterCards.ForEach(c => SetOwned(c));
    }

    public void LockSelectedButton()
    {
        if (selectedCard != null)
            SetOwned(selectedCard);
    }

    private GameObject AddCard(GameObject _page, string _cardName, string _itemName, string _price, bool _isOwned, Action _onBuy)
    {
        GameObject card = new GameObject(_cardName);
        card.transform.SetParent(_page.transform);
        card.AddComponent<Text>().text = _itemName;
        // The card is recorded before the buy callback runs, so the callback's outcome can mark
        // this very card through LockSelectedButton.
        card.AddComponent<Button>().onClick.AddListener(() => {
            selectedCard = card;
            _onBuy();
        });
        AddChild(card, "Price", _price);
        AddChild(card, "Owned", LanguageManager.Instance.GetText("owned")).SetActive(_isOwned);
        return card;
    }

    private static GameObject AddChild(GameObject _parent, string _name, string _text)
    {
        GameObject child = new GameObject(_name);
        child.transform.SetParent(_parent.transform);
        child.AddComponent<Text>().text = _text;
        return child;
    }

    private static void SetOwned(GameObject _card)
    {
        // Finds the child named Owned that AddCard created for the card.
        _card.transform.Find("Owned").gameObject.SetActive(true);
    }

    private static string Price(string _productId, List<IAPProduct> _products)
    {
        // A product id with no match in the store list yields an empty price label instead of a
        // missing one.
        IAPProduct product = _products.Find(p => p.productID == _productId);
        return product == null ? string.Empty : product.price;
    }
}
