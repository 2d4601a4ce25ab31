/*
 * The tests check bike unlocking by saved progress, the saving and loading of that progress, and
 * the Logo scene's timed switch to the menu.
 */
using UnityEngine;
using Xunit;

public class ProgressTests
{
	[Fact]
	public void LogoPicksTheHighestUnlockedBikeAndLoadsMenu()
	{
		Host host = Play.Start("Logo");
		// Progress 7 passes the unlock levels 3 and 7, so three bikes are open. Index 2 must be
		// picked once the logo ends, between 2.9 s and 3.2 s.
		cBikeGlobal.saveProgress(7);
		host.Wait(2.9f);
		Assert.NotNull(GameObject.Find("Logo"));
		host.Wait(0.3f);
		Assert.Equal(2, cBikeGlobal.m_curBikeIndex);
		Assert.Null(GameObject.Find("Logo"));
	}

	[Fact]
	public void ProgressIsZeroWithoutAFileAndReadsBackWhatWasSaved()
	{
		Play.Start();
		Assert.Equal(0, cBikeGlobal.loadProgress());
		cBikeGlobal.saveProgress(25);
		Assert.Equal(25, cBikeGlobal.loadProgress());
	}

	[Fact]
	public void BikesUnlockEveryFourLevelsFromThreeToThirtyOne()
	{
		// Unlock levels run 3, 7, ..., 31, and each gives index (level - 3) / 4, while other
		// levels give -1. The count is one plus the unlock levels passed, so 10 gives 3 and 400
		// gives all 9.
		Assert.Equal(-1, cBikeGlobal.isOpenBike(2));
		Assert.Equal(0, cBikeGlobal.isOpenBike(3));
		Assert.Equal(7, cBikeGlobal.isOpenBike(31));
		Assert.Equal(-1, cBikeGlobal.isOpenBike(35));
		Assert.Equal(1, cBikeGlobal.numBikesUnlocked(-5));
		Assert.Equal(3, cBikeGlobal.numBikesUnlocked(10));
		Assert.Equal(9, cBikeGlobal.numBikesUnlocked(400));
	}
}
