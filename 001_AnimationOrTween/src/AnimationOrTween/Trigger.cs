namespace AnimationOrTween
{
	/// <summary>
	/// When the animation should be played.
	/// </summary>
	public enum Trigger
	{
		/// <summary>
		/// The True and False variants fire for only one of the two states of the paired event.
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
