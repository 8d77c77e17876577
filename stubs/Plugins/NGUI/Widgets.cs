// Stands in for the NGUI plug-in: panels, the UI camera, labels and sprites.
using UnityEngine;

public class UIPanel : MonoBehaviour { }

public class UICamera : MonoBehaviour { }

public class UILabel : MonoBehaviour
{
    public string text;
    public int depth;
}

public class UISprite : MonoBehaviour
{
    public string spriteName;
    public int depth;
    public Color color = Color.white;
}
