/*
 * Keeps a single T that survives scene loads. Awake and Instance each look for an existing T and
 * mark it DontDestroyOnLoad. Instance also creates one on a new GameObject if none exists. Awake
 * destroys the GameObject of any later duplicate.
 */
using UnityEngine;

namespace Assets.Scripts.Wind.Pattern {
    public class DontDestroyOnLoadSingleton<T> : MonoBehaviour where T : MonoBehaviour {
        private static T _instance;

        private void Awake()
        {
            if (_instance == null) {
                // The found object may differ from this component.
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance != null) 
                    DontDestroyOnLoad(_instance.gameObject);
            } else if (this != _instance)
                Destroy(gameObject);
        }

        public static T Instance { get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(T)) as T;
                if (_instance == null) {
                    // The new GameObject is named after T so it is easy to find in the hierarchy.
                    _instance = new GameObject().AddComponent<T>();
                    _instance.gameObject.name = _instance.GetType().Name;
                    DontDestroyOnLoad(_instance.gameObject);
                } else {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
        }
    }
}
