using UnityEngine;
using Xunit;

public class BootTests : World
{
	[Fact]
	public void PreLoadSetsUpTheDeviceAndAsksForTheMainMenu()
	{
		bool built = false;
		Host.Register("MainMenu", () => built = true);
		Screen.width = 1136;
		PreLoad preLoad = null;
		Host.Build(() => preLoad = new GameObject("PreLoad").AddComponent<PreLoad>());
		Host.RunFrames(1);
		Assert.Equal(QualityLevel.Fastest, QualitySettings.currentLevel);
		Assert.True(Input.multiTouchEnabled);
		Assert.Equal(1.1866f, preLoad.transform.localScale.x, 3);
		Assert.True(built);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
