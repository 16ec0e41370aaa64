namespace AnimationOrTween
{
	/// <summary>
	/// Direction to play the animation in.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		/// <summary>
		/// The value acts as a sign: -1 plays in reverse, 1 forward, and 0 toggles.
		/// </summary>
		Toggle = 0,
		Forward = 1,
	}
}
