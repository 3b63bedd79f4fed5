using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as `dotnet run --project example` does: the example's scenes, from
// "splash", with fresh PlayerPrefs, a seeded Random and the log captured.
public class GameTests
{
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(1);
		Time.timeScale = 1f;
		Engine.quit = false;
		Engine.Press(false);
		Console.SetOut(log);
		Program.Register();
		Engine.Load("splash");
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	[Fact]
	public void SplashStoresTheLinksAndLoadsTheGame()
	{
		Engine.Run(0.45f);
		Assert.Null(Find<GameController>());
		Engine.Run(0.1f);
		Assert.Equal("market://details?id=com.dorvevio.dragonxadventure", PlayerPrefs.GetString("URL_GAME"));
		Assert.Equal("https://www.facebook.com/dorvevio", PlayerPrefs.GetString("URL_FACEBOOK"));
		Assert.Equal("market://details?id=com.dorvevio.dkxx", PlayerPrefs.GetString("URL_MYADS"));
		Assert.NotNull(Find<GameController>());
		Assert.Contains("analytics screen: Splash Screen", log.ToString());
		Assert.Contains("advert: splash", log.ToString());
	}
}
