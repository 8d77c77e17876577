using UnityEngine;

public class BaseSprite : MonoBehaviour
{
	public float opacity = 1.0f;

	/// <summary>
	/// Opacity is applied once here, so later changes to the field have no effect. The white tint
	/// also replaces any colour set on the renderer.
	/// </summary>
	void Start()
	{
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, opacity);
	}

	// Update is called once per frame
	void Update()
	{

	}
}
