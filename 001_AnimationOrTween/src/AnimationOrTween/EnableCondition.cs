namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the target game object is currently disabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// IgnoreDisabledState plays without enabling the object first.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}
}
