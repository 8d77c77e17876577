/*
 * Drives a weapon shop panel that keeps the Shopdata flags in PlayerData.current in step with the
 * Buy, UseButton and NoUseButton objects under each ItemWeapon_N child. Awake wires those three
 * buttons for the four weapons and finds the billing objects three parents up, and InitShop then
 * draws the buttons. SelectWeapon and DisableWeapon edit the shared flags, save, and redraw
 * through InitButton. OnItemBought flags a purchase and switches that item's buttons directly.
 */
using UnityEngine;
using System;
using EnemyBehaviors;

namespace Assets.Scripts.MenuControl
{
	class ShopMenuWp8 : MonoBehaviour
	{
#region public 変数
		public const string CONSUMABLE_PRODUCT_ID = "ConsumableExample";
		public const string NON_CONSUMABLE_PRODUCT_ID = "NonConsumableExample";
		#endregion

		#region private 変数
		private GameObject inBilling;
		private string[] _roulletArray = new string[] { "Weapon_0", "Weapon_1", "Weapon_2", "Weapon_3" };
		private string[] _roulletItemArray = new string[] { "ロケットランチャー", "地雷", "タロットカード", "爆弾" };
		#endregion

		void Awake()
		{
			// The billing overlay and the failure panel are looked up three levels above this
			// object, so the hierarchy must keep that depth. The failure panel starts hidden.
			inBilling = transform.parent.parent.parent.FindChild ("Token").gameObject;
			transform.parent.parent.parent.FindChild ("BillingFailed").gameObject.SetActive (false);
			foreach( string _id in _roulletArray)
			{
				EventDelegate.Add (transform.FindChild("Item" + _id + "/Buy").GetComponent<UIButton>().onClick, delegate {BuyItem(_id);});
				EventDelegate.Add (transform.FindChild("Item" + _id + "/UseButton").GetComponent<UIButton>().onClick, delegate {SelectWeapon(_id);});
				EventDelegate _eventDelegate = EventDelegate.Add (transform.FindChild("Item" + _id + "/NoUseButton").GetComponent<UIButton>().onClick, delegate {DisableWeapon(_id);});
			}
		}

		public void InitShop()
		{
			// A null inBilling means Awake hasn't run yet, since Unity calls it only once the
			// object is active. Running it here wires the buttons before they are drawn.
			if (inBilling == null) {
				Awake ();
			}
			InitButton ();
		}
#region - COIN
		/// <summary>
		/// Hides the billing overlay, flags the item bought and shows only its UseButton. IsNotAd
		/// and the save happen even when no ShopItem matches.
		/// </summary>
		void OnItemBought(string itemId)
		{
			ShopItem _data;
			inBilling.gameObject.SetActive (false);

			_data = PlayerData.current.Shopdata.Find (i => i.ItemId == itemId);
			if (_data != null) 
			{
				Debug.Log (_data.ItemId.ToString ());
				_data.IsBuy = true;
				transform.FindChild("Item" + _data.ItemId + "/Buy").gameObject.SetActive(false);
				transform.FindChild("Item" + _data.ItemId + "/UseButton").gameObject.SetActive(true);
				transform.FindChild("Item" + _data.ItemId + "/NoUseButton").gameObject.SetActive(false);
			}
			PlayerData.current.IsNotAd = true;

			PlayerData.current.SaveData ();
		}

		void BuyItem(string itemId)
		{
			String _result = string.Empty;

			switch (itemId)
			{
				case "Weapon_0": _result = "ロケットランチャー"; break;
				case "Weapon_1": _result = "地雷"; break;
				case "Weapon_2": _result = "タロットカード"; break;
				case "Weapon_3": _result = "爆弾"; break;
			}
		}

		#endregion

		#region - インゲーム処理
		/// <summary>
		/// Every ShopItem needs a matching Item&lt;ItemId&gt; child, or FindChild returns null and
		/// this throws. Exactly one of its three buttons ends up active.
		/// </summary>
		public void InitButton()
		{
			foreach (ShopItem _itemData in PlayerData.current.Shopdata) {
				if (!_itemData.IsBuy) {
					transform.FindChild ("Item" + _itemData.ItemId + "/Buy").gameObject.SetActive (true);
					transform.FindChild ("Item" + _itemData.ItemId + "/UseButton").gameObject.SetActive (false);
					transform.FindChild ("Item" + _itemData.ItemId + "/NoUseButton").gameObject.SetActive (false);
				} else if (_itemData.IsUsed) {
					transform.FindChild ("Item" + _itemData.ItemId + "/Buy").gameObject.SetActive (false);
					transform.FindChild ("Item" + _itemData.ItemId + "/UseButton").gameObject.SetActive (false);
					transform.FindChild ("Item" + _itemData.ItemId + "/NoUseButton").gameObject.SetActive (true);
				} else {
					transform.FindChild ("Item" + _itemData.ItemId + "/Buy").gameObject.SetActive (false);
					transform.FindChild ("Item" + _itemData.ItemId + "/UseButton").gameObject.SetActive (true);
					transform.FindChild ("Item" + _itemData.ItemId + "/NoUseButton").gameObject.SetActive (false);
				}
			}
		}

		/// <summary>
		/// Clears IsUsed on every Type 0 item before marking this one. BuyDefaultWeapon takes the
		/// number after the underscore, so Weapon_3 gives 3.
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
					PlayerData.current.BuyDefaultWeapon = int.Parse (_data.ItemId.Split ('_') [1]);
				}
			}
			 
			// The save and redraw run even when the item is missing or not bought.
			PlayerData.current.SaveData ();
			InitButton ();

		}
		/// <summary>
		/// Unequips the item with no bought check. A Type 0 item also sets BuyDefaultWeapon to -1.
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
			PlayerData.current.SaveData ();
			InitButton ();
		}

		#endregion
	}
}
