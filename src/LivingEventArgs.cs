/*
 * Event arguments that carry the BaseHuman an event concerns. The target is fixed at construction
 * and read-only.
 */
using UnityEngine;

public class LivingEventArgs : System.EventArgs
{
	readonly private BaseHuman mTarget;

	public LivingEventArgs(BaseHuman target)
	{
		mTarget = target;
	}

	public BaseHuman Target
	{
		get
		{
			return mTarget;
		}
	}
}
