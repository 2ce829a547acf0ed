namespace AnimationOrTween
{
	/// <summary>
	/// Direction in which the animation should play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and +1; Toggle is 0, with no sign.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
