// Stands in for the NGUI plug-in: buttons, sliders, toggles and popup lists.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;

    // Sent by the UI camera to the object that was clicked.
    void OnClick() { EventDelegate.Execute(onClick); }
}

public class UISlider : MonoBehaviour
{
    float current = 1f;

    // Kept within 0..1, as NGUI does.
    public float value { get { return current; } set { current = Mathf.Clamp(value, 0f, 1f); } }
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string selected;

    public string value
    {
        get { return selected; }
        set
        {
            if (selected == value) return;
            selected = value;
            EventDelegate.Execute(onChange);
        }
    }
}
