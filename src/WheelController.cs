using UnityEngine;

/* Script that handles player input of pad and updates theirs position
*/
public class WheelController : MonoBehaviour
{
	public float Speed = 3;
	public GameObject PlayerGameObject;
	private Player player;
	public GameObject WheelPointer;
	public GameObject WheelControl;
	private Vector3 WheelPointStart;
	[HideInInspector]
	public bool IsWheel;
	private CircleCollider2D _circle;
	public float radiusDistance = 0.92f;
	RuntimePlatform pl = Application.platform;

	void Start ()
	{
		// The pad's rest point, taken once; the pointer springs back here.
		WheelPointStart = this.transform.position;

		_circle = GetComponent<CircleCollider2D>();
		player = PlayerGameObject.GetComponent<Player>();

	}

	// Update is called once per frame
	void Update ()
	{	//Check if there is a touch and do new update of wheel pad x and y based on touch
		// Touch on these players, mouse in the Windows editor; other platforms get no input.
		if (pl == RuntimePlatform.Android || pl == RuntimePlatform.IPhonePlayer || pl == RuntimePlatform.WP8Player)
		{
			// Exactly one finger steers; two or more are ignored.
			if (Input.touches.Length == 1)
			{
				if (Input.GetTouch(0).phase == TouchPhase.Moved)
				{
					IsWheel = true;
					Wheel(Input.GetTouch(0).position);
				}
			}
		}
		else if (pl == RuntimePlatform.WindowsEditor)
		{
			if (Input.GetMouseButton(0))
			{
				IsWheel = true;
				Wheel(Input.mousePosition);
			}
		}

		// Check for touches that have lifted off the pad to reset wheel position
		if (IsWheel)
		{
			if (pl == RuntimePlatform.Android || pl == RuntimePlatform.IPhonePlayer || pl == RuntimePlatform.WP8Player)
			{
				// A touch that lifted or was cancelled unseen leaves no touch at all.
				if (Input.touches.Length == 0 || Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					IsWheel = false;
					ResetPosition();
				}
			}
			else if (pl == RuntimePlatform.WindowsEditor)
			{
				if (Input.GetMouseButtonUp(0))
				{
					IsWheel = false;
					ResetPosition();
				}
			}
		}
	}

	//Reset posioton of inner moving pad
	void ResetPosition ()
	{
		// Eases back over 0.1 seconds instead of snapping.
		iTween.MoveTo(WheelPointer, WheelPointStart, 0.1f);
	}

	//Calculate inner pad position based on torch or mouse input
	void Wheel(Vector3 position)
	{
		Vector3 wp = Camera.main.ScreenToWorldPoint(position);
		// Points outside this pad's collider are ignored, so the pointer stays put.
		if (_circle == Physics2D.OverlapPoint(wp))
		{
			float dx, dy;
			Vector3 ws = WheelPointStart;
			dx = wp.x - ws.x;
			dy = wp.y - ws.y;
			// Each axis is clamped on its own, so the limit is a square: with 0.92, (1.5, -0.3)
			// becomes (0.92, -0.3).
			if (Mathf.Abs(dx) > radiusDistance)
			{
				dx = Mathf.Sign(dx) * radiusDistance;
			}
			if (Mathf.Abs(dy) > radiusDistance)
			{
				dy = Mathf.Sign(dy) * radiusDistance;
			}

			// The pointer follows the raw point; only the player gets clamped values.
			WheelPointer.transform.Translate(wp.x - WheelPointer.transform.position.x, wp.y - WheelPointer.transform.position.y, 0);
			// Degrees in -180..180, 0 pointing right: (0.92, 0.92) gives 45.
			float fi = (Mathf.Atan2(dy, dx))*180 / Mathf.PI;
			player.ChangeAngleForWheel(fi,dx,dy);
		}
	}
}
