using Assets.Scripts.Wind.Pattern;
using EnemyBehaviors;
using UnityEngine;

public class ResolutionManager : MonoBehaviourSingleton<ResolutionManager>
{
    /// <summary>
    /// The screen's aspect as "W:H", e.g. "16:9".
    /// </summary>
    public string AspectRatio
    {
        get { return ScreenInfo.GetAspectResolution(Screen.width, Screen.height); }
    }
}
