/*
 * Checks that the loader scene is still on level 0 at 2.9 s, has moved to level 1 by 3.1 s, and
 * that a Level object then exists.
 */
using UnityEngine;
using Xunit;

public class GameStartTests
{
	[Fact]
	public void SplashLoadsLevel1AfterThreeSeconds()
	{
		Play.Scene("loader");
		Play.Do("wait 2.9");
		Assert.Equal(0, Application.loadedLevel);
		Play.Do("wait 0.2");
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Object.FindObjectOfType(typeof(Level)));
	}
}
