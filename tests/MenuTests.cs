using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void SplashFadesInThenOpensHomeKeepingTheManagers()
	{
		Player.Wait(1f);
		float alpha = Get<CanvasGroup>("SplashLogo").alpha;
		Assert.InRange(alpha, 0.1f, 1f);
		Player.Wait(2f);
		Assert.Equal(GameData.SCENE_HOME, Application.loadedLevelName);
		Assert.Single(GameObject.FindGameObjectsWithTag("bgm"));
		Assert.Single(GameObject.FindGameObjectsWithTag("sfx"));
		Assert.Single(GameObject.FindGameObjectsWithTag("plug"));
	}
}
