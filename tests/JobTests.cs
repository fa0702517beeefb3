/*
 * Drives the whole game through its scenes, one behaviour per test. Runs.Begin resets Engine,
 * saves the best score and mute flag, and fixes every random roll. Player.Run then steps time with
 * "wait", presses buttons with "click" and touches with "touch". Its returned line starts with the
 * loaded scene in brackets and can add on-screen text and the sounds played, which the asserts
 * compare. Frames steps Engine one frame of 0.02 s at a time until a condition holds. Every test
 * starts by resetting the shared static engine state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Runs;
using Object = UnityEngine.Object;

/// <summary>
/// One test a job, through the player's scenes and the stand-in's frames.
/// </summary>
public class JobTests
{
	/// <summary>
	/// About 8.889, that is 5 × 16 / 9; the tests take it as the x of the view's right edge and its
	/// negative as the left edge.
	/// </summary>
	static readonly float rightEdge = 5 * 16f / 9;

	[Fact]
	public void StartKeepsTheLoaderSetsUpTheBannerAndOpensTheMenu()
	{
		// Captured before Begin, so lines written while the loader and banner start land in the
		// writer.
		var output = Capture();
		Begin(0, 0);
		Assert.Equal("Main Menu", Application.loadedLevelName);
		Assert.True(Object.FindObjectOfType<AdvertisementLoader>());
		Assert.Contains("Banner banner-ad-unit shown: SMART_BANNER, HORIZONTAL, TOP", output.ToString());
	}

	[Fact]
	public void MenuFadesInWithItsMusicAndShowsTheBestOnceThereIsOne()
	{
		Begin(0, 0);
		// With a saved best of 0, the menu line has no score text.
		Assert.Equal("[Main Menu] ", Player.Run("wait 0.1"));
		Begin(12, 0);
		MainMenu menu = Object.FindObjectOfType<MainMenu>();
		// Begin has only waited 0.1 s, so the fade is still mostly opaque; a second later it has
		// cleared and the menu music is at 0.75.
		Assert.InRange(menu.fadeMaterial.color.a, 0.5f, 1);
		Assert.Equal("[Main Menu] High Score: 12", Player.Run("wait 1"));
		Assert.True(menu.fadeMaterial.color.a <= 0);
		Assert.Equal(0.75f, SoundManager.Instance.bgmSourceMenu.volume, 3);
	}

	[Fact]
	public void PlayFadesOutIntoTheGameAndAnswersOnlyOnce()
	{
		Begin(0, 0);
		MainMenu menu = Object.FindObjectOfType<MainMenu>();
		Player.Run("click Play");
		// Once Play is taken, later presses get no answer: Quit neither answers nor quits.
		Assert.Equal("[Main Menu] ", Player.Run("click Quit"));
		Assert.False(Engine.quit);
		// 0.4 s after Play the menu is still up behind a nearly opaque fade, and 0.2 s later the
		// game has loaded.
		Assert.StartsWith("[Main Menu]", Player.Run("wait 0.4"));
		Assert.InRange(menu.fadeMaterial.color.a, 0.8f, 1);
		Assert.StartsWith("[Game]", Player.Run("wait 0.2"));
		// Pressed before the menu music had faded in: the game music's fade leaves that fade going on.
		Player.Run("wait 0.4");
		Assert.Equal(0.75f, SoundManager.Instance.bgmSourceMenu.volume, 3);
	}

	[Fact]
	public void QuitQuits()
	{
		Begin(0, 0);
		Player.Run("click Quit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void NoAdsOpensTheStorePage()
	{
		var output = Capture();
		Begin(0, 0);
		Player.Run("click No Ads");
		Assert.Contains("Opening https://play.google.com/store/apps/details?id=", output.ToString());
	}

	[Fact]
	public void MuteShowsFlipsSavesAndHoldsAfterARestart()
	{
		Begin(0, 0);
		SpriteRenderer sprite = Object.FindObjectOfType<ToggleButton>().GetComponent<SpriteRenderer>();
		Assert.Equal("sound on", sprite.sprite.name);
		Assert.Equal("[Main Menu] sounds: click", Player.Run("click Mute"));
		Assert.Equal("sound off", sprite.sprite.name);
		SoundManager sound = SoundManager.Instance;
		Assert.True(sound.oneShotSource.mute && sound.bgmSourceGame.mute && sound.bgmSourceMenu.mute);

		// Restarted without Begin, so the saved Mute value is kept rather than overwritten.
		Engine.Reset();
		Player.Start();
		Player.Run("wait 0.1");
		Assert.Equal("sound off", Object.FindObjectOfType<ToggleButton>().GetComponent<SpriteRenderer>().sprite.name);
		Enter();
		sprite = Object.FindObjectOfType<ToggleButton>().GetComponent<SpriteRenderer>();
		Assert.Equal("sound off", sprite.sprite.name);
		Assert.Equal("[Game] 0", Player.Run("click Mute"));
		Assert.Equal("sound on", sprite.sprite.name);
		sound = SoundManager.Instance;
		Assert.False(sound.oneShotSource.mute || sound.bgmSourceGame.mute || sound.bgmSourceMenu.mute);
		// The default of 1 would show here if unmuting had saved nothing.
		Assert.Equal(0, PlayerPrefs.GetInt("Mute", 1));
	}

	[Fact]
	public void ObstaclesQueueScrollAskForOneMoreAndGoPastTheLeftEdge()
	{
		// Every pick is the block, which takes -3 + 0.6 * 6 for its height.
		Begin(0, 0, 0.6);
		Enter();
		Obstacle[] queued = Object.FindObjectsOfType<Obstacle>();
		Assert.Equal(3, queued.Length);
		// Three obstacles are queued before the first frame: the first starts 4 past the right
		// edge, and each later one starts 6 past the end of the one before.
		Assert.Equal(rightEdge + 4, queued[0].GetBounds().min.x, 3);
		Assert.Equal(queued[0].GetBounds().max.x + 6, queued[1].GetBounds().min.x, 3);
		Assert.Equal(queued[1].GetBounds().max.x + 6, queued[2].GetBounds().min.x, 3);
		Engine.Frame();
		Assert.Equal(0.6f, queued[0].transform.position.y, 3);
		Assert.Equal(-5, queued[0].rigidbody2D.velocity.x, 3);

		// When a fourth obstacle appears, the first is within 0.2 of the right edge, and the
		// scroll has sped up from 5 to 6; five more frames still give only four.
		Frames(200, () => Object.FindObjectsOfType<Obstacle>().Length > 3);
		Assert.InRange(queued[0].transform.position.x, rightEdge - 0.2f, rightEdge);
		Assert.Equal(-6, queued[0].rigidbody2D.velocity.x, 3);
		Frames(5);
		Assert.Equal(4, Object.FindObjectsOfType<Obstacle>().Length);

		// The loop stops on the frame the first obstacle is destroyed, which is when it is just
		// over 2 past the left edge.
		Frames(500, () => !queued[0]);
		Assert.InRange(queued[0].transform.position.x, -rightEdge - 2.2f, -rightEdge - 2);
		// Two removals destroy the second obstacle but not the third; the extra frame lets the
		// destruction take effect before the checks.
		Game.RemoveFirstObstacle();
		Game.RemoveFirstObstacle();
		Engine.Frame();
		Assert.False(queued[1]);
		Assert.True(queued[2]);
	}

	[Fact]
	public void ScoreCountsTheDistanceAndTurnsHighPastTheBest()
	{
		Begin(2, 0);
		Run();
		TextMesh label = Object.FindObjectOfType<ScoreLabel>().GetComponent<TextMesh>();
		Frames(100, () => Game.Score == 2);
		Assert.Equal("2", label.text);
		Assert.Equal(1, label.color.g);
		// The expected line is built before the wait runs, so it uses the score from before. 50
		// frames × 0.02 s × speed 5 add 5 points. Passing the best plays the high score sound and
		// drops the label's green from 1 to 0.8.
		Assert.Equal("[Game] " + (Game.Score + 5) + " | sounds: high score", Player.Run("wait 1"));
		Assert.Equal(0.8f, label.color.g);
	}

	[Fact]
	public void TouchesJumpOnReleaseAndRollWhileHeldOnlyInARun()
	{
		Begin(0, 0);
		// Before the run starts, a touch gives no jump.
		Ninja ninja = Enter(true);
		Animator animator = ninja.GetComponent<Animator>();
		Assert.Equal("[Game] 0", Player.Run("touch 0"));
		Assert.False(animator.GetBool("Leg"));

		Frames(100, () => Game.running);
		Assert.EndsWith("sounds: dash", Player.Run("touch 0"));
		Assert.True(animator.GetBool("Leg"));
		Assert.Equal(5, ninja.rigidbody2D.velocity.y, 3);

		// A touch held for 10 frames is not yet a roll, but by frame 16 it is: gravity drops to
		// 0.4 and the circle collider replaces the polygon one. Releasing undoes all of it on the
		// next frame.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
		Frames(10);
		Assert.Equal(1, ninja.rigidbody2D.gravityScale);
		Frames(6);
		Assert.Equal(0.4f, ninja.rigidbody2D.gravityScale);
		Assert.True(ninja.GetComponent<CircleCollider2D>().enabled);
		Assert.False(ninja.GetComponent<PolygonCollider2D>().enabled);
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended } };
		Engine.Frame();
		Assert.Equal(1, ninja.rigidbody2D.gravityScale);
		Assert.False(ninja.GetComponent<CircleCollider2D>().enabled);
		Assert.True(ninja.GetComponent<PolygonCollider2D>().enabled);
		Assert.False(animator.GetBool("Leg"));
	}

	[Fact]
	public void TouchingAnObstacleEndsTheRun()
	{
		// Every pick carries a throwing ninja.
		Begin(1, 0, 0.9);
		Ninja ninja = Run(true);
		Assert.Contains("death, groan", Player.Run("wait 2"));
		Assert.False(Game.running);
		Assert.True(ninja.bloodyDeath.isPlaying);
		// Death removes the Rigidbody2D from the ninja and from every obstacle, freezes the
		// Animator and stops every Animation.
		Assert.False(ninja.rigidbody2D);
		Assert.All(Object.FindObjectsOfType<Obstacle>(), o => Assert.False(o.rigidbody2D));
		Assert.Equal(0, ninja.GetComponent<Animator>().speed);
		Assert.NotEmpty(Object.FindObjectsOfType<Animation>());
		Assert.All(Object.FindObjectsOfType<Animation>(), a => Assert.False(a.isPlaying));
		Assert.True(Game.Score > 1);
		// Beating the saved best of 1 stores the score as High Score.
		Assert.Equal(Game.Score, PlayerPrefs.GetInt("High Score", 0));
		Assert.Equal(0, SoundManager.Instance.bgmSourceGame.volume, 3);
		Assert.True(Object.FindObjectOfType<ScoreLabel>().GetComponent<TextMesh>().color.a <= 0);
		Assert.True(Object.FindObjectOfType<GameOver>());
	}

	[Fact]
	public void GameOverShowsTheScoreThenTriesAgainOrGoesToTheMenu()
	{
		Begin(100, 0);
		Run(true);
		Assert.Null(Object.FindObjectOfType<GameOver>());
		Player.Run("wait 1");
		GameOver over = Object.FindObjectOfType<GameOver>();
		// This first Try Again comes while the panel is new; two seconds later the panel still
		// shows, with the plain Score header because 100 was not beaten.
		Player.Run("click Try Again");
		Assert.Equal("[Game] Score | " + Game.Score + " | High Score: 100", Player.Run("wait 2"));
		Assert.Equal(1, over.scoreLabel.color.g);
		Player.Run("click Try Again");
		Engine.Frame();
		Assert.False(over);
		Assert.Equal(0, Game.Score);

		// With a best of 0, the run's score becomes the new best, so the header reads Highscore
		// and the label's green drops to 0.8.
		Begin(0, 0);
		Run(true);
		string line = Player.Run("wait 3");
		Assert.StartsWith("[Game] Highscore | " + Game.Score + " | sounds", line);
		Assert.Equal(0.8f, Object.FindObjectOfType<GameOver>().scoreLabel.color.g);
		Player.Run("click Menu");
		Assert.Equal("[Main Menu] High Score: " + Game.Score, Player.Run("wait 1.5"));
	}

	[Fact]
	public void ThrowingNinjaThrowsAlongItsCurveOnlyWithinReachDuringARun()
	{
		// Every pick carries a throwing ninja, its clock starting at 9.
		Begin(0, 0, 0.9);
		Enter();
		ThrowingNinja thrower = Object.FindObjectOfType<ThrowingNinja>();
		thrower.aimingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(100, -100));
		int frames = Frames(100, () => Game.running);
		// Before the thrower has come within the right edge, Shoot makes nothing.
		thrower.gameObject.SendMessage("Shoot");
		Assert.Empty(Object.FindObjectsOfType<ProjectileObstacle>());

		frames += Frames(100, () => thrower.transform.position.x <= rightEdge);
		thrower.gameObject.SendMessage("Shoot");
		ProjectileObstacle star = Assert.Single(Object.FindObjectsOfType<ProjectileObstacle>());
		Assert.Equal(thrower.transform.position.x, star.transform.position.x, 3);
		Engine.Frame();
		// Expected aim in degrees is 180 + 9 + 0.02 for each counted frame; for example, 60 frames
		// give 190.2°. The throw of speed 4 in that direction is added to the scroll of -5 in x.
		double aim = (180 + 9 + frames * 0.02) * Math.PI / 180;
		Assert.Equal(-5 + 4 * Math.Cos(aim), star.rigidbody2D.velocity.x, 3);
		Assert.Equal(4 * Math.Sin(aim), star.rigidbody2D.velocity.y, 3);
		Frames(500, () => !star);
		Assert.False(star);
		Assert.True(star.transform.position.x < -rightEdge - 2);

		// After the ninja dies, Shoot makes nothing even within reach.
		Object.FindObjectOfType<Ninja>().Die();
		thrower.gameObject.SendMessage("Shoot");
		Assert.Empty(Object.FindObjectsOfType<ProjectileObstacle>());
	}

	[Fact]
	public void BackgroundScrollsByDepthAndHalfTheSpeedAndWraps()
	{
		Begin(0, 0);
		Enter();
		Material material = Object.FindObjectOfType<BackgroundParallax>().renderer.material;
		Frames(100, () => Game.running);
		Assert.Equal(0, material.GetTextureOffset("_MainTex").x);
		// 0.02 s over a width of 10, at depth 0.5 and half of 5.
		Engine.Frame();
		Assert.Equal(0.0025f, material.GetTextureOffset("_MainTex").x, 1e-5f);
		// At a speed of 200, each frame moves 0.02 × 100 × 0.5 / 10 = 0.1, so ten frames add
		// exactly 1, which wraps away and leaves 0.0025.
		Game.Instance.scrollSpeed = 200;
		Frames(10);
		Assert.Equal(0.0025f, material.GetTextureOffset("_MainTex").x, 1e-4f);
	}

	[Fact]
	public void ScoreLabelIsPlacedAtTheTopCentre()
	{
		Begin(0, 0);
		Enter();
		Bounds label = Object.FindObjectOfType<ScoreLabel>().renderer.bounds;
		Assert.Equal(0, label.center.x, 3);
		// The label's top sits on the view's top edge at y 5.
		Assert.Equal(5, label.max.y, 3);
	}

	[Fact]
	public void InterfacesAreFoundOnAnObjectAndItsChildren()
	{
		Begin(0, 0, 0.9);
		Enter();
		GameObject post = Object.FindObjectOfType<Obstacle>().gameObject;
		// With a roll of 0.9 the obstacle has a thrower as a child. On the object itself only the
		// Obstacle is found; with children included, the Obstacle comes before the ThrowingNinja.
		Assert.Single(post.GetInterfaces<IStoppable>());
		Assert.IsType<Obstacle>(post.GetInterface<IStoppable>());
		Assert.Equal(new[] { typeof(Obstacle), typeof(ThrowingNinja) }, post.GetInterfacesInChildren<IStoppable>().Select(s => s.GetType()));
		Assert.IsType<Ninja>(Object.FindObjectOfType<Ninja>().gameObject.GetInterfaceInChildren<IStoppable>());
		Assert.Null(Camera.main.gameObject.GetInterface<IStoppable>());
	}

	[Fact]
	public void SingletonIsTheLastOneAwoken()
	{
		Engine.Reset();
		new GameObject("First").AddComponent<Solo>();
		Solo second = new GameObject("Second").AddComponent<Solo>();
		// Each AddComponent wakes its Solo, and the second one to wake becomes Instance.
		Assert.Same(second, Solo.Instance);
	}
}

public class Solo : MonoSingleton<Solo>
{
}
