/*
 * Connects the in-game touch controls to the player and the game manager. Start finds the two
 * sticks and the named GUI buttons, hooks each click to a Player or GameManager method, and
 * applies the saved stick mode. Update then passes stick input to the player every frame. The Show
 * and Hide methods switch the visible controls for play, pause and level end, and rely on Start's
 * references.
 */
#define FREE_PUBLISH
using Assets.Scripts.FileStorage;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FControlManager : MonoBehaviour
{
	/// <summary>
	/// Stick indices passed to TouchController.GetStick.
	/// </summary>
	public const int STICK_SHOOT = 0;
	public const int STICK_MOVE = 1;

	public Player player;
	public TouchController ctrl;
	
	public Transform GUI;

	TouchStick joyStickShoot;
	TouchStick joyStickMove;

	GameObject reloadButton;
	GameObject itemButton;
	GameObject secondWeaponButton;
	GameObject paushButton;
	GameObject slowTimeButton;
	GameObject resumeButton;
	GameObject exitButton;
	GameObject nextButton;

	

	/// <summary>
	/// Each FindChild name must exist under GUI, or the .gameObject access throws and the buttons
	/// after it stay unset.
	/// </summary>
	void Start () {
		joyStickShoot = ctrl.GetStick(STICK_SHOOT);
		joyStickMove = ctrl.GetStick(STICK_MOVE);

		reloadButton = GUI.FindChild("btn_reload").gameObject;
		itemButton = GUI.FindChild("btn_item").gameObject;
		secondWeaponButton = GUI.FindChild("btn_second_weapon").gameObject;
		paushButton = GUI.FindChild("btn_pause").gameObject;
		slowTimeButton = GUI.FindChild("btn_slow_time").gameObject;
		resumeButton = GUI.FindChild("btn_resume_game").gameObject;
		exitButton = GUI.FindChild("btn_exit").gameObject;
		nextButton = GUI.FindChild("btn_next").gameObject;
		EventDelegate.Add(reloadButton.GetComponent<UIButton>().onClick, player.ReloadGun);
		EventDelegate.Add(itemButton.GetComponent<UIButton>().onClick, player.GetItem);
		EventDelegate.Add(secondWeaponButton.GetComponent<UIButton>().onClick, player.SwitchToSecondWeapon);
		EventDelegate.Add(paushButton.GetComponent<UIButton>().onClick, GameManager.Instance.PauseGame);
		EventDelegate.Add(slowTimeButton.GetComponent<UIButton>().onClick, GameManager.Instance.UseSlowTime);
		EventDelegate.Add(resumeButton.GetComponent<UIButton>().onClick, GameManager.Instance.ResumeGame);
		EventDelegate.Add(exitButton.GetComponent<UIButton>().onClick, GameManager.Instance.ExitGame);
		EventDelegate.Add(nextButton.GetComponent<UIButton>().onClick, GameManager.Instance.NextGame);
		EventDelegate.Add(GUI.FindChild("btn_facebook").GetComponent<UIButton>().onClick,fb	);
		EventDelegate.Add(GUI.FindChild("btn_upgrade").GetComponent<UIButton>().onClick, shop);

		// Sticks change only when the saved mode differs from the move stick's current mode; the
		// shoot stick's mode is not compared.
		if (Assets.Scripts.MenuControl.PlayerData.current != null)
		{
			if (joyStickMove.dynamicMode != Assets.Scripts.MenuControl.PlayerData.current.IsControlDynamicMode)
			{
				joyStickShoot.dynamicMode = Assets.Scripts.MenuControl.PlayerData.current.IsControlDynamicMode;
				joyStickMove.dynamicMode = Assets.Scripts.MenuControl.PlayerData.current.IsControlDynamicMode;

				// Dynamic mode turns on clamping for both sticks, while fixed mode assigns layout
				// boxes 12 and 13 instead.
				if (Assets.Scripts.MenuControl.PlayerData.current.IsControlDynamicMode)
				{
					joyStickShoot.dynamicClamp = true;
					joyStickMove.dynamicClamp = true;
				}
				else
				{
					joyStickMove.layoutBoxId = 12;
					joyStickShoot.layoutBoxId = 13;
				}

				// Marks the controller's layout as changed once the stick settings have been
				// altered.
				ctrl.SetLayoutDirtyFlag();
			}
		}
	}
	/// <summary>
	/// Upgrade button handler that stores a panel name from A.f.cy on the current PlayerData, then
	/// exits the game.
	/// </summary>
	private void shop()
	{
		Assets.Scripts.MenuControl.PlayerData.current.NextPanel = A.f.cy(10009);
		GameManager.Instance.ExitGame();
	}
	private void fb()
	{
		StartCoroutine(TakeSSAndShare());
	}

	/// <summary>
	/// Facebook button coroutine that copies the whole screen into a new RGB24 texture and passes
	/// it, with a message ending in the kill total, to the native share call.
	/// </summary>
	IEnumerator TakeSSAndShare()
	{
			// Pixels are read only after the frame finishes rendering, so the capture holds the
			// complete frame.
			yield return new WaitForEndOfFrame();

		int width  = Screen.width;
		int height = Screen.height;
		Texture2D ss = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture.
		ss.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		ss.Apply();
		NativeExtensions.Core.Singleton<NativePlugin>.Instance.FacebookShare(A.f.cy(21229) + GameManager.totalKilledEnemy, ss);
		// Destroyed right after the share call returns, so no screen-sized texture is left behind.
		Destroy( ss );
	}

	/// <summary>
	/// Does nothing until both ctrl and player are set.
	/// </summary>
	void Update()
	{
		if (ctrl != null)
		{
			if (player != null)
			{
				// An exception from the shoot stick is logged with its stack trace and does not
				// stop the move stick from being handled.
				try
				{
					if (joyStickShoot.Pressed())
					{
						var moveDirection = joyStickShoot.GetVec();
						float angle = joyStickShoot.GetAngle();
						player.ChangeAngleForWheel(angle, moveDirection.x, moveDirection.y);
					}
				}
				catch (System.Exception v)
				{
					Debug.Log(v.StackTrace);
				}

					// Cleared every frame before the move stick is read.
					player.IsJoyStickMoveDown = false;
				
					if (joyStickMove.Pressed())
					{
						var direction = joyStickMove.GetVec();
						player.Move(direction);
					}
				
			}
		}
	}

	public void ShowExitRetryButton()
	{
		joyStickMove.Hide();
		joyStickShoot.Hide();
		reloadButton.SetActive(false);
		itemButton.SetActive(false);
		secondWeaponButton.SetActive(false);
		paushButton.SetActive(false);
		slowTimeButton.SetActive(false);
		nextButton.SetActive(false);
		exitButton.SetActive(true);
		resumeButton.SetActive(true);
	}

	public void ShowGameButton()
	{
		joyStickMove.Show();
		joyStickShoot.Show();
		reloadButton.SetActive(true);
		itemButton.SetActive(true);
		secondWeaponButton.SetActive(true);
		paushButton.SetActive(true);
		slowTimeButton.SetActive(true);
		exitButton.SetActive(false);
		resumeButton.SetActive(false);
		nextButton.SetActive(false);
	}
	public void HideAllButton()
	{
		// Runs Start first if it has not run yet, so the stick and button references exist.
		if(joyStickShoot == null)Start();
		joyStickMove.Hide();
		joyStickShoot.Hide();
		reloadButton.SetActive(false);
		itemButton.SetActive(false);
		secondWeaponButton.SetActive(false);
		paushButton.SetActive(false);
		slowTimeButton.SetActive(false);
		resumeButton.SetActive(false);
		exitButton.SetActive(false);
		nextButton.SetActive(false);
	}

	/// <summary>
	/// Game controls are hidden at once, and resume and exit appear after one second; until then
	/// they keep their current state.
	/// </summary>
	public void ShowResumeGameButton()
	{
		joyStickMove.Hide();
		joyStickShoot.Hide();
		reloadButton.SetActive(false);
		itemButton.SetActive(false);
		secondWeaponButton.SetActive(false);
		paushButton.SetActive(false);
		slowTimeButton.SetActive(false);
		nextButton.SetActive(false);	
		StartCoroutine(ShowResumeGameButton_C());
	}

	IEnumerator ShowResumeGameButton_C()
	{
		yield return new WaitForSeconds(1);
		resumeButton.SetActive(true);
		exitButton.SetActive(true);
	}

	/// <summary>
	/// Follows ShowResumeGameButton, except that next and exit appear after two seconds.
	/// </summary>
	public void ShowNextGameButton()
	{
		joyStickMove.Hide();
		joyStickShoot.Hide();
		reloadButton.SetActive(false);
		itemButton.SetActive(false);
		secondWeaponButton.SetActive(false);
		paushButton.SetActive(false);
		slowTimeButton.SetActive(false);
		resumeButton.SetActive(false);
		StartCoroutine(ShowNextGameButton_C());
	}

	IEnumerator ShowNextGameButton_C()
	{
		yield return new WaitForSeconds(2);
		nextButton.SetActive(true);
		exitButton.SetActive(true);
	}
}
