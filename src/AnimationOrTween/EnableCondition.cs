namespace AnimationOrTween
{
	/// <summary>
	/// Required state in order for animation to be enabled when the condition is met.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
