/*
 * Sets a GameObject's local position and scale at Start from a serialized list. The first entry
 * whose platform check passes is used. Only the Aspect4by3 kind can match, and only when
 * ResolutionManager's AspectRatio equals the StringTable value.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Wind.Pattern;
using EnemyBehaviors;
using UnityEngine;

namespace Assets.NativeExtensions.Core
{
	[Serializable]
	internal class PlatfromItem
	{
		public TargetPlatform Kind;
		public Vector3 LocalPlatformPos = Vector3.zero;
		public Vector3 LocalPlatformScale = Vector3.one;
	}

	internal class PlatformSpecifics : MonoBehaviour
	{
		public List<PlatfromItem> listSpecifics = new List<PlatfromItem>();

		private void Start()
		{
			foreach (var item in listSpecifics)
			{
				if (CheckPlatform(item))
				{
					transform.localPosition = item.LocalPlatformPos;
					transform.localScale = item.LocalPlatformScale;
					// The first match wins. If nothing matches, the transform keeps its scene
					// values.
					break;
				}
			}
		}

		private bool CheckPlatform(PlatfromItem a)
		{
			switch (a.Kind)
			{
				default:
					break;
				// Android, like the default case, falls through to return false.
				case TargetPlatform.Android:
					break;
				case TargetPlatform.Aspect4by3:
					if (MonoBehaviourSingleton<ResolutionManager>.Instance.AspectRatio == StringTable.cy(7431))
					{
						return true;
					}
					break;
			}
			return false;
		}
	}
}
