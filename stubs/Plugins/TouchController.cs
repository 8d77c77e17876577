// Stands in for the touch-stick controller plug-in: a controller and its on-screen sticks.
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public TouchStick GetStick(int id) { return GetComponentsInChildren<TouchStick>(true)[id]; }

    public void SetLayoutDirtyFlag() { }
}

public class TouchStick : MonoBehaviour
{
    public bool dynamicMode;
    public bool dynamicClamp;
    public int layoutBoxId;

    bool pressed, hidden;
    Vector2 vec;

    public bool Pressed() { return pressed; }

    public Vector2 GetVec() { return vec; }

    // Degrees clockwise from up, 0 to 360.
    public float GetAngle()
    {
        float angle = Mathf.Atan2(vec.x, vec.y) * Mathf.Rad2Deg;
        return angle < 0f ? angle + 360f : angle;
    }

    public void Hide()
    {
        hidden = true;
        Release();
    }

    public void Show() { hidden = false; }

    // A finger holds the stick at this direction.
    public void Hold(Vector2 direction)
    {
        if (hidden) return;
        pressed = true;
        vec = direction.magnitude > 1f ? direction / direction.magnitude : direction;
    }

    public void Release()
    {
        pressed = false;
        vec = Vector2.zero;
    }
}
