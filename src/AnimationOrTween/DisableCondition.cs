namespace AnimationOrTween
{
	/// <summary>
	/// Condition for enabling or disabling game objects, good for seeing if a tween has finished playing.
	/// </summary>

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
