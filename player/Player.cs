using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Console = System.Console;
using FormatException = System.FormatException;
using Math = System.Math;

/// <summary>
/// The start: does the engine's part for the scripts. It builds the three scenes, runs the frames,
/// turns typed commands into touches and clicks, and prints what the screen shows.
/// </summary>
public static class Player
{
	/// <summary>
	/// The score label and game-over texts turn gold once a score beats the best; tests check green
	/// at 1 for white and 0.8 for gold.
	/// </summary>
	static readonly Color white = new Color(1, 1, 1, 1);
	static readonly Color gold = new Color(1, 0.8f, 0, 1);
	static int frames;

	public static void Main()
	{
		// Builds and loads the loader before the first command is read, so the first printed line
		// already comes from a live scene.
		Start();
		string line;
		// Stops at end of input or once a script has asked the application to quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			try
			{
				Console.WriteLine(Run(line));
			}
			catch (FormatException e)
			{
				// A bad command is reported and skipped, so one typo does not end the session.
				Console.Error.WriteLine(e.Message);
			}
		}
	}

	/// <summary>
	/// Registers the scenes in build order and loads scene 0.
	/// </summary>
	public static void Start()
	{
		// Restarts the count that paces the Shoot events, so each start shoots after the same 50
		// steps.
		frames = 0;
		// Registration order is the build index: Loader is 0, Main Menu 1, Game 2, and
		// LoadLevel(0) depends on it.
		Engine.AddScene("Loader", BuildLoader);
		Engine.AddScene("Main Menu", BuildMainMenu);
		Engine.AddScene("Game", BuildGame);
		Application.LoadLevel(0);
		Engine.Frame();
	}

	/// <summary>
	/// "wait S", "touch S" or "click NAME"; gives the line that shows the screen after it.
	/// </summary>
	public static string Run(string command)
	{
		// Splits at the first space only, so names with spaces such as "No Ads" or "Try Again"
		// stay whole.
		string[] words = command.Trim().Split(new[] { ' ' }, 2);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				// "wait" without a number fails in Frames with a FormatException instead of
				// waiting zero frames.
				for (int i = Frames(argument); i > 0; i--)
					Step(null);
				break;
			case "touch":
				int held = Frames(argument);
				// "touch 0" holds for no frames: it sends only the Ended frame, with no Began
				// before it.
				for (int i = 0; i < held; i++)
					Step(i == 0 ? TouchPhase.Began : TouchPhase.Stationary);
				Step(TouchPhase.Ended);
				break;
			case "click":
				Engine.Click(argument);
				Step(null);
				break;
			default:
				throw new FormatException("Unknown command: " + command);
		}
		return Screen();
	}

	static int Frames(string seconds)
	{
		float value;
		if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0)
			throw new FormatException("Not a number of seconds: " + seconds);
		// At 50 frames a second (see Step), 0.1 s gives 5 frames; shorter than half a frame rounds
		// to 0.
		return (int)Math.Round(value / Engine.frameTime);
	}

	static void Step(TouchPhase? phase)
	{
		// The touch lasts for this one frame only and is cleared after it, so later code never
		// sees a stale touch.
		Input.touches = phase == null ? new Touch[0] : new[] { new Touch { phase = phase.Value } };
		Engine.Frame();
		Input.touches = new Touch[0];
		// The throwing animation sends its Shoot event once a second.
		if (++frames % 50 == 0)
		{
			// Only frames run through Step are counted; Engine.Frame called directly does not
			// advance the Shoot clock.
			foreach (ThrowingNinja ninja in Object.FindObjectsOfType<ThrowingNinja>())
				ninja.gameObject.SendMessage("Shoot");
		}
	}

	/// <summary>
	/// The scene's name, the visible texts in scene order and the clips played since last time.
	/// </summary>
	static string Screen()
	{
		List<string> shown = new List<string>();
		foreach (TextMesh text in Object.FindObjectsOfType<TextMesh>())
		{
			// Texts faded to zero alpha are left out, so a label that is fading out disappears
			// from the line once it is fully faded.
			if (text.color.a > 0)
				shown.Add(text.text);
		}
		List<string> clips = new List<string>();
		foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
		{
			clips.AddRange(source.played);
			// Drained on every read, so each line lists only the sounds since the previous
			// command.
			source.played.Clear();
		}
		if (clips.Count > 0)
			shown.Add("sounds: " + string.Join(", ", clips));
		return "[" + Application.loadedLevelName + "] " + string.Join(" | ", shown);
	}

	public static void BuildLoader()
	{
		AddCamera();
		new GameObject("Advertisement").AddComponent<AdvertisementLoader>().id = "banner-ad-unit";
		GameObject sound = new GameObject("Sound");
		SoundManager manager = sound.AddComponent<SoundManager>();
		manager.oneShotSource = sound.AddComponent<AudioSource>();
		manager.bgmSourceGame = sound.AddComponent<AudioSource>();
		manager.bgmSourceMenu = sound.AddComponent<AudioSource>();
		// Both music sources start silent; the menu's music is then faded in from 0 (tests see
		// 0.75 after a second).
		manager.bgmSourceGame.volume = 0;
		manager.bgmSourceMenu.volume = 0;
	}

	public static void BuildMainMenu()
	{
		AddCamera();
		MainMenu menu = new GameObject("Main Menu").AddComponent<MainMenu>();
		menu.fadeTime = 0.5f;
		menu.fadeMaterial = FadeMaterial();
		menu.playButton = AddButton<Button>("Play", 0, 1);
		menu.quitButton = AddButton<Button>("Quit", 0, -1);
		menu.noAdButton = AddButton<Button>("No Ads", 0, -3);
		menu.muteButton = AddMuteButton();
		menu.highscoreLabel = new GameObject("High Score").AddComponent<TextMesh>();
	}

	public static void BuildGame()
	{
		AddCamera();
		Game game = new GameObject("Game").AddComponent<Game>();
		game.highScoreSound = new AudioClip { name = "high score" };
		game.obstacleCacheCount = 3;
		game.scrollSpeed = 5;
		game.distanceBetweenPoints = 1;
		game.distanceBetweenObstacles = 6;
		game.distanceAddedToFirstObstacle = 4;
		game.fadeTime = 0.5f;
		game.fadeMaterial = FadeMaterial();
		game.muteButton = AddMuteButton();

		// The tests pick the block with a random roll of 0.6 and the post with 0.9.
		Obstacle pillar = AddObstacle<Obstacle>(Engine.Prefab("Pillar"), 1, 4);
		VerticalPositionedObstacle block = AddObstacle<VerticalPositionedObstacle>(Engine.Prefab("Block"), 1, 2);
		block.minHeight = -3;
		block.maxHeight = 3;
		block.additionalScrollVelocity = new Vector2(1, 0);
		block.speedsUpOnceSpawnedAnotherObstacle = true;
		ProjectileObstacle star = AddObstacle<ProjectileObstacle>(Engine.Prefab("Star"), 0.5f, 0.2f);
		star.flightVelocity = 4;
		Obstacle post = AddObstacle<Obstacle>(Engine.Prefab("Post"), 1, 2);
		GameObject thrower = Engine.Prefab("Throwing Ninja");
		// Set before parenting; once parented, the thrower moves with the post and is cloned along
		// with it.
		thrower.transform.position = new Vector3(0, 1.5f, 0);
		thrower.transform.parent = post.transform;
		// One state for the thrower's animation to start from.
		thrower.AddComponent<Animation>().states.Add(new AnimationState());
		ThrowingNinja throwing = thrower.AddComponent<ThrowingNinja>();
		throwing.aimingCurve = new AnimationCurve(new Keyframe(0, -20), new Keyframe(5, 20), new Keyframe(10, -20));
		throwing.projectile = star;
		throwing.randomizeStartState = true;
		game.choices = new List<Game.WeightedChoice> {
			new Game.WeightedChoice { weight = 2, prefab = pillar },
			new Game.WeightedChoice { weight = 1, prefab = block },
			new Game.WeightedChoice { weight = 1, prefab = post } };

		GameObject body = AddArt(new GameObject("Ninja"), -5, 3, 1, 1.5f);
		body.AddComponent<Rigidbody2D>();
		body.AddComponent<PolygonCollider2D>();
		// Only the polygon is active at first; a roll swaps it for the circle, and release swaps
		// back.
		body.AddComponent<CircleCollider2D>().enabled = false;
		body.AddComponent<Animator>();
		Ninja ninja = body.AddComponent<Ninja>();
		ninja.jumpSpeed = 5;
		ninja.maxYVelocity = 8;
		ninja.timeForRoll = 0.3f;
		ninja.scoreSound = new AudioClip { name = "score" };
		ninja.deathSound = new AudioClip { name = "death" };
		ninja.deathGroan = new AudioClip { name = "groan" };
		ninja.dash = new AudioClip { name = "dash" };
		ninja.bloodyDeath = new GameObject("Blood").AddComponent<ParticleSystem>();
		foreach (float y in new[] { -5.5f, 5.5f })
		{
			// Height 1 at ±5.5 puts the inner faces at y = ±5, the top and bottom of the view.
			GameObject edge = AddArt(new GameObject(y < 0 ? "Floor" : "Ceiling"), 0, y, 40, 1);
			// Tagged like the obstacles, so the floor and ceiling count as obstacles too.
			edge.tag = "Obstacle";
			edge.AddComponent<Collider2D>();
		}

		GameObject score = AddArt(new GameObject("Score"), 0, 0, 2, 1);
		score.AddComponent<TextMesh>();
		ScoreLabel label = score.AddComponent<ScoreLabel>();
		label.lowScoreColor = white;
		label.highScoreColor = gold;
		label.fadeOutTime = 0.5f;
		ScreenPlacement placement = score.AddComponent<ScreenPlacement>();
		placement.horizontalOrientation = ScreenPlacement.HorizontalOrientation.Center;
		placement.verticalOrientation = ScreenPlacement.VerticalOrientation.Top;
		placement.verticalPivot = ScreenPlacement.VerticalPivot.Top;

		GameObject background = AddArt(new GameObject("Background"), 0, 0, 20, 10);
		background.renderer.sharedMaterial = new Material();
		background.AddComponent<BackgroundParallax>().parallaxDepth = 0.5f;

		GameObject panel = new GameObject("Game Over");
		GameOver over = panel.AddComponent<GameOver>();
		over.header = AddArt(new GameObject("Header"), 0, 2, 6, 1);
		over.body = AddArt(new GameObject("Body"), 0, 0, 6, 3);
		over.footer = AddArt(new GameObject("Footer"), 0, -2, 6, 1);
		over.scoreHeader = new GameObject("Score Header").AddComponent<TextMesh>();
		over.scoreLabel = new GameObject("Final Score").AddComponent<TextMesh>();
		over.highscoreLabel = new GameObject("Best").AddComponent<TextMesh>();
		over.tryAgainButton = AddButton<Button>("Try Again", -1.5f, -2.5f);
		over.menuButton = AddButton<Button>("Menu", 1.5f, -2.5f);
		over.fadeInText = new[] { over.scoreHeader, over.scoreLabel, over.highscoreLabel };
		over.lowScoreColor = white;
		over.highScoreColor = gold;
		over.startMovePosition = new Vector3(0, 10, 0);
		over.moveTime = 0.5f;
		over.openTime = 0.5f;
		over.fadeInTime = 0.5f;
		foreach (Component part in new Component[] { over.header.transform, over.body.transform, over.footer.transform, over.scoreHeader, over.scoreLabel, over.highscoreLabel, over.tryAgainButton, over.menuButton })
			part.transform.parent = panel.transform;
		// The panel's buttons start unclickable, so a click while the panel is still opening does
		// nothing.
		over.tryAgainButton.collider2D.enabled = false;
		over.menuButton.collider2D.enabled = false;
	}

	static void AddCamera()
	{
		// Behind the z = 0 plane that all the art lies in.
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
	}

	static Material FadeMaterial()
	{
		// Opaque black: each scene starts covered and fades in.
		return new Material { color = new Color(0, 0, 0, 1) };
	}

	/// <summary>
	/// Blank art: a renderer of the given size at (x, y).
	/// </summary>
	static GameObject AddArt(GameObject gameObject, float x, float y, float width, float height)
	{
		gameObject.transform.position = new Vector3(x, y, 0);
		gameObject.AddComponent<SpriteRenderer>().size = new Vector3(width, height, 0);
		return gameObject;
	}

	static T AddButton<T>(string name, float x, float y) where T : Button, new()
	{
		GameObject gameObject = AddArt(new GameObject(name), x, y, 2, 1);
		gameObject.AddComponent<Collider2D>();
		T button = gameObject.AddComponent<T>();
		button.mouseDownSound = new AudioClip { name = "click" };
		return button;
	}

	static ToggleButton AddMuteButton()
	{
		ToggleButton mute = AddButton<ToggleButton>("Mute", 7.5f, 4);
		mute.trueSprite = new Sprite { name = "sound off" };
		mute.falseSprite = new Sprite { name = "sound on" };
		return mute;
	}

	static T AddObstacle<T>(GameObject prefab, float width, float height) where T : Obstacle, new()
	{
		AddArt(prefab, 0, 0, width, height).tag = "Obstacle";
		// Obstacles move only by their set velocity; without a zero scale they would fall.
		prefab.AddComponent<Rigidbody2D>().gravityScale = 0;
		prefab.AddComponent<Collider2D>();
		T obstacle = prefab.AddComponent<T>();
		// An obstacle goes once it is 2 units past the left edge; tests expect it beyond
		// -rightEdge - 2.
		obstacle.deathDistance = 2;
		return obstacle;
	}
}
