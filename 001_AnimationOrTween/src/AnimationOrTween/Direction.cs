namespace AnimationOrTween
{
	/// <summary>
	/// Animation direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The sign gives the direction of play. Zero toggles from the current state.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
