using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps copies of prefabs for reuse. A copy comes out inactive, with its Awake already run.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool current;

    private readonly Dictionary<GameObject, List<GameObject>> mPooled = new Dictionary<GameObject, List<GameObject>>();
    private readonly Dictionary<GameObject, GameObject> mPrefabOf = new Dictionary<GameObject, GameObject>();

    void Awake()
    {
        current = this;
    }

    public GameObject GetObject(GameObject prefab)
    {
        if (prefab == null)
            return null;
        List<GameObject> list;
        if (mPooled.TryGetValue(prefab, out list))
        {
            list.RemoveAll(o => o == null);
            if (list.Count > 0)
            {
                GameObject reused = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                return reused;
            }
        }
        GameObject copy = Instantiate(prefab);
        copy.SetActive(false);
        mPrefabOf[copy] = prefab;
        return copy;
    }

    /// <summary>
    /// Deactivates the object; a copy made here is kept for the next GetObject of its prefab, and
    /// any other object is destroyed, as it can never come back from GetObject.
    /// </summary>
    public void PoolObject(GameObject go)
    {
        go.SetActive(false);
        GameObject prefab;
        if (!mPrefabOf.TryGetValue(go, out prefab))
        {
            Destroy(go);
            return;
        }
        if (!mPooled.ContainsKey(prefab))
            mPooled[prefab] = new List<GameObject>();
        if (!mPooled[prefab].Contains(go))
            mPooled[prefab].Add(go);
    }
}
