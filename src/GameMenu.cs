using UnityEngine;

/// <summary>
/// The in-game menu; one instance at a time.
/// </summary>
public class GameMenu : MonoBehaviour
{
    private static GameMenu mInstance;

    void Awake()
    {
        mInstance = this;
    }

    public static void DestoryInstance()
    {
        if (mInstance != null)
        {
            Destroy(mInstance.gameObject);
        }
        mInstance = null;
    }
}
