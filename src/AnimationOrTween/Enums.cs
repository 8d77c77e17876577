namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the animation will play in. Note that it works differently than it seems.
	/// 'Forward' means 'play from beginning to end', whereas in the inspector it seems that 'Forward' should be 'play from current value to the end'.
	/// In the same manner the 'Reverse' plays in the opposite direction: from the end to the beginning.
	/// Think of it as "I am moving the tweener forward, such that it plays its animation from beginning to end. It may be currently already playing in reverse (from end to beginning), but I still wish it to move... forward".
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Signed values: -1 reverse, 1 forward, 0 toggle.
		/// </summary>
		Reverse		= -1,
		Toggle		= 0,
		Forward		= 1,
	}

	/// <summary>
	/// What to do when an animation gets enabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing			= 0,
		EnableThenPlay		= 1,
		IgnoreDisabledState	= 2,
	}

	/// <summary>
	/// What to do after the animation has finished playing.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Uses Direction's signs: -1 after Reverse, 1 after Forward, 0 never.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}

	/// <summary>
	/// What will trigger the animation (tween) to start playing.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Implicit values from 0; Unity stores enums by number, so add new triggers at the end.
		/// </summary>
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
