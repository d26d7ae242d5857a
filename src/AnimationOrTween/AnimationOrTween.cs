namespace AnimationOrTween
{
	/// <summary>
	/// Which way an animation or tween plays
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and +1, so they can serve as a sign.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// When the target is disabled after playing
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// Whether the target is enabled before playing
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// The input events that start playback
	/// </summary>
	public enum Trigger
	{
		/// <summary>
		/// Unity saves enum fields as integers, so renumbering would change saved inspector
		/// choices.
		/// </summary>
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
