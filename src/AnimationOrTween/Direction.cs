namespace AnimationOrTween
{
	/// <summary>
	/// Wherever the tween is forward, reverse, or toggled.
	/// </summary>

	public enum Direction
	{
		Reverse   = -1,
		Toggle = 0,
		Forward   = 1,
	}
}
