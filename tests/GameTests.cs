/*
 * Drives the example game end to end with xUnit facts. Each fact replays typed commands from the
 * same fresh start and then checks scene objects, PlayerPrefs and the captured console log. The
 * constructor resets global state and loads the first scene, and parallel runs are disabled
 * because that state is shared between facts. Helpers build the common paths: waiting through the
 * splash, tapping into a run, moving a pooled piece onto the player, and draining HP. Log checks
 * look for the lines the game writes for sounds, adverts, analytics and opened URLs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as `dotnet run --project example` does: the example's scenes, from
// "splash", with fresh PlayerPrefs, a seeded Random and the log captured, driven by typed commands.
public class GameTests
{
	/// <summary>
	/// Receives all console output once the constructor redirects it, so facts can search it for
	/// substrings or count matching lines.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each fact, so this runs before every test. The resets come
	/// before Program.Register and Engine.Load so that the splash starts with empty prefs, a seed
	/// of 1, normal time and nothing quit.
	/// </summary>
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

	/// <summary>
	/// Commands run in order, so "wait 2" then "tap 0 0" taps only after two simulated seconds.
	/// </summary>
	static void Play(params string[] commands)
	{
		foreach (string command in commands)
			Program.Command(command);
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		// The `as T` cast returns null when no object of the type exists, which lets a fact assert
		// that the game scene is not loaded yet.
		return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
	}

	static int Count<T>()
	{
		// Unity's FindObjectsOfType skips inactive objects, so pooled pieces that are parked
		// inactive are not counted.
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Length;
	}

	// From the start to the first frames of a run.
	static GameController StartRun()
	{
		// The splash loads the game at about 0.5 s, and taps in the first second of the tutorial
		// are ignored. Waiting 2 s leaves about 1.5 s of tutorial, so the tap starts the run.
		Play("wait 2", "tap 0 0");
		return Find<GameController>();
	}

	// Puts an active pooled piece on the player and lets the frame's trigger fire.
	static T Touch<T>() where T : Component
	{
		T piece = Find<T>();
		// Placing the piece on the player lets their trigger colliders overlap.
		piece.transform.position = Find<PlayerBehaviour>().transform.position;
		// The trigger fires during this one frame, and the piece is returned so callers can
		// inspect it afterwards.
		Engine.Frame();
		return piece;
	}

	static void Die(GameController game)
	{
		// Hurting by the full HP brings it to exactly zero. The 1.1 s wait then passes the delay
		// before the game over panel shows.
		game.Hurt(game.HP);
		Play("wait 1.1");
	}

	[Fact]
	public void SplashStoresTheLinksAndLoadsTheGame()
	{
		// At 0.45 s the game scene is still absent, and by 0.55 s it has loaded.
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

	[Fact]
	public void TutorialShowsBestAndGoldAndATapAfterASecondStartsTheRun()
	{
		PlayerPrefs.SetInt("Score", 42);
		PlayerPrefs.SetInt("Gold", 7);
		// This tap lands about 0.5 s into the tutorial and is ignored. The next one, 0.6 s later,
		// starts the run.
		Play("wait 1", "tap 0 0");
		GameController game = Find<GameController>();
		Assert.Equal("42m", game.bestScoreOnTut.text);
		Assert.Equal("7", game.GoldNumber.text);
		Assert.Equal(GameStates.TUTORIAL, game.GetCurrentState());
		// The background sound starts only with the run, not with the tutorial.
		Assert.DoesNotContain("sound: background", log.ToString());
		Play("wait 0.6", "tap 0 0");
		Assert.Equal(GameStates.INGAME, game.GetCurrentState());
		Assert.Contains("sound: background", log.ToString());
	}

	[Fact]
	public void ARunScoresSecondsAliveWhileThePlayerFliesWithinItsBounds()
	{
		GameController game = StartRun();
		Transform player = game.Player;
		// A run begins with one active coin.
		Assert.Equal(1, Count<Coin>());
		Play("hold 0.3");
		Assert.Equal(0.9f, player.position.y, 0.1f);
		// Clamped at 1.5, then the release frame sinks it.
		Play("hold 1");
		Assert.Equal(1.45f, player.position.y, 0.001f);
		// After 1.2 s without input the player rests on the floor at -1.2.
		Play("wait 1.2");
		Assert.Equal(-1.2f, player.position.y);
		// The score counts seconds alive: 0.3 + 1 + 1.2 = 2.5. The label shows whole metres, so
		// 2.5 displays as "3m".
		Assert.Equal(2.5f, game.Score, 0.05f);
		Assert.Equal("3m", game.ScoreGame.text);
	}

	[Fact]
	public void ACoinAddsAGoldStoredAtOnceAndShown()
	{
		GameController game = StartRun();
		Coin coin = Touch<Coin>();
		Assert.False(coin.gameObject.activeSelf);
		Assert.Equal(1, game.Gold);
		Assert.Equal(1, PlayerPrefs.GetInt("Gold"));
		// The gold label updates one frame after the gold value changes.
		Engine.Frame();
		Assert.Equal("1", game.GoldNumber.text);
	}

	[Fact]
	public void ObstaclesAndMonstersHurtHeartsHealAndTheBarEases()
	{
		GameController game = StartRun();
		// A monster takes 30 of the 100 HP.
		Touch<Mod>();
		Assert.Equal(70, game.HP);
		Play("wait 0.1");
		// The bar eases toward the new HP: about 0.9 after 0.1 s, then settled at 0.7 by 0.4 s.
		Assert.Equal(0.9f, game.HPObject.transform.localScale.y, 0.02f);
		Play("wait 0.3");
		Assert.Equal(0.7f, game.HPObject.transform.localScale.y, 0.001f);
		Touch<HPHeart>();
		// A heart restores 20 HP. AddHP(50) is capped at 100, and Hurt(500) bottoms out at 0.
		Assert.Equal(90, game.HP);
		game.AddHP(50);
		Assert.Equal(100, game.HP);
		game.Hurt(500);
		Assert.Equal(0, game.HP);
	}

	[Fact]
	public void AtZeroHPTheRunEndsOnceAndTheGameOverPanelShowsANewBest()
	{
		GameController game = StartRun();
		GameOverController gameOver = Find<GameOverController>();
		// Three seconds of running scores 3, which beats the stored best of 0.
		Play("wait 3");
		game.Hurt(game.HP);
		Play("wait 0.5");
		Assert.True(Find<PlayerBehaviour>().isDead);
		Assert.Equal(GameStates.GAMEOVER, game.GetCurrentState());
		// The panel content appears between 0.5 s and 1.1 s after death.
		Assert.False(gameOver.content.activeSelf);
		Play("wait 0.6");
		Assert.Equal(1, game.DeadCount);
		Assert.Equal("3m", gameOver.finalScore.text);
		Assert.Equal("3m", gameOver.bestScore.text);
		Assert.Equal(3, PlayerPrefs.GetInt("Score"));
		Assert.True(gameOver.newBestScore.activeSelf);
		Assert.True(gameOver.particleIfWin.activeSelf);
		Assert.Contains("sound: best", log.ToString());
		Assert.Contains("advert: interstitial shown", log.ToString());
	}

	[Fact]
	public void GameOverStoresOnlyAHigherBestAndPicksATipOnceForALowerScore()
	{
		Play("wait 0.6");
		GameOverController gameOver = Find<GameOverController>();
		PlayerPrefs.SetInt("Score", 10);
		// A score of 5 is below the stored best of 10, so a tip is picked and no new best is
		// shown.
		gameOver.SetGameOver(5, false);
		Assert.NotNull(gameOver.Tip.text);
		Assert.False(gameOver.newBestScore.activeSelf);
		gameOver.Tip.text = "";
		// A second call does not pick the tip again, so the cleared text stays empty.
		gameOver.SetGameOver(5, false);
		Assert.Equal("", gameOver.Tip.text);
		gameOver.HideGameOver();
		// After hiding, a score equal to the best gets no tip and no particles, and the stored
		// best is unchanged.
		gameOver.SetGameOver(10, false);
		Assert.Equal("", gameOver.Tip.text);
		Assert.False(gameOver.particleIfWin.activeSelf);
		Assert.Equal(10, PlayerPrefs.GetInt("Score"));
		// Only a strictly higher score, 12 here, is saved and marked as a new best.
		gameOver.SetGameOver(12, false);
		Assert.Equal(12, PlayerPrefs.GetInt("Score"));
		Assert.True(gameOver.newBestScore.activeSelf);
	}

	[Fact]
	public void InterstitialsAreAskedForOnDeathsOneToSevenOnly()
	{
		GameController game = StartRun();
		for (int death = 1; death <= 8; death++)
		{
			game.GoToGameOver();
			Play("wait 0.4");
			// Counts lines that start with "advert: interstitial" and subtracts the one such line
			// already logged before any death.
			int asked = log.ToString().Split('\n').Count(line => line.StartsWith("advert: interstitial")) - 1;
			// The eighth death asks for nothing more, so the count stays at 7.
			Assert.Equal(Math.Min(death, 7), asked);
		}
	}

	[Fact]
	public void ReplayReturnsToTheTutorialWithPlayerHPAndPoolsReset()
	{
		GameController game = StartRun();
		Play("hold 0.5");
		Die(game);
		// The click argument is the object's path in the hierarchy.
		Play("click GameOver/Content/Replay");
		Assert.Equal(GameStates.TUTORIAL, game.GetCurrentState());
		Assert.False(game.GameOver.transform.Find("Content").gameObject.activeSelf);
		Assert.False(Find<PlayerBehaviour>().isDead);
		Assert.Equal(0f, game.Player.position.y);
		Assert.Equal(100, game.HP);
		// All pooled pieces are inactive after the reset.
		Assert.Equal(0, Count<Coin>() + Count<ObstacleBehaviour>() + Count<HPHeart>());
		// The 1.1 s wait passes the tutorial's tap lock, and 0.2 s of running scores about 0.2.
		Play("wait 1.1", "tap 0 0", "wait 0.2");
		Assert.Equal(GameStates.INGAME, game.GetCurrentState());
		Assert.Equal(0.2f, game.Score, 0.05f);
	}

	[Fact]
	public void TheShopSellsFreeCharactersAndTheSelectedBonusAppliesAfterAReset()
	{
		PlayerPrefs.SetInt("Gold", 20);
		// Char5 costs more than the 20 gold held, so its button only opens the buy box and changes
		// nothing.
		Play("wait 0.6", "click Canvas/Menu/Shop", "click Canvas/Shop/Char5/BuyBtn");
		Assert.True(GameObject.Find("Canvas/Shop/BuyBox"));
		Assert.Equal("false", PlayerPrefs.GetString("Char5"));
		Assert.Equal(20, PlayerPrefs.GetInt("Gold"));
		Assert.Equal("true", PlayerPrefs.GetString("Char1"));
		Assert.Equal("FREE", GameObject.Find("Canvas/Shop/Char2/BuyBtn/Text").GetComponent<Text>().text);
		// Char2 becomes owned after the rate dialog is confirmed, and Char3 after the like dialog.
		Play("click Canvas/Shop/Char2/BuyBtn", "click Canvas/Shop/RateBox/OK");
		Assert.Equal("true", PlayerPrefs.GetString("Char2"));
		Assert.Contains("open URL: market://details?id=com.dorvevio.dragonxadventure", log.ToString());
		Play("click Canvas/Shop/Char3/BuyBtn", "click Canvas/Shop/LikeBox/OK");
		Assert.Equal("true", PlayerPrefs.GetString("Char3"));
		Assert.Contains("open URL: https://www.facebook.com/dorvevio", log.ToString());
		Play("click Canvas/Shop/Char4/BuyBtn");
		Assert.Equal("Char4", PlayerPrefs.GetString("SelectedItem"));
		// Clicking Char2 selects it, while clicking the unowned Char5 leaves the selection on
		// Char2.
		Play("click Canvas/Shop/Char2", "click Canvas/Shop/Char5");
		Assert.Equal("Char2", PlayerPrefs.GetString("SelectedItem"));
		GameController game = Find<GameController>();
		game.GoToTutorial();
		Play("wait 1");
		// Char2's +10% bonus takes effect at the next reset, raising HP to 110.
		Assert.Equal(110, game.HP);
		Assert.Equal("+10%", GameObject.Find("Canvas/HP/HPShow/HPNumber").GetComponent<Text>().text);
		Assert.True(GameObject.Find("Player/Char2"));
		Assert.Null(GameObject.Find("Player/Char1"));
	}

	[Fact]
	public void GoldSpentInTheShopIsGoneForGood()
	{
		PlayerPrefs.SetInt("Gold", 40);
		Play("wait 0.6", "click Canvas/Menu/Shop", "click Canvas/Shop/Char5/BuyBtn");
		Assert.Equal("Char5", PlayerPrefs.GetString("SelectedItem"));
		Assert.Equal("You have bought successfully!", Find<Soomla.Store.ValmeraAssets.StoreController>().MessageText.text);
		Play("click Canvas/Shop/Close", "wait 1", "tap 0 0");
		Touch<Coin>();
		// Char5 costs 30, so 40 - 30 + 1 coin = 11, which shows the spent gold is not restored.
		Assert.Equal(11, PlayerPrefs.GetInt("Gold"));
	}

	[Fact]
	public void DialogsOpenCloseAndSlowTheGame()
	{
		Play("wait 0.6", "click Canvas/Menu/HowToPlay");
		GameController game = Find<GameController>();
		Assert.True(game.HowtoPlayBox.activeSelf);
		// Open dialogs slow time to 0.0001 rather than 0, and closing one restores 1.
		Assert.Equal(0.0001f, Time.timeScale);
		Play("click Canvas/HowToPlay/OK");
		Assert.Equal(1f, Time.timeScale);
		Play("click Canvas/Menu/Rate", "click Canvas/RateBox/OK", "click Canvas/Menu/MyAds", "click Canvas/Menu/MoreApps");
		Assert.Equal("true", PlayerPrefs.GetString("Rated"));
		Assert.Contains("open URL: market://details?id=com.dorvevio.dragonxadventure", log.ToString());
		Assert.Contains("open URL: market://details?id=com.dorvevio.dkxx", log.ToString());
		Assert.Contains("advert: more apps shown", log.ToString());
		// Escape opens the exit box, and confirming it sets Engine.quit.
		Play("key Escape");
		Assert.True(game.ExitGameMessage.activeSelf);
		Play("click Canvas/ExitBox/OK");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void BuyingALifeTakesItsCost()
	{
		PlayerPrefs.SetInt("Gold", 15);
		GameController game = StartRun();
		Die(game);
		// A life costs 10 gold, so 15 drops to 5, and the dialog closes.
		Play("click GameOver/Content/BuyLife", "click Canvas/BuyLifeBox/OK");
		Assert.Equal(5, PlayerPrefs.GetInt("Gold"));
		Assert.False(game.BuyLifeMessage.activeSelf);
	}

	[Fact]
	public void TheRateButtonLooksPressedAndOpensTheStoreOnlyWhenReleasedOnIt()
	{
		Die(StartRun());
		// A tap released away from the button leaves it in its normal look and opens no URL.
		Play("wait 1.1", "tap 3 3");
		Animator look = Find<RateButtonBehaviour>().GetComponent<Animator>();
		Assert.True(look.GetBool("isNormal"));
		Assert.DoesNotContain("open URL", log.ToString());
		Play("tap 0 -2");
		Assert.True(look.GetBool("isPressed"));
		Assert.Contains("sound: touch", log.ToString());
		Assert.Contains("open URL: market://details?id=com.dorvevio.dragonxadventure", log.ToString());
	}

	[Fact]
	public void TheMenuStandsInTheTutorialAndMovesUpOtherwise()
	{
		Play("wait 0.6");
		RectTransform menu = Find<AutoHide>().GetComponent<RectTransform>();
		// The menu sits at -200 during the tutorial and moves to 180 once a run starts.
		Assert.Equal(-200, menu.anchoredPosition.y);
		StartRun();
		Assert.Equal(180, menu.anchoredPosition.y);
	}

	[Fact]
	public void TheScreenFlashesWhenHurt()
	{
		GameController game = StartRun();
		Image flash = game.FLight.GetComponent<Image>();
		Touch<ObstacleBehaviour>();
		Play("wait 0.1");
		// The flash peaks between 0.3 and 0.5 alpha shortly after a hit and fades to near 0 within
		// 0.3 s.
		Assert.InRange(flash.color.a, 0.3f, 0.5f);
		Play("wait 0.2");
		Assert.InRange(flash.color.a, 0f, 0.01f);
	}

	[Fact]
	public void PoolsAreFilledOnceAndAFullPoolSpawnsNothing()
	{
		GameController game = StartRun();
		// A huge HP keeps the run alive through the waits.
		game.HP = 1e6f;
		SpawnCoin coins = Find<SpawnCoin>();
		Assert.Equal(5, coins.Obstacle.Count);
		foreach (GameObject coin in coins.Obstacle)
		{
			// Every one of the five pooled coins is parked active at y 9. If a spawn reused any of
			// them, its position would change.
			coin.transform.position = new Vector3(100, 9, 0);
			coin.SetActive(true);
		}
		Play("wait 2");
		Assert.Equal(5, coins.Obstacle.Count);
		Assert.All(coins.Obstacle, coin => Assert.Equal(9, coin.transform.position.y));
	}

	[Fact]
	public void MonstersComeFasterAsTheScoreRises()
	{
		GameController game = StartRun();
		SpawnMod monsters = Find<SpawnMod>();
		game.HP = 1e6f;
		// Each tuple is a score and the range the next spawn delay must fall in, and the delay
		// shortens as the score rises.
		foreach ((float score, float min, float max) in new[] { (0f, 1.1f, 2.5f), (100f, 0.7f, 1.8f), (250f, 0.3f, 1.2f) })
		{
			game.Score = score;
			int spawned = monsters.countSpawned;
			// Frames advance until a new monster spawns, which sets rateSpawn for the current
			// score.
			while (monsters.countSpawned == spawned)
				Engine.Frame();
			Assert.InRange(monsters.rateSpawn, min, max);
		}
	}
}
