using Assets.Scripts.FileStorage;
using Assets.Scripts.MenuControl;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene's script: loads the saved player once (a new one when there is none) and opens the menu.
/// </summary>
public class SceneLoadScript : MonoBehaviour
{
    public static string mCurrentScene;

    public string MenuScene = "Menu";

    void Start()
    {
        if (PlayerData.current == null)
        {
            PlayerData.current = PlayerData.Parse(MFileUtils.ReadData(PlayerData.FileName)) ?? new PlayerData();
        }
        mCurrentScene = MenuScene;
        SceneManager.LoadScene(MenuScene);
    }
}
