/*
 * Runs the main menu scene: Start wires the menu buttons to handlers, the first Update builds the
 * map strip and the endless button, and MoveToPanel slides panels in and out while pFocus tracks
 * the one on screen. Handlers read and write the shared PlayerData.current record. Choosing a map
 * stores SelectedMapId and loads the main scene, while settings and skin choices are copied
 * between the UI widgets and that record. Escape returns to the main panel or, from there, hands
 * over to RateControl.
 */
using System;
using Assets.Scripts.MenuControl;
using Assets.Scripts.Wind.Mono;
using UnityEngine;
using UnityEngine.SceneManagement;


public class MainMControl : MonoBehaviour
{	private const int InEndLessLVMin = 0;
	private const int InEndLessLVMax = 100;
	private const string MainScene = "main";
	
	public GameObject mapprefab;

	/// <summary>
	/// fake prefabs: all panelleft are start in 0
	/// </summary>
	public GameObject mapfakeprefab;//scale by 1
	/// <summary>
	/// Parent of the map strip; UpdatePanelMap clears and refills it, and UpdatePanelDeathp
	/// reorders its children.
	/// </summary>
	public Transform WrapMap;
	public UIPanel MainPanel;
	public UIPanel SettingPanel;
	public UIPanel EditCharcPanel;
	public UIPanel PlayPanel;
	public UIPanel InfoPanel;
	public UIPanel LeaderPanel;
	public UIPanel ShopPanel;
	public RateMyApp RateControl;
	public UICamera MyCamera;
	/// <summary>
	/// Panel currently on screen. MoveToPanel animates it out and replaces it, and both Escape
	/// handling and the shop refresh in gotoFacebook and gotoTwitter test it.
	/// </summary>
	private UIPanel pFocus;
	private EditCharacterMenu editCharac;
	/// <summary>
	/// Set once the first Update has built the map strip, so that work runs only once.
	/// </summary>
	private bool isInitComp;
	/// <summary>
	/// Set by OnLevelWasLoaded; Start acts on PlayerData.current.NextPanel only when this flag is
	/// already true.
	/// </summary>
	private bool isNewLoad;

