/*
 * Abstract base for circular on-screen buttons. Each subclass supplies DoTouch. Start caches the
 * CircleCollider2D and logs an error if it is missing. On iPhone, Android and WP8, Update sends a
 * moving first touch to HandleTouch, which calls DoTouch only when the touch's world point hits
 * this collider. In the Windows editor, a held left mouse button calls DoTouch directly, with no
 * hit test.
 */
using UnityEngine;
using EnemyBehaviors;

public abstract class BaseTouchButton : MonoBehaviour
{
	public CircleCollider2D circleCollider2D;

	public abstract void DoTouch(Vector3 position);

	/// <summary>
	/// The platform is read once, when the field is initialized, and is not checked again each
	/// frame.
	/// </summary>
	RuntimePlatform mPlatform = Application.platform;

	void Start()
	{
		this.circleCollider2D = GetComponent<CircleCollider2D>();

		if (circleCollider2D == null)
		{
			Debug.LogError(StringTable.cy(9491));
		}
	}

	void HandleTouch(Vector3 touchPos2D)
	{
        Vector3 position = Camera.main.ScreenToWorldPoint(touchPos2D);

        if (circleCollider2D == Physics2D.OverlapPoint(position))
        {
            DoTouch(Input.GetTouch(0).position);
        }
	}

	// Update is called once per frame
	void Update()
	{

		if (mPlatform == RuntimePlatform.IPhonePlayer || mPlatform == RuntimePlatform.Android || mPlatform == RuntimePlatform.WP8Player)
		{
			if (Input.touches.Length > 0)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					HandleTouch(Input.GetTouch(0).position);
				}
			}
		}
		else
		{
			if (mPlatform == RuntimePlatform.WindowsEditor)
			{
				if (Input.GetMouseButton(0))
				{
					DoTouch(Input.mousePosition);
				}
			}
		}
	}


}
