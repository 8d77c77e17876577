/*
 * Runs the in-game shop screen. Awake wires each weapon's Buy, UseButton and NoUseButton objects,
 * and the coin button, to handlers, and InitShop draws the button states and starts Unity IAP. The
 * IStoreListener callbacks then receive the store's results. Weapons are paid for with gold from
 * PlayerData.current, whose Shopdata list holds each ShopItem's bought and in-use flags. Every
 * weapon handler edits that shared state, saves it and calls InitButton to redraw. A coin purchase
 * goes from BuyCoin through BuyProductID to the store, and ProcessPurchase credits the gold. Awake
 * must run before InitButton, because InitButton uses the labels and the In_Billing object that
 * Awake looks up.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;
using System;
using EnemyBehaviors;

namespace Assets.Scripts.MenuControl
{
	class ShopMenu : MonoBehaviour, IStoreListener
	{
		public GameObject step1Obj;
		public GameObject step2Obj;
		public GameObject step3Obj;
		/// <summary>
		/// Prices of the four weapons, built in Awake and searched by Name. To mark a purchase as
		/// bought, Name must equal a ShopItem.ItemId in PlayerData.
		/// </summary>
		ShopPriceOption[] itemData;

		/// <summary>
		/// Set only by OnInitialized. While it is null, IsBuyItemInitialized is false and BuyCoin
		/// does nothing.
		/// </summary>
		private IStoreController android_m_StoreController;
		private IExtensionProvider android_m_StoreExtensionProvider;

		/// <summary>
		/// Registered as a consumable in InitializePurchasing and compared against in
		/// ProcessPurchase.
		/// </summary>
		private string android_CoinProductID = "jp.co.example.hisemaruwar.coin";

		GameObject inBilling;
		bool isNowBilling = false;

		private string[] _roulletArray = new string[] { "ロケットランチャー", "地雷", "タロットカード", "爆弾" };
		private UILabel messageLabel;
		private UILabel numCoinLabel;
		private string lastSelectedProduct = string.Empty;
		void Awake()
		{
			inBilling = transform.FindChild ("In_Billing").gameObject;
			messageLabel = transform.FindChild("MessageLabel").GetComponent<UILabel>();
			numCoinLabel = transform.FindChild("MyCoinNum").GetComponent<UILabel>();

			itemData = new ShopPriceOption[4];
			itemData[0] = new ShopPriceOption(){Name="Weapon_0", value=800};
			itemData[1] = new ShopPriceOption(){Name="Weapon_1", value=1000};
			itemData[2] = new ShopPriceOption(){Name="Weapon_2", value=1500};
			itemData[3] = new ShopPriceOption(){Name="Weapon_3", value=3000};

			EventDelegate.Add (transform.FindChild ("BuyCoinButton").GetComponent<UIButton> ().onClick, BuyCoin);
			transform.FindChild ("BuyCoinButton/ToolTip").gameObject.SetActive (false);

			Transform itembg = transform.FindChild("ItemBG");
			foreach (ShopPriceOption item in itemData){
				// Copied into a loop-local so that each lambda captures its own item name rather
				// than the shared loop variable.
				string _name = item.Name;
				// Button paths follow Item<Name>/<button>, for example ItemWeapon_2/Buy.
				// ShowButton and InitButton rely on the same layout.
				EventDelegate.Add (itembg.transform.FindChild("Item" + _name + "/Buy").GetComponent<UIButton>().onClick, delegate {BuyItem(_name);});
				EventDelegate.Add (itembg.transform.FindChild("Item" + _name + "/UseButton").GetComponent<UIButton>().onClick, delegate {SelectWeapon(_name);});
				EventDelegate.Add (itembg.transform.FindChild("Item" + _name + "/NoUseButton").GetComponent<UIButton>().onClick, delegate {DisableWeapon(_name);});
				itembg.transform.FindChild("Item" + _name + "/Price").GetComponent<UILabel>().text = item.value + "ƒRƒCƒ“";
			}
		}

		/// <summary>
		/// Buttons are refreshed first. Store setup is skipped by InitializePurchasing once a
		/// controller and extension provider are held.
		/// </summary>
		public void InitShop()
		{
			InitButton ();
			InitializePurchasing ();
		}

		public void ShowRewardedAd()
		{
			// Nothing happens if the placement isn't ready. HandleShowResult only logs the outcome
			// and grants nothing.
			if (Advertisement.IsReady(Base.CONST_AD_SECTION)) 
			{
				var options = new ShowOptions {
					resultCallback = HandleShowResult
				};
				Advertisement.Show(Base.CONST_AD_SECTION, options);
			}
		}

		void HandleShowResult(ShowResult result)
		{
			switch (result) 
			{
			case ShowResult.Finished:
				Debug.Log ("The ad was successfully shown.");
				break;
			case ShowResult.Skipped:
				Debug.Log ("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError ("The ad failed to be shown.");
				break;
			}
		}

		/// <summary>
		/// Marks the matching saved ShopItem as bought. If no ShopItem has this Name, nothing is
		/// flagged, but the save still runs.
		/// </summary>
		void BuyItem(ShopPriceOption _itemData)
		{
			ShopItem _data = null;
			_data = PlayerData.current.Shopdata.Find (i => i.ItemId == _itemData.Name);
			if (_data != null) {
				_data.IsBuy = true;
			}
			PlayerData.current.SaveData ();
		}

		void BuyItem(string itemid)
		{
			lastSelectedProduct = itemid;
			ChangeMessage ("購入処理中");
			ShopPriceOption _shopItemData = getItemIDToShopItemData(itemid);
			// Gold must strictly exceed the price. With 800 gold, Weapon_0 at 800 is refused; with
			// 801 it is bought, leaving 1.
			if (PlayerData.current.NumGold > _shopItemData.value) 
			{

				// Gold is removed before the item is flagged, and both changes are persisted by
				// the saves that follow.
				PlayerData.current.RemoveGold (_shopItemData.value);

				BuyItem (_shopItemData);

				PlayerData.current.SaveData ();
				// Redraws so that the newly bought item, not yet in use, shows its UseButton.
				InitButton ();
				ChangeMessage (string.Empty);
			} 
			else 
			{
				ChangeMessage ("お金足りないよ");
			}
		}
		/// <summary>
		/// Linear search over the price entries by Name. Returns null when none matches, or before
		/// Awake has built the array.
		/// </summary>
		ShopPriceOption getItemIDToShopItemData(string itemid)
		{
			if (itemData == null)
				return null;
			foreach (ShopPriceOption data in itemData) {
				if (data.Name == itemid)
					return data;
			}
			return null;
		}

		public void InitButton()
		{
			// Without loaded player data, only the step1 panel is shown and the method returns at
			// once.
			if (PlayerData.current == null) {
				step1Obj.SetActive (true);
				step2Obj.SetActive (false);
				step3Obj.SetActive (false);
				return;
			}
			int _lassLapID = PlayerData.current.Lastmapid;
			foreach (MapSaveData _mapData in PlayerData.current.Mapdata) {
				if (_mapData.IsFinish && _lassLapID < _mapData.ID) {
					_lassLapID = _mapData.ID;
				}
			}
			inBilling.SetActive (false);

			// The CONST_USER_VALID pref gates the shop. At 0, the step2 panel and its message
			// show, and the method returns before the coin label is refreshed. Otherwise step3
			// shows the item list.
			if (PlayerPrefs.GetInt (Base.CONST_USER_VALID, 0) == 0) {
				ChangeMessage ("第1ステージをクリアしたらアイテムを購入できるようになります");
				step1Obj.SetActive (false);
				step2Obj.SetActive (true);
				step3Obj.SetActive (false);
				return;
			} else {
				ChangeMessage (string.Empty);
				step1Obj.SetActive (false);
				step2Obj.SetActive (false);
				step3Obj.SetActive (true);
				// Each saved item gets exactly one visible button: Buy if not bought, NoUseButton
				// if bought and in use, otherwise UseButton.
				foreach (ShopItem _itemData in PlayerData.current.Shopdata) {
					if (!_itemData.IsBuy) {
						ShowButton (_itemData.ItemId, "Buy");
					} else if (_itemData.IsUsed) {
						ShowButton (_itemData.ItemId, "NoUseButton");
					} else {
						ShowButton (_itemData.ItemId, "UseButton");
					}

				}
			}
			SetMyCoin ();
		}

		/// <summary>
		/// Hides all three buttons of the item at depth 2, then gives the chosen one depth 6 so it
		/// draws above the others. The final SetActive(true) must come after SetSpritePanel,
		/// because that call deactivates the object.
		/// </summary>
		public void ShowButton(string itemId, string button)
		{
			Transform itembg = transform.FindChild ("ItemBG");

			SetSpritePanel (itembg.transform.FindChild ("Item" + itemId + "/Buy").gameObject, 2);
			SetSpritePanel (itembg.transform.FindChild ("Item" + itemId + "/UseButton").gameObject, 2);
			SetSpritePanel (itembg.transform.FindChild ("Item" + itemId + "/NoUseButton").gameObject, 2);
			
			SetSpritePanel (itembg.transform.FindChild ("Item" + itemId + "/" + button).gameObject, 6);
			itembg.transform.FindChild ("Item" + itemId + "/" + button).gameObject.SetActive (true);
		}

		/// <summary>
		/// Deactivates the object and sets its sprite depth. The UILabel on its first child is
		/// placed one level higher so the text draws over the sprite.
		/// </summary>
		void SetSpritePanel(GameObject _obj, int _depth)
		{
			_obj.SetActive (false);
			_obj.GetComponent<UISprite> ().depth = _depth;
			_obj.transform.GetChild (0).GetComponent<UILabel> ().depth = _depth + 1;
		}

		/// <summary>
		/// Clears IsUsed on every Type 0 item before marking this one, so at most one Type 0 item
		/// stays in use. Items of other types keep their flags.
		/// </summary>
		void SelectWeapon(string itemId)
		{
			ShopItem _data, item;
			_data = PlayerData.current.Shopdata.Find (i => i.ItemId == itemId);
			if (_data != null && _data.IsBuy) {
				foreach (ShopItem _item in PlayerData.current.Shopdata) {
					if (_item.Type == 0)
						_item.IsUsed = false;
				}
				_data.IsUsed = true;
				if (_data.Type == 0) 
				{
					// The weapon index is the text after the underscore: Weapon_2 gives 2. An
					// ItemId without an underscore or with a non-numeric suffix makes this throw.
					PlayerData.current.BuyDefaultWeapon = int.Parse (_data.ItemId.Split ('_') [1]);
				}
			}
			// The message, save and redraw run even when the item wasn't found or wasn't bought.
			ChangeMessage ("使用する武器を変更したよ");
			PlayerData.current.SaveData ();
			InitButton ();

		}
		/// <summary>
		/// Unequips the item with no bought check. For a Type 0 item, BuyDefaultWeapon is also set
		/// to -1.
		/// </summary>
		void DisableWeapon(string itemId)
		{
			ShopItem _data;
			_data = PlayerData.current.Shopdata.Find (i => i.ItemId == itemId);
			if (_data != null) {
				if (_data.Type == 0)
					PlayerData.current.BuyDefaultWeapon = -1;
				_data.IsUsed = false;
			}
			ChangeMessage ("使用しない武器を変更したよ");
			PlayerData.current.SaveData ();
			InitButton ();
		}

		void ChangeMessage(string message)
		{
			messageLabel.text = message;
		}

		void SetMyCoin ()
		{
			// Unity's object-to-bool check skips the update when the label wasn't found or has
			// been destroyed.
			if (numCoinLabel)
				numCoinLabel.text = PlayerData.current.NumGold.ToString ();
		}

		public void BuyCoin()
		{
			// Taps made before the store has initialized do nothing.
			if (android_m_StoreController == null) {
			} else {
				BuyProductID (android_CoinProductID);
			}
		}

		/// <summary>
		/// Refreshes the buttons and the coin count whenever the app is paused.
		/// </summary>
		void OnApplicationPause(bool paused) {
			if(paused) {
				InitButton ();
			}
		}
		
		public void OnInitializeFailed(InitializationFailureReason error){
			ChangeMessage ("内部通信エラー");
			Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
		}

		/// <summary>
		/// Returns Complete for any product ID, telling Unity IAP the purchase is finished so that
		/// it is not kept pending. Only the coin product adds 999 gold, sets IsNotAd and saves.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			Debug.Log ("ProcessPurchase: " + e.purchasedProduct.definition.id);
			Debug.Log ("Receipt: " + e.purchasedProduct.receipt);
			
			if (e.purchasedProduct.definition.id == android_CoinProductID) 
			{
				PlayerData.current.AddGold (999);
				SetMyCoin ();
				PlayerData.current.IsNotAd = true;
				PlayerData.current.SaveData ();
				ChangeMessage ("コインを購入したよ");
			}
			return PurchaseProcessingResult.Complete;
		}
		
		public void OnPurchaseFailed(Product i, PurchaseFailureReason p){
		}
		
		/// <summary>
		/// Storing both references is what makes IsBuyItemInitialized true and enables BuyCoin.
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			android_m_StoreController = controller;
			android_m_StoreExtensionProvider = extensions;
			
			Debug.Log ("OnInitialized: PASS");
			foreach (Product p in controller.products.all){
				Debug.Log ("Buy Product =" + p.definition.id );
				Debug.Log (" Buy Type =" + p.definition.type );
			}
		}

		public void InitializePurchasing() 
		{
			if (IsBuyItemInitialized ()) {
				return;
			}
			// Registers the single coin product as consumable. Unity IAP later calls OnInitialized
			// or OnInitializeFailed on this listener.
			var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
			var _item1 = builder.AddProduct (android_CoinProductID, ProductType.Consumable);
			
			UnityPurchasing.Initialize (this, builder);
		}
		
		bool IsBuyItemInitialized()
		{
			return android_m_StoreController != null && android_m_StoreExtensionProvider != null;
		}
		
		/// <summary>
		/// Starts a purchase only when the store is initialized and the product exists and is
		/// available to buy. Every failure, including exceptions, is only logged. The result
		/// arrives later through ProcessPurchase or OnPurchaseFailed.
		/// </summary>
		void BuyProductID(string productId)
		{
			try {
				if (IsBuyItemInitialized ()) {
					Product product = android_m_StoreController.products.WithID (productId);
					
					if (product != null && product.availableToPurchase) {
						Debug.Log (string.Format ("BuyProduct : {0}", product.definition.id));
						android_m_StoreController.InitiatePurchase (product);
					} else {
						Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
					}
				} else {
					Debug.Log ("BuyProductID FAIL. Not initialized.");
				}
			} catch (Exception e) {
				Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
			}
		}
	}
}
