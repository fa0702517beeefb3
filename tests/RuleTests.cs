/*
 * Pins down single rules the game jobs rest on. Most tests start the player through the Runs
 * helpers and then overwrite one input, such as the choices, the roll, the scroll speed, the score
 * or the ninja's speed. The others reset Engine and build bare objects by hand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Runs;
using Object = UnityEngine.Object;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests
{
	[Fact]
	public void WeightedPickSplitsTheRollByRunningWeight()
	{
		Begin(0, 0);
		Enter();
		Game game = Game.Instance;
		Obstacle first = game.choices[0].prefab, second = game.choices[1].prefab;
		game.choices = new List<Game.WeightedChoice> {
			new Game.WeightedChoice { weight = 1, prefab = first },
			new Game.WeightedChoice { weight = 3, prefab = second } };
		// The weights total 4. A roll of 0.25 lands at 1, still within the first weight; a roll of
		// 0.26 lands at 1.04, past it.
		UnityEngine.Random.source = new Roll(0.25);
		Assert.Same(first, Game.GetObstacle());
		UnityEngine.Random.source = new Roll(0.26);
		Assert.Same(second, Game.GetObstacle());
	}

	[Fact]
	public void ScoreCarriesTheRestOfTheDistance()
	{
		Begin(0, 0);
		Enter();
		// 0.7 a frame against a spacing of 1: points on frames 2, 3, 5, 6 and 8.
		Game.Instance.scrollSpeed = 35;
		Frames(100, () => Game.running);
		Frames(8);
		// Eight frames cover 5.6 units, giving 5 points, with 0.6 carried over rather than lost.
		Assert.Equal(5, Game.Score);
	}

	[Fact]
	public void ATieWithTheBestIsNoNewBest()
	{
		Begin(3, 0);
		Ninja ninja = Run();
		// Matching the best exactly still gives the plain Score header.
		Game.Score = 3;
		ninja.Die();
		GameOver over = Object.FindObjectOfType<GameOver>();
		Assert.Equal("Score", over.scoreHeader.text);
		Assert.True(over.highscoreLabel.gameObject.activeSelf);
	}

	[Fact]
	public void JumpSetsFallingSpeedAndAddsToRisingSpeedUpToTheMaximum()
	{
		Begin(0, 0);
		Rigidbody2D body = Run().rigidbody2D;
		// With gravity off, only the touch changes speed: falling at -3 becomes 5, rising at 1
		// becomes 6, and rising at 4 would be 9 but stops at 8.
		foreach (float[] speeds in new[] { new[] { -3f, 5f }, new[] { 1f, 6f }, new[] { 4f, 8f } })
		{
			body.gravityScale = 0;
			body.velocity = new Vector2(0, speeds[0]);
			Player.Run("touch 0");
			Assert.Equal(speeds[1], body.velocity.y, 3);
		}
	}

	[Fact]
	public void ScreenPlacementMovesThePivotOntoTheAnchor()
	{
		Engine.Reset();
		new GameObject("Camera").AddComponent<Camera>();
		GameObject box = new GameObject("Box");
		box.transform.position = new Vector3(1, 1, 3);
		box.AddComponent<Renderer>().size = new Vector3(2, 1, 0);
		ScreenPlacement placement = box.AddComponent<ScreenPlacement>();
		Assert.Equal(new[] { 1f, 1f }, new[] { box.transform.position.x, box.transform.position.y });

		placement.horizontalOrientation = ScreenPlacement.HorizontalOrientation.Right;
		placement.horizontalPivot = ScreenPlacement.HorizontalPivot.Right;
		placement.pivotOffset = new Vector2(0.5f, 0);
		placement.verticalOrientation = ScreenPlacement.VerticalOrientation.Bottom;
		placement.verticalPivot = ScreenPlacement.VerticalPivot.Bottom;
		placement.orientationOffset = new Vector2(0, 1);
		placement.Reposition();
		// The box's right edge lands 0.5 in from the view's right edge, its bottom 1 above the
		// view's bottom at -5, and z is kept.
		Assert.Equal(5 * 16f / 9 - 0.5f, box.renderer.bounds.max.x, 3);
		Assert.Equal(-4, box.renderer.bounds.min.y, 3);
		Assert.Equal(3, box.transform.position.z);

		placement.verticalOrientation = ScreenPlacement.VerticalOrientation.None;
		placement.constantSnapping = true;
		box.transform.position = new Vector3(0, 2, 3);
		// A frame with constant snapping re-snaps x, while y, now without a vertical orientation,
		// stays where it was set.
		Engine.Frame();
		Assert.Equal(5 * 16f / 9 - 0.5f, box.renderer.bounds.max.x, 3);
		Assert.Equal(2, box.transform.position.y);

		placement.boundsType = ScreenPlacement.BoundsType.Collider;
		Assert.Throws<NotImplementedException>(() => placement.Reposition());
	}

	[Fact]
	public void InterfaceLookupsRejectAClass()
	{
		Engine.Reset();
		GameObject plain = new GameObject("Plain");
		Assert.Throws<SystemException>(() => plain.GetInterfaces<Ninja>());
		Assert.Throws<SystemException>(() => plain.GetInterface<Ninja>());
		Assert.Throws<SystemException>(() => plain.GetInterfacesInChildren<Ninja>());
		Assert.Throws<SystemException>(() => plain.GetInterfaceInChildren<Ninja>());
	}

	[Fact]
	public void SingletonFallsBackOnResourcesElseLogsAnError()
	{
		var errors = new System.IO.StringWriter();
		Console.SetError(errors);
		Engine.Reset();
		GameObject prefab = Engine.Prefab("Spare");
		prefab.AddComponent<Spare>();
		Engine.resources["Spare"] = prefab;
		// With no Spare in the scene, Instance comes from the prefab in resources as a separate
		// object that is then found in the scene.
		Spare spare = Spare.Instance;
		Assert.NotSame(prefab.GetComponent<Spare>(), spare);
		Assert.Same(spare, Object.FindObjectOfType<Spare>());

		// With neither a scene object nor a resource, Instance is null and an error is written.
		Assert.Null(Missing.Instance);
		Assert.Contains("could not be found in scene or resources", errors.ToString());
	}
}

public class Spare : MonoSingleton<Spare>
{
}

public class Missing : MonoSingleton<Missing>
{
}
