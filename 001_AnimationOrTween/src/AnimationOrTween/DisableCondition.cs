namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the tweened game object when the animation finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction, so a finish condition can be compared with the direction that
		/// just played.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
