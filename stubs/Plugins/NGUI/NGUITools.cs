// Stands in for the NGUI plug-in: its helpers for adding children, activating and widget depth.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

    // Raises the widgets under go, keeping their order, above every other widget in the scene.
    public static void BringForward(GameObject go)
    {
        List<MonoBehaviour> own = Widgets(go);
        if (own.Count == 0) return;
        int top = int.MinValue;
        foreach (GameObject root in Engine.LiveObjects().Where(o => o.transform.parent == null))
            foreach (MonoBehaviour w in Widgets(root))
                if (!own.Contains(w)) top = System.Math.Max(top, Depth(w));
        // Shifts just enough to clear the highest other depth (top 7 and own lowest 2 give a shift
        // of 6); NGUI's BringForward instead adds 1000 and then normalizes depths.
        int shift = top == int.MinValue ? 0 : top + 1 - own.Min(Depth);
        if (shift <= 0) return;
        foreach (MonoBehaviour w in own)
        {
            if (w is UILabel) ((UILabel)w).depth += shift;
            else ((UISprite)w).depth += shift;
        }
    }

    static List<MonoBehaviour> Widgets(GameObject go)
    {
        var list = new List<MonoBehaviour>(go.GetComponentsInChildren<UISprite>(true));
        list.AddRange(go.GetComponentsInChildren<UILabel>(true));
        return list;
    }

    static int Depth(MonoBehaviour w) { return w is UILabel ? ((UILabel)w).depth : ((UISprite)w).depth; }
}
