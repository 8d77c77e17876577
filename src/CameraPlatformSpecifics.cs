/*
 * Sets the camera's orthographic size to the configured value, but only when the resolution
 * manager reports one particular aspect ratio.
 */
using UnityEngine;
using Assets.Scripts.Wind.Pattern;
using EnemyBehaviors;

class CameraPlatformSpecifics : MonoBehaviour
{
	public float OrthographicSize = 3f;

	void Start()
	{
		if (MonoBehaviourSingleton<ResolutionManager>.Instance.AspectRatio == StringTable.cy(7431))
		{
			GetComponent<Camera>().orthographicSize = OrthographicSize;
		}
	}
}
