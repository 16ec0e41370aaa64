namespace AnimationOrTween
{
	/// <summary>
	/// Type of action that will trigger the animation
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// No explicit values are given. Unity stores enums as integers, so reordering members
		/// changes saved data.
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
