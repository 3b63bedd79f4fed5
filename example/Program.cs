// The host's part, which Unity plays in the real game: registers the two scenes and builds them in
// code as the editor would, loads "splash", feeds input from typed commands and prints what the
// screen shows after each.
using System;
using System.Globalization;
using Soomla.Store.ValmeraAssets;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const string Usage = "commands: wait S | tap X Y | hold S | click PATH | key NAME";

	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Register();
		Engine.Load("splash");
		Console.WriteLine(Usage);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Command(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine(Usage);
			}
			PrintScreen();
		}
		PlayerPrefs.Save();
	}

	// One typed command, such as "tap 0 -2"
	public static void Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
		case "wait":
			Engine.Run(float.Parse(words[1]));
			break;
		case "tap":
			Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
			Hold(Engine.FrameTime);
			break;
		case "hold":
			Hold(float.Parse(words[1]));
			break;
		case "click":
			Click(words[1]);
			break;
		case "key":
			Engine.Key(Enum.Parse<KeyCode>(words[1], true));
			break;
		default:
			Console.WriteLine(Usage);
			break;
		}
	}

	// Presses the button for the time given, then releases it for a frame.
	static void Hold(float seconds)
	{
		Engine.Press(true);
		Engine.Run(seconds);
		Engine.Press(false);
		Engine.Frame();
	}

	// Clicks the active button at the path, then runs one frame.
	static void Click(string path)
	{
		GameObject target = GameObject.Find(path);
		if (target && target.GetComponent<Button>())
		{
			target.GetComponent<Button>().onClick.Invoke();
			Engine.Frame();
		}
		else
			Console.WriteLine("no active button at " + path);
	}

	// Each active object with a text, an image, a position on the canvas or a button.
	static void PrintScreen()
	{
		Console.WriteLine("--- screen ---");
		foreach (Transform root in Engine.roots)
			Print(root, root.gameObject.name);
	}

	static void Print(Transform transform, string path)
	{
		if (!transform.gameObject.activeSelf)
			return;
		if (transform.GetComponent<Text>())
			Console.WriteLine(path + ": " + transform.GetComponent<Text>().text);
		if (transform.GetComponent<TextMesh>())
			Console.WriteLine(path + ": " + transform.GetComponent<TextMesh>().text);
		if (transform.GetComponent<Image>())
			Console.WriteLine($"{path}: height {transform.localScale.y:0.00}, alpha {transform.GetComponent<Image>().color.a:0.00}");
		if (transform.GetComponent<RectTransform>())
			Console.WriteLine($"{path}: at y {transform.GetComponent<RectTransform>().anchoredPosition.y}");
		if (transform.GetComponent<Button>())
			Console.WriteLine($"[{path}]");
		foreach (Transform child in transform)
			Print(child, path + "/" + child.gameObject.name);
	}

	public static void Register()
	{
		Engine.scenes["splash"] = Splash;
		Engine.scenes["game"] = Game;
	}

	static void Splash()
	{
		Add<Splash>("Splash");
		Add<GoogleAnalytics>("GoogleAnalytics");
	}

	static void Game()
	{
		Add<Camera>("Camera");
		GameController game = Add<GameController>("GameController");
		game.Tutorial = Make("Tutorial");
		game.bestScoreOnTut = Add<TextMesh>("Tutorial/BestScore");
		Add<TextMesh>("Guide").text = "tap to start, hold to fly";
		game.Guide = Make("Guide");
		game.ShowScore = Make("Canvas/ShowScore");
		game.ScoreGame = Add<Text>("Canvas/ShowScore/Score");
		game.GoldNumber = Add<Text>("Canvas/Gold/Number");
		game.GoldNumberShadow = Add<Text>("Canvas/Gold/Shadow");
		Add<Image>("Canvas/HP/BG");
		Add<Image>("Canvas/HP/HPTube");
		Add<Text>("Canvas/HP/HPShow/HPNumber").text = "+0%";
		Add<Image>("Canvas/HP/HPObject");
		game.HPObject = Make("Canvas/HP/HPObject");
		Add<Image>("Canvas/FLight").color = new Color(1, 1, 1, 0);
		game.FLight = Make("Canvas/FLight");

		// The dialogs, each with its buttons
		game.BoxMessage = Box("Canvas/RateBox", "Rate the game?", game.RateGame, game.CloseBox);
		game.ExitGameMessage = Box("Canvas/ExitBox", "Quit the game?", game.ExitGame, game.CloseBox);
		game.BuyLifeMessage = Box("Canvas/BuyLifeBox", "Buy a life for " + game.LifeCost + " gold?", () =>
		{
			// PlayerBuyLife asks its caller for the balance check.
			if (game.Gold >= game.LifeCost)
				game.PlayerBuyLife();
			game.CloseBox();
		}, game.CloseBox);
		game.HowtoPlayBox = Box("Canvas/HowToPlay", "Hold to fly up, let go to sink. Take coins and hearts, dodge the rest.", game.CloseBox, null);

		// The game-over panel
		GameOverController gameOver = Add<GameOverController>("GameOver");
		game.GameOver = Make("GameOver");
		gameOver.content = Make("GameOver/Content");
		gameOver.finalScore = Add<TextMesh>("GameOver/Content/FinalScore");
		gameOver.bestScore = Add<TextMesh>("GameOver/Content/BestScore");
		Add<TextMesh>("GameOver/Content/NewBest").text = "new best!";
		gameOver.newBestScore = Make("GameOver/Content/NewBest");
		Add<TextMesh>("GameOver/Content/Particles").text = "* * *";
		gameOver.particleIfWin = Make("GameOver/Content/Particles");
		gameOver.Tip = Add<TextMesh>("GameOver/Content/Tip");
		Add<RateButtonBehaviour>("GameOver/Content/RateButton");
		Add<Animator>("GameOver/Content/RateButton");
		Add<Collider>("GameOver/Content/RateButton").size = new Vector2(2, 1);
		Add<TextMesh>("GameOver/Content/RateButton").text = "Rate (at 0 -2)";
		gameOver.rateButton = Make("GameOver/Content/RateButton");
		gameOver.rateButton.transform.position = new Vector3(0, -2, 0);
		Button("GameOver/Content/Replay", game.GoToTutorial);
		Button("GameOver/Content/BuyLife", () => game.BuyLifeBoxShow(game.Gold >= game.LifeCost));

		// The player and the shop's characters, each named by its IDNumber
		Add<PlayerBehaviour>("Player").transform.position = new Vector3(-3, 0, 0);
		Add<BoxCollider2D>("Player");
		game.Player = Make("Player").transform;
		string[] ids = { "Char1", "Char2", "Char3", "Char4", "Char5" };
		int[] prices = { 0, 10, 11, 12, 30 };
		ManagePlayers players = Add<ManagePlayers>("ManagePlayers");
		players.PlusHP = new float[] { 0, 10, 20, 25, 50 };
		players.Characters = Array.ConvertAll(ids, id => Make("Player/" + id));

		Add<TutorialBehavior>("TutorialControl");
		SoundController sound = Add<SoundController>("Sound");
		Add<AudioSource>("Sound");
		sound.Sounds = Array.ConvertAll(Enum.GetNames<soundsGame>(), name => new AudioClip { name = name });

		// The menu and the shop
		Add<AutoHide>("Canvas/Menu");
		Add<RectTransform>("Canvas/Menu").anchoredPosition = new Vector2(0, -200);
		game.MainMenu = Make("Canvas/Menu");
		GameObject shop = Make("Canvas/Shop");
		Button("Canvas/Menu/Shop", () => shop.SetActive(true));
		Button("Canvas/Menu/HowToPlay", game.HowtoPlayBoxShow);
		Button("Canvas/Menu/MoreApps", game.ShowMoreApps);
		Button("Canvas/Menu/Rate", game.MessageBoxShow);
		Button("Canvas/Menu/MyAds", game.DownloadAds);
		StoreController store = Add<StoreController>("Canvas/Shop");
		Button("Canvas/Shop/Close", () => shop.SetActive(false));
		for (int i = 0; i < ids.Length; i++)
		{
			string path = "Canvas/Shop/" + ids[i];
			ItemInShop item = Add<ItemInShop>(path);
			item.IDNumber = ids[i];
			item.Price = prices[i];
			Add<Button>(path);
			Add<Text>(path).text = ids[i] + ": HP +" + players.PlusHP[i] + "%";
			Add<Text>(path + "/BuyBtn/Text");
			Add<Button>(path + "/BuyBtn");
			Add<TextMesh>(path + "/Selected").text = "selected";
		}
		store.BuyBox = Box("Canvas/Shop/BuyBox", "Not enough gold", () => store.BuyBox.SetActive(false), null);
		store.MessageBox = Box("Canvas/Shop/MessageBox", "", () => store.MessageBox.SetActive(false), null);
		store.MessageText = Make("Canvas/Shop/MessageBox/Message").GetComponent<Text>();
		store.RateBox = Box("Canvas/Shop/RateBox", "Rate the game for a free character?", () => store.GetFreeChar("URL_GAME"), () => store.RateBox.SetActive(false));
		store.LikeBox = Box("Canvas/Shop/LikeBox", "Like our page for a free character?", () => store.GetFreeChar("URL_FACEBOOK"), () => store.LikeBox.SetActive(false));
		shop.SetActive(false);

		// The spawners and their pooled prefabs, which scroll in from the right
		SpawnCoin coins = Add<SpawnCoin>("Spawners/Coins");
		coins.ObstaclePrefabList = new[] { Prefab<Coin>("Coin") };
		coins.maxSpawnObstacle = 5;
		SpawnCoin hearts = Add<SpawnCoin>("Spawners/Hearts");
		hearts.ObstaclePrefabList = new[] { Prefab<HPHeart>("Heart") };
		hearts.maxSpawnObstacle = 2;
		hearts.rateSpawn = 5f;
		SpawnCoin obstacles = Add<SpawnCoin>("Spawners/Obstacles");
		obstacles.ObstaclePrefabList = new[] { Prefab<ObstacleBehaviour>("Obstacle") };
		obstacles.maxSpawnObstacle = 4;
		obstacles.rateSpawn = 1.7f;
		SpawnMod monsters = Add<SpawnMod>("Spawners/Monsters");
		monsters.ObstaclePrefabList = new[] { Prefab<Mod>("Monster") };
		monsters.maxSpawnObstacle = 3;
		foreach (Transform spawner in Make("Spawners").transform)
			spawner.position = new Vector3(12, 0, 0);
	}

	// The object at the path, made with any missing parents.
	static GameObject Make(string path)
	{
		Transform parent = null;
		foreach (string name in path.Split('/'))
		{
			Transform found = parent ? parent.Find(name) : Engine.roots.Find(root => root.gameObject.name == name);
			if (!found)
			{
				found = new GameObject(name).transform;
				if (parent)
					found.parent = parent;
			}
			parent = found;
		}
		return parent.gameObject;
	}

	static T Add<T>(string path) where T : Component, new()
	{
		return Make(path).AddComponent<T>();
	}

	static void Button(string path, Action onClick)
	{
		Add<Button>(path).onClick.AddListener(onClick);
	}

	// A hidden dialog with its message, an OK button and, where given, a Cancel button.
	static GameObject Box(string path, string message, Action ok, Action cancel)
	{
		Add<Text>(path + "/Message").text = message;
		Button(path + "/OK", ok);
		if (cancel != null)
			Button(path + "/Cancel", cancel);
		GameObject box = Make(path);
		box.SetActive(false);
		return box;
	}

	// An inactive prefab that scrolls with Ground and triggers on the player.
	static GameObject Prefab<T>(string name) where T : Component, new()
	{
		GameObject prefab = Make(name);
		prefab.AddComponent<Ground>();
		prefab.AddComponent<T>();
		prefab.AddComponent<BoxCollider2D>();
		prefab.SetActive(false);
		return prefab;
	}
}
