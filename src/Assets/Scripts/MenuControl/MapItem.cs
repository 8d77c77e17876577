/*
 * Drives one map button in the level-select strip: SetData copies a saved map record into the
 * label, the star sprites and the lock flags, and OnClick passes the stored id back to the owning
 * MainMControl to start that map. Awake has to run first, because the NumStar and NameLabel
 * setters only update the child widgets that Awake finds.
 */
using UnityEngine;

namespace Assets.Scripts.MenuControl
{
	public class MapItem : MonoBehaviour
	{
		private int numStar;
		public MainMControl MainControl;
		public bool IsFinish;
		public bool IsLock;
		private UILabel label;
		private UISprite star01;
		private UISprite star02;
		private UISprite star03;
		private string _nameLabel;
		private int id;

		/// <summary>
		/// Gets or sets the number star.
		/// </summary>
		public int NumStar {
			get {
				return this.numStar;
			}
			// Sprites change only when all three star widgets exist. In that case the value is
			// capped at 3, the first n stars get bullet_small_0 and the rest keep bullet_small_1.
			// So NumStar = 5 stores 3 and sets all three, while 0 or a negative value leaves all
			// three as bullet_small_1.
			set {
				this.numStar = value;
				if (this.star01 != null) 
				if (this.star02 != null) 
				if (this.star03 != null)
				{
					if (this.numStar > 3)
					{
						this.numStar = 3;
					}
					this.star01.spriteName = "bullet_small_1";
					this.star02.spriteName = "bullet_small_1";
					this.star03.spriteName = "bullet_small_1";
					if (this.numStar >= 1)
					{
						this.star01.spriteName = "bullet_small_0";
					}
					if (this.numStar >= 2)
					{
						this.star02.spriteName = "bullet_small_0";
					}
					if (this.numStar >= 3)
					{
						this.star03.spriteName = "bullet_small_0";
					}
				}

			}
		}

		/// <summary>
		/// Gets or sets the name label.
		/// </summary>
		public string NameLabel {
			get {
				return this._nameLabel;
			}
			set {
				this._nameLabel = value;
				if (this.label != null)
				{
					this.label.text = value;
				}
			}
		}

		private void Awake ()
		{
			// Each lookup expects the named child under this object; if a child is missing,
			// GetComponent is called on null and throws here.
			this.label = base.transform.FindChild ("Label").GetComponent<UILabel> ();
			this.star01 = base.transform.FindChild ("sprite_star01").GetComponent<UISprite> ();
			this.star02 = base.transform.FindChild ("sprite_star02").GetComponent<UISprite> ();
			this.star03 = base.transform.FindChild ("sprite_star03").GetComponent<UISprite> ();
		}

		/// <param name="data">Data.</param>
		/// <param name="parControl">Par control.</param>
		public void SetData (MapSaveData data, MainMControl parControl)
		{
			if (this.label == null)
			{
				Debug.Log("Label nul");
			}
			this.NameLabel = data.ID.ToString();
			this.NumStar = data.MapStar;
			this.IsFinish = data.IsFinish;
			this.IsLock = data.IsLocked;
			// A locked map sets both its own sprite and its button's normal sprite to map_locked
			// and hides all three star objects.
			if (this.IsLock)
			{
				base.GetComponent<UISprite>().spriteName = "map_locked";
				base.GetComponent<UIButton>().normalSprite = "map_locked";
				NGUITools.SetActive(this.star01.gameObject, false);
				NGUITools.SetActive(this.star02.gameObject, false);
				NGUITools.SetActive(this.star03.gameObject, false);
			}
			this.MainControl = parControl;
			this.id = data.ID;
		}

		/// <param name="mapname">Mapname.</param>
		/// <param name="numstart">Numstart.</param>
		/// <param name="isLock">IsLock.</param>
		public void SetData (string mapname, int numstart, bool isLock)
		{
			this.NameLabel = mapname;
			this.NumStar = numstart;
			this.IsLock = isLock;
		}

		/// <summary>
		/// Raises the click event.
		/// </summary>
		public void OnClick ()
		{
			// Locked maps ignore clicks, and an item with no MainControl also does nothing.
			if (IsLock) {
				return;
			}
			if (this.MainControl != null) {
				this.MainControl.PlayMap (this.id);
			}
		}
	}
}
