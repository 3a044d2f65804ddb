/*
 * Runs a premium in-app purchase shop. On open it checks the connection and requests the premium
 * product list from IAPManager behind a "requesting" dialog. One second after the list arrives it
 * builds the character and equipment pages on the first load, then shows the shop. Purchase clicks
 * raised by shopView start an IAPManager purchase guarded by isPurchasing. The success callbacks
 * record unlocked characters or purchased items in PlayerDataManager, then show a result popup a
 * moment later. The flags hasActivated, hasInit and isPurchasing are shared between the open and
 * close path, the request callbacks and the purchase callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PremiumShopManager : MonoBehaviour
{
    //View
    [SerializeField]
    PremiumShopView shopView;

    /// <summary>
    /// Values are cast to and from int page indexes for shopView.ActiveSelectedShop, so PLAYER is 1
    /// and RACKET through SHOE are 2 to 5, matching the indexes passed to GenerateShopItem.
    /// </summary>
    public enum ShopState
    {
        NONE,
        PLAYER,
        RACKET,
        CLOTHES,
        PANT,
        SHOE
    }

    /// <summary>
    /// Copied from currentShopState on each menu click, before currentShopState changes.
    /// </summary>
    private ShopState previousShopState;
    private ShopState currentShopState;

    //Audio
    UIAudio uiAudio;

    //DataList
    private List<CharacterData> characterList = null;
    private List<EquipmentDetail> allEqList = null;
    /// <summary>
    /// Each per-type list keeps only items whose purchaseMethod parses to 30 or more.
    /// </summary>
    private List<EquipmentDetail> racketDataList = null;
    private List<EquipmentDetail> clothesDataList = null;
    private List<EquipmentDetail> pantDataList = null;
    private List<EquipmentDetail> shoeDataList = null;

    //Flag
    private bool hasInit = false;
    private bool hasActivated = false;
    /// <summary>
    /// True after a product list loads successfully and false after a failed request.
    /// </summary>
    private bool hasItemRequested = false;
    /// <summary>
    /// Set before each purchase request and cleared in every success and failure callback; while it
    /// is set, all purchase clicks are ignored.
    /// </summary>
    private bool isPurchasing = false;
    
    //Temp
    private int selectedCharacterId;
    /// <summary>
    /// The success callbacks receive only an IAPProduct, so the clicked id is held here until then
    /// and reset to 0 afterwards.
    /// </summary>
    private int selectedEqId;


    #region INITIALIZE

    private void Awake()
    {
        // A scene object named "UIAudio" must exist when Awake runs, or GetComponent is called on
        // null.
        uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();
    }

    private void OnDestroy()
    {
        characterList = null;
        allEqList = null;
        racketDataList = null;
        clothesDataList = null;
        pantDataList = null;
        shoeDataList = null;
    }

    /// <summary>
    /// With no connection it shows an alert and clears hasActivated, so the next open tries again;
    /// otherwise the rest of the flow continues in the request callbacks.
    /// </summary>
    private void InitPremiumShop()
    {
        //Check Internet Online
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Internet Not Reachable !!!!!");
            hasActivated = false;
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
                LanguageManager.Instance.GetText("no_internet_description"),
                LanguageManager.Instance.GetText("ok"),
                string.Empty,
                DestroyMessageBox, null, true);
            return;
        }

        //Request All Item List.
        RequestProductList(IAPType.PremiumItem);
    }
    #endregion

    #region PRIVATE_METHOD

    /// <summary>
    /// Also clears IsShowPopUp, which Update requires to be false before Escape can close the shop.
    /// </summary>
    private void DestroyMessageBox()
    {
        AlertMessageController.Instance.DestroyMessageBox();
        DataManager.Instance.IsShowPopUp = false;
    }

    /// <summary>
    /// The first call builds every list, page and listener and sets hasInit. Later calls skip all
    /// of that and only show the UI and recompute whether the offer page appears.
    /// </summary>
    private void InitPremiumShopProduct(List<IAPProduct> _productList)
    {
        if (!hasInit)
        {
            //Init Temp List
            characterList = new List<CharacterData>();
            racketDataList = new List<EquipmentDetail>();
            clothesDataList = new List<EquipmentDetail>();
            pantDataList = new List<EquipmentDetail>();
            shoeDataList = new List<EquipmentDetail>();

            //Get All EquipmentDetail
            allEqList = new List<EquipmentDetail>(EquipmentManager.instance.InitCompleteEquipmentList());
            EquipmentManager.instance.InitEquipmentListByType("Racquet").ForEach(s => {
                // int.Parse throws on a non-numeric purchaseMethod. A value of "30" is listed and
                // "29" is skipped.
                if (int.Parse(s.purchaseMethod) >= 30)
                {
                    racketDataList.Add(s);
                }
            });
            EquipmentManager.instance.InitEquipmentListByType("Clothes").ForEach(s => {
                if (int.Parse(s.purchaseMethod) >= 30)
                {
                    clothesDataList.Add(s);
                }
            });
            EquipmentManager.instance.InitEquipmentListByType("Pants").ForEach(s => {
                if (int.Parse(s.purchaseMethod) >= 30)
                {
                    pantDataList.Add(s);
                }
            });
            EquipmentManager.instance.InitEquipmentListByType("Shoes").ForEach(s => {
                if (int.Parse(s.purchaseMethod) >= 30)
                {
                    shoeDataList.Add(s);
                }
            });
            DataManager.Instance.GetCharacterDataList().ForEach(s =>
            {
                // Only characters from these two Country values are sold here; the same list also
                // drives the all-character offer and its ownership check.
                if (s.Country == Country.SELNORA_1 || s.Country == Country.SELNORA_2)
                {
                    characterList.Add(s);
                }
            });

            //Init Page
            currentShopState = ShopState.PLAYER;
            //Init Items
            shopView.GenerateCharacter(characterList, _productList);
            // Page indexes 2 to 5 equal ShopState RACKET to SHOE, so a later
            // ActiveSelectedShop((int)state) shows the matching page.
            shopView.GenerateShopItem(2, racketDataList, _productList);
            shopView.GenerateShopItem(3, clothesDataList, _productList);
            shopView.GenerateShopItem(4, pantDataList, _productList);
            shopView.GenerateShopItem(5, shoeDataList, _productList);

            //Deactive All Shop & Display Selected One
            shopView.DeactiveAllShop();
            shopView.ActiveSelectedShop((int)currentShopState);

            //AddListener
            shopView.OnPurchaseOffer += OnCharacterOfferPurchaseButtonClicked;
            shopView.OnCharacterPurchased += OnCharacterPurchaseButtonClicked;
            shopView.OnEQPurchased += OnEQPurchaseButtonClicked;

            //Init Success
            hasInit = true;
        }


        shopView.ActiveUi(true);

        // The offer page shows only while none of the listed characters is unlocked. If even one
        // of three is owned, the page is hidden.
        bool hasPurchased = false;
        characterList.ForEach(s => {
            if (PlayerDataManager.Instance.unlockedCharacterList.Contains(s.ID))
            {
                hasPurchased = true;
            }
        });
        shopView.ActiveOfferPage(hasPurchased ? false : true);
    }


    //Request All Item List.
    private void RequestProductList(IAPType _type)
    {
        // The dialog has no button text and stays until RequestProductComplete's coroutine or
        // RequestProductFailed destroys it.
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG,
            LanguageManager.Instance.GetText("requesting_description"), string.Empty,
            string.Empty, AlertMessageController.Instance.DestroyMessageBox, null, true);
        //Request Item List
        IAPManager.Instance.GetIAPProductList(_type, RequestProductComplete, RequestProductFailed);
    }

    private void RequestProductComplete(List<IAPProduct> _productList)
    {
        // The object is activated but parked at 999,999 so it stays out of view during the wait;
        // WaitForRequesting moves it back to the origin.
        this.gameObject.SetActive(true);
        this.gameObject.transform.position = new Vector3(999.0f, 999.0f, 0.0f);
        // Starting the coroutine by its string name passes the product list as its single
        // argument.
        StartCoroutine("WaitForRequesting", _productList);
    }

    private IEnumerator WaitForRequesting(List<IAPProduct> _productList)
    {
        // Waits one second before closing the requesting dialog and building the pages.
        yield return new WaitForSeconds(1.0f);

        //Get Product Success
        hasItemRequested = true;
        Debug.Log("IAP product load successful !!!");
        AlertMessageController.Instance.DestroyMessageBox();
        this.gameObject.transform.position = Vector3.zero;

        //Load Data to Card
        InitPremiumShopProduct(_productList);
    }

    /// <summary>
    /// The requesting dialog is destroyed before the failure alert opens, so only the alert
    /// remains.
    /// </summary>
    private void RequestProductFailed(string _error)
    {
        //Display Invalid Message.
        AlertMessageController.Instance.DestroyMessageBox();
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
            LanguageManager.Instance.GetText("purchase_failure_description"), "OK",
            string.Empty,
            () => {
                AlertMessageController.Instance.DestroyMessageBox();
            }, null, true);
        
        hasItemRequested = false;
        // Reset so the next open requests the product list again.
        hasActivated = false;
    }
    #endregion


    #region PUBLIC_METHOD
    /// <summary>
    /// IsShowPopUpMenu is set even when the shop is already active, which keeps Update's Escape
    /// handling armed.
    /// </summary>
    public void OnActivePremiumShopUi()
    {
        DataManager.Instance.IsShowPopUpMenu = true;

        // Prevents a second product request while the shop is open; cleared on close, when there
        // is no connection or when the product list request fails.
        if (hasActivated)
        {
            return;
        }
        hasActivated = true;
        //Init Shop Data.
        InitPremiumShop();
    }

    public void OnDeactivePremiumShopUi()
    {
        uiAudio.OnButtonClicked();
        // Clearing this makes the next open request the product list again, although the pages are
        // not rebuilt because hasInit stays true.
        hasActivated = false;
        shopView.ActiveUi(false);
        DataManager.Instance.IsShowPopUpMenu = false;

        Debug.Log("IsShowPopUpMenu : " + DataManager.Instance.IsShowPopUpMenu);
    }

    /// <summary>
    /// _type serves directly as the page index and is cast to ShopState without a range check;
    /// values 1 to 5 match the pages built at init.
    /// </summary>
    public void OnMenuButtonCliked(int _type)
    {
        uiAudio.OnButtonClicked();
        previousShopState = currentShopState;
        currentShopState = (ShopState)_type;
        shopView.ActiveSelectedShop(_type);
    }

    /// <summary>
    /// Buys the bundle of every listed character with a fixed product id, and refuses if any one of
    /// them is already unlocked.
    /// </summary>
    public void OnCharacterOfferPurchaseButtonClicked()
    {
        uiAudio.OnButtonClicked();

        if (isPurchasing)
        {
            return;
        }

        bool hasPurchased = false;
        characterList.ForEach(s => {
            if (PlayerDataManager.Instance.unlockedCharacterList.Contains(s.ID))
            {
                hasPurchased = true;
            }
        });
        if (hasPurchased)
        {
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
                LanguageManager.Instance.GetText("purchase_owned_description"), "OK",
                string.Empty,
                () => {
                    AlertMessageController.Instance.DestroyMessageBox();
                }, null, true);
            return;
        }

        isPurchasing = true;
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG,
            LanguageManager.Instance.GetText("purchase_processing_description"), string.Empty,
            string.Empty, AlertMessageController.Instance.DestroyMessageBox, null, true);
        IAPManager.Instance.PurchaseProduct("jumpsmash15.characterall", OnPurchaseAllCharacterSuccessful, OnPurchaseFailed);
    }

    /// <summary>
    /// Ownership is checked before the zero check, so id 0 is ignored silently unless the unlocked
    /// list contains 0. Zero is also the reset value after a purchase.
    /// </summary>
    public void OnCharacterPurchaseButtonClicked(int _id, string _productId)
    {
        uiAudio.OnButtonClicked();

        if (isPurchasing)
        {
            return;
        }
        
        if (PlayerDataManager.Instance.unlockedCharacterList.Contains(_id))
        {
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
                LanguageManager.Instance.GetText("purchase_owned_description"), "OK",
                string.Empty,
                ()=> {
                    AlertMessageController.Instance.DestroyMessageBox();
            }, null, true);
            return;
        }

        if (_id == 0)
        {
            return;
        }

        isPurchasing = true;
        selectedCharacterId = _id;
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG,
            LanguageManager.Instance.GetText("purchase_processing_description"), string.Empty,
            string.Empty, AlertMessageController.Instance.DestroyMessageBox, null, true);

        IAPManager.Instance.PurchaseProduct(_productId, OnPurchaseCharacterSuccessful, OnPurchaseFailed);
    }

    /// <summary>
    /// Works like the character purchase, but checks purchasedItemList and records the id on
    /// success through selectedEqId.
    /// </summary>
    public void OnEQPurchaseButtonClicked(int _id, string _productId)
    {
        uiAudio.OnButtonClicked();

        if (isPurchasing)
        {
            return;
        }

        if (PlayerDataManager.Instance.purchasedItemList.Contains(_id))
        {
            AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
                LanguageManager.Instance.GetText("purchase_owned_description"), "OK",
                string.Empty,
                ()=> {
                    AlertMessageController.Instance.DestroyMessageBox();
                }, null, true);
            return;
        }

        if (_id == 0)
        {
            return;
        }

        isPurchasing = true;
        selectedEqId = _id;
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.DIALOG,
            LanguageManager.Instance.GetText("purchase_processing_description"), string.Empty,
            string.Empty, AlertMessageController.Instance.DestroyMessageBox, null, true);

        IAPManager.Instance.PurchaseProduct(_productId, OnPurchaseEQSuccessful, OnPurchaseFailed);
    }

    #endregion

    #region CALLBACK
    /// <summary>
    /// Logs analytics, locks every character button, closes the offer and unlocks all listed
    /// characters before allowing new purchases.
    /// </summary>
    private void OnPurchaseAllCharacterSuccessful(IAPProduct product)
    {
        AlertMessageController.Instance.DestroyMessageBox();

        //Set Analytic
        SetPurchaseAnalytic(product.productID);

        // The result popup opens 0.1 seconds later, after the processing dialog has been destroyed
        // above.
        Invoke("PurchaseSuccessPop", 0.1f);
        
        //Lock All Character Button
        shopView.LockAllCharacterButton();
        shopView.OnCancelOffer();

        characterList.ForEach(s => {
            PlayerDataManager.Instance.AddUnlockedCharacterData(s.ID);
        });
        isPurchasing = false;
    }
    private void OnPurchaseCharacterSuccessful(IAPProduct product)
    {
        AlertMessageController.Instance.DestroyMessageBox();
        Invoke("PurchaseSuccessPop", 0.1f);
        PlayerDataManager.Instance.AddUnlockedCharacterData(selectedCharacterId);
        selectedCharacterId = 0;
        isPurchasing = false;
    }
    private void OnPurchaseEQSuccessful(IAPProduct product)
    {
        AlertMessageController.Instance.DestroyMessageBox();
        Invoke("PurchaseSuccessPop", 0.1f);
        PlayerDataManager.Instance.AddPurchasedItemData(selectedEqId);
        selectedEqId = 0;
        isPurchasing = false;
    }
    /// <summary>
    /// isPurchasing is cleared here as well, so another purchase can start after a failure.
    /// </summary>
    private void OnPurchaseFailed(string _txt)
    {
        AlertMessageController.Instance.DestroyMessageBox();
        Invoke("PurchaseFailedPop", 0.1f);
        isPurchasing = false;
    }

    /// <summary>
    /// Runs through Invoke by name, so renaming it breaks the delayed call silently.
    /// </summary>
    private void PurchaseSuccessPop()
    {
        shopView.LockSelectedButton();
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
            LanguageManager.Instance.GetText("purchase_successful_description"), "OK",
            string.Empty,
            () => {
                AlertMessageController.Instance.DestroyMessageBox();
            }, null, true);
    }
    private void PurchaseFailedPop()
    {
        AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
            LanguageManager.Instance.GetText("purchase_failure_description"), "OK",
            string.Empty,
            () => {
                AlertMessageController.Instance.DestroyMessageBox();
        }, null, true);
    }

    #endregion
    #region ANALYTIC

    /// <summary>
    /// Only the second dot-separated segment of the product id is logged; "pack.item" logs "item".
    /// An id with no dot makes productId[1] throw, and an empty id logs nothing.
    /// </summary>
    private void SetPurchaseAnalytic(string _productID)
    {
        Dictionary<string, string> analytic = new Dictionary<string, string>();
        if (_productID != string.Empty)
        {
            string[] productId = _productID.Split('.');
            Debug.Log(productId[1]);
            analytic.Add("PremiumItem", productId[1]);
            FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.InAppPurchase.ToString(), analytic);
        }
    }
    #endregion

    /// <summary>
    /// Escape closes the shop only while the shop menu is flagged open and no other popup is
    /// flagged as shown.
    /// </summary>
    private void Update()
    {
        //Exit pop up while back key pressed at Shop
        if (DataManager.Instance.IsShowPopUpMenu && !DataManager.Instance.IsShowPopUp &&
            Input.GetKeyUp(KeyCode.Escape))
        {
            OnDeactivePremiumShopUi();
        }
    }
}