	private void Start ()
	{
		GameResource.LoadSkin();
		this.editCharac = base.GetComponent<EditCharacterMenu>();
		EventDelegate.Add (MainPanel.transform.FindChild ("btnSetting").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoSetting));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnPlay").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoPlayPanel));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnInfomation").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (clickgotoInfo));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnCharacter").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoEditCharac));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnNewGame").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoNewGame));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnQuit").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GoExitGame));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnRateus").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (clickgotoLanternApp));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnLeaderBoard").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (clickgotoLeader));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnShop").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (cligkcgotoShop));
		EventDelegate.Add (MainPanel.transform.FindChild ("btnOtherApp").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GoShop));
		EventDelegate.Add (InfoPanel.transform.FindChild ("btnBack").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoMain));
		EventDelegate.Add (InfoPanel.transform.FindChild ("btnFacebook").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (gotoFacebook));
		EventDelegate.Add (InfoPanel.transform.FindChild ("btnTweet").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (gotoTwitter));
		EventDelegate.Add (SettingPanel.transform.FindChild ("btnOk").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoSetFromSetting));
		EventDelegate.Add (SettingPanel.transform.FindChild ("btnBack").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoMain));
		EventDelegate.Add (EditCharcPanel.transform.FindChild ("btnOk").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (DoSetSkin));
		EventDelegate.Add (EditCharcPanel.transform.FindChild ("btnBack").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoMain));
		EventDelegate.Add (PlayPanel.transform.FindChild ("btnBack").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoMain));
		EventDelegate.Add (PlayPanel.transform.FindChild ("btnPlayTutorial").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (clickgotoPlayLastMap));
		// Marks LeaderPanel as focused before returning, so the leaderboard is the panel that
		// MoveToPanel slides away.
		EventDelegate.Add (LeaderPanel.transform.FindChild ("btnBack").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (delegate {
			pFocus = LeaderPanel;
			GotoMain ();	
		} ));
		EventDelegate.Add (ShopPanel.transform.FindChild ("btnFacebook").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (gotoFacebook));
		EventDelegate.Add (ShopPanel.transform.FindChild ("btnTweet").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (gotoTwitter));
		EventDelegate.Add (ShopPanel.transform.FindChild ("btnBack").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (GotoMain));
		// Before any MoveToPanel call, MainPanel counts as the panel on screen.
		this.pFocus = this.MainPanel;
		
		if (this.isNewLoad)
		{
			this.isNewLoad = false;
			this.pFocus = this.MainPanel;
			// After a scene load, a NextPanel of btnLeaderBoard opens the leaderboard straight
			// away.
			if (PlayerData.current.NextPanel == "btnLeaderBoard") {
				clickgotoLeader ();

			}
		}

	}

	private void clickgotoLanternApp ()
	{
		string url = "https://play.google.com/store/apps/details?id=com.game.char_adv_3";
		if (string.IsNullOrEmpty (url))
			return;
		Application.OpenURL (url);
		
	}

	/// <summary>
	/// Acts only for players past their first run: it adds the endless click handler and shows the
	/// button. Each call adds another handler, which is why it runs once, from the first Update.
	/// </summary>
	public void InitEndlessMode()
	{
		if (!PlayerData.current.IsFirst) {

			EventDelegate.Add (this.MainPanel.transform.FindChild ("btnEndless").GetComponent<UIButton> ().onClick, new EventDelegate.Callback (this.clickgotoEndless));

			this.MainPanel.transform.FindChild ("btnEndless").gameObject.SetActive (true);
		}
	}

	
	private void cligkcgotoShop ()
	{
		this.ShopPanel.GetComponent<ShopMenu> ().InitShop ();
		this.MoveToPanel (ShopPanel);
	}
	
	private void clickgotoLeader ()
	{
		this.LeaderPanel.GetComponent<GameLeaderBoard> ().Connect ();
		this.MoveToPanel (LeaderPanel);
	}


	private void clickgotoInfo ()
	{
		this.MoveToPanel (InfoPanel);

	}


	//check last map
	private void clickgotoPlayLastMap ()
	{
		// When Lastmapid is 1, the highest finished map id above 1 is played instead. With
		// finished ids 2 and 5 it plays 5, and with none finished it plays 1. Any other Lastmapid
		// is played as is.
		if (PlayerData.current.Lastmapid == 1) {
			int idLastMap = PlayerData.current.Lastmapid;
			foreach (MapSaveData item in PlayerData.current.Mapdata) {
				if (item.IsFinish) {

					if (idLastMap < item.ID) {
						idLastMap = item.ID;
					}
				}
			}
			PlayMap (idLastMap);
		} else {

			PlayMap (PlayerData.current.Lastmapid);
		}
	}

	public void OnLevelWasLoaded (int level)
	{
		this.isNewLoad = true;

	}

	private void GoExitGame ()
	{
		Application.Quit ();
	}

	private void clickgotoEndless ()
	{
		// Endless mode is chosen through map id 100 before the main scene loads.
		PlayerData.current.SelectedMapId = 100;
		SceneManager.LoadScene (MainScene);
	}

	private void GotoNewGame ()
	{
		PlayerData.current.SelectedMapId = 0;
		SceneManager.LoadScene (MainScene);
	}

	public void gotoFacebook ()
	{
		// facebook
		PlayerPrefs.SetInt ("followus", 1);
		// The followus flag is stored before the page opens. If the shop is the focused panel, it
		// is then re-initialised, so InitShop runs after the flag is set.
		Application.OpenURL ("https://www.facebook.com/sytevel");
		if (pFocus == ShopPanel) {
			ShopPanel.GetComponent<ShopMenu> ().InitShop ();
		}
	}

	public void gotoTwitter ()
	{
		PlayerPrefs.SetInt ("followus", 1);
		// Same flow as gotoFacebook, with a different page.
		Application.OpenURL ("https://twitter.com/sytevel");
		if (pFocus == ShopPanel) {
			ShopPanel.GetComponent<ShopMenu> ().InitShop ();

		}
	}

	private void GotoEditCharac ()
	{
		// Loads the saved skin into the editor before the panel slides in; DoSetSkin later reads
		// it back.
		this.editCharac.SetSkin (PlayerData.current.Skin);
		this.MoveToPanel (EditCharcPanel);
	}

	private void GoShop ()
	{
		this.RateControl.GotoRate ();
	}

	private void DoSetSkin ()
	{
		// Copies the editor's skin into PlayerData and saves at once, unlike the settings handler,
		// which saves nothing.
		PlayerData.current.Skin = this.editCharac.GetSkin ();
		PlayerData.current.SaveData ();
		Debug.Log(PlayerData.current.Skin);
		this.MoveToPanel (MainPanel);
	}

	private void GotoMain ()
	{
		this.MoveToPanel (this.MainPanel);
	}

	private void GotoSetting ()
	{
		this.SettingPanel.transform.FindChild ("sliderVol").GetComponent<UISlider> ().value = PlayerData.current.AudioValue;
		this.SettingPanel.transform.FindChild ("sliderMusic").GetComponent<UISlider> ().value = PlayerData.current.MusicValue;
		this.SettingPanel.transform.FindChild ("UIToggleDynamicMode").GetComponent<UIToggle> ().value = PlayerData.current.IsControlDynamicMode;
		this.MoveToPanel (SettingPanel);
	}

	private void GotoSetFromSetting ()
	{
		// Reads the three controls back into PlayerData. Only AudioValue takes effect right away,
		// through AudioListener.volume.
		PlayerData.current.AudioValue = this.SettingPanel.transform.FindChild ("sliderVol").GetComponent<UISlider> ().value;
		PlayerData.current.MusicValue = this.SettingPanel.transform.FindChild ("sliderMusic").GetComponent<UISlider> ().value;
		PlayerData.current.IsControlDynamicMode = this.SettingPanel.transform.FindChild ("UIToggleDynamicMode").GetComponent<UIToggle> ().value;
		AudioListener.volume = PlayerData.current.AudioValue;
		this.MoveToPanel (MainPanel);
	}

	private void GotoPlayPanel ()
	{
		MoveToPanel (PlayPanel);
		this.UpdatePanelDeathp ();
	}

	private void Update ()
	{
		// The map strip and the endless button are built on the first frame rather than in Start.
		if (!this.isInitComp)
		{
			InitEndlessMode ();
			UpdatePanelMap ();
			this.isInitComp = true;
		}

		// On the main panel, Escape goes to RateControl for exit handling; on any other panel it
		// slides back to the main panel.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (this.pFocus == this.MainPanel) {
				this.RateControl.ProcessExitApp ();
			} else {
				this.GotoMain ();
			}
		}
	}

	/// <summary>
	/// Updates the map by getcomponent
	/// </summary>
	private void UpdatePanelMap ()
	{
		if (this.mapprefab == null) {
			Debug.Log ("Map prefab is null");
			return;
		}
		// slot counts the placed items, and each item sits 200 units to the right of the previous
		// one. Three shown maps land at x 0, 200 and 400, and the fake item at 600.
		float slot = 0f;
		int i = 0;
		// Destroy is deferred to the end of the frame, so childCount stays fixed during this loop.
		// The old items exist alongside the new ones until then.
		while (i < this.WrapMap.childCount) {
			Transform child = this.WrapMap.GetChild (i);
			if (child != null) {
				UnityEngine.Object.Destroy (child.gameObject);
			}
			i++;
		}
		if (PlayerData.current.Mapdata != null) {
			foreach (MapSaveData item in  PlayerData.current.Mapdata) {
				// Only records with IsShow get an item; hidden records take no slot.
				if (item.IsShow) {
					GameObject mapObject = NGUITools.AddChild (this.WrapMap.gameObject, this.mapprefab);
					if (mapObject != null) {
						MapItem mapItem = mapObject.GetComponent<MapItem> ();
						mapItem.SetData (item, this);
						mapObject.transform.localPosition = new Vector3 (0f + slot++ * 200f, 0f, 0f);
						mapObject.transform.localScale = Vector3.one;
						mapObject.transform.localRotation = Quaternion.identity;
					}
				}
			}
			// The trailing fake item is added only when Mapdata is not null.
			GameObject fakeObject = NGUITools.AddChild (this.WrapMap.gameObject, this.mapfakeprefab);
			if (fakeObject != null) {
				fakeObject.transform.localPosition = new Vector3 (0f + slot++ * 200f, 0f, 0f);
				fakeObject.transform.localScale = Vector3.one;
				fakeObject.transform.localRotation = Quaternion.identity;
			}
		}
	}


	private void UpdatePanelDeathp ()
	{
		// Walks the children from last to first and calls NGUITools.BringForward on each one to
		// raise its depth.
		for (int i = this.WrapMap.childCount - 1; i >= 0; i--) {
			Transform child = this.WrapMap.GetChild (i);
			if (child != null) {
				NGUITools.BringForward (child.gameObject);
			}
		}
	}

	/// <summary>
	/// Moves to panel.
	/// </summary>
	/// <param name="pNext">P next.</param>
	private void MoveToPanel (UIPanel pNext)
	{
		// The outgoing panel slides to local x 900 and turns to 180 degrees over one second. The
		// incoming panel starts 0.2 seconds later, moves to the local origin and turns back to
		// zero. pNext must not be null.
		if (this.pFocus != null) {
			iTween.MoveTo (this.pFocus.gameObject, iTween.Hash ("time", 1f, "position", new Vector3 (900f, 0f, 0f), "islocal", true));
			iTween.RotateTo (this.pFocus.gameObject, new Vector3 (0f, 0f, 180f), 1f);
		}
		iTween.MoveTo (pNext.gameObject, iTween.Hash ("delay", 0.2f, "time", 1f, "position", new Vector3 (0f, 0f, 0f), "islocal", true));
		iTween.RotateTo (pNext.gameObject, new Vector3 (0f, 0f, 0f), 1f);
		this.pFocus = pNext;
	}

	private void OnApplicationQuit ()
	{
		// Counts this run and saves PlayerData when the app quits.
		if (PlayerData.current != null) {
			PlayerData.current.NumPlay++;
			PlayerData.current.SaveData ();
		}
	}

	public void PlayMap (int id)
	{
		PlayerData.current.IsNotAd = false;
		// On a first run the requested id is ignored: map 0 loads, IsFirst is cleared and the data
		// is saved. SaveData still runs, because LoadScene finishes on a later frame.
		if (PlayerData.current.IsFirst) {
			PlayerData.current.SelectedMapId = 0;
			PlayerData.current.IsFirst = false;
			SceneManager.LoadScene (MainScene);
			PlayerData.current.SaveData ();

		} else {

			// Otherwise the id becomes both SelectedMapId and Lastmapid, and neither is saved
			// here.
			PlayerData.current.SelectedMapId = id;
			PlayerData.current.Lastmapid = PlayerData.current.SelectedMapId;

			SceneManager.LoadScene (MainScene);

		}
	}

	public void onOkPlayTutorial ()
	{
		// The tutorial path always selects map 0.
		PlayerData.current.SelectedMapId = 0;
		SceneManager.LoadScene (MainScene);
	}

	public void onExitPlayTutorial ()
	{
		// Loads the main scene with whatever SelectedMapId is already set.
		SceneManager.LoadScene (MainScene);
	}

}
