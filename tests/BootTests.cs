/*
 * Loads the PreLoad scene on a 1136-pixel-wide screen, runs one frame, and checks the quality
 * level, multitouch, the object's own scale and that MainMenu has loaded.
 */
using UnityEngine;
using Xunit;

public class BootTests : World
{
	[Fact]
	public void PreLoadSetsUpTheDeviceAndAsksForTheMainMenu()
	{
		Screen.width = 1136;
		Host.LoadLevel("PreLoad");
		var preLoad = Find<PreLoad>("PreLoad");
		Host.RunFrames(1);
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Assert.True(Input.multiTouchEnabled);
		Assert.Equal(1.1866f, preLoad.transform.localScale.x, 3);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}
}
