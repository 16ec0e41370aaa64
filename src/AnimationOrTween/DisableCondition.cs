namespace AnimationOrTween
{
	/// <summary>
	/// What to do after the tween has finished
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		/// <summary>
		/// The signs mirror Direction: -1 disables after reverse and 1 after forward.
		/// </summary>
		DoNotDisable = 0,
        DisableAfterForward = 1,
	}
}
