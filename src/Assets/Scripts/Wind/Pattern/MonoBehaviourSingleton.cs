using UnityEngine;

namespace Assets.Scripts.Wind.Pattern {
    /// <summary>
    /// The same singleton as DontDestroyOnLoadSingleton under another name: both share one instance of T.
    /// </summary>
    public class MonoBehaviourSingleton<T> : DontDestroyOnLoadSingleton<T> where T : MonoBehaviour {
    }
}
