using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A random source that always rolls the same fraction.
/// </summary>
class Roll : System.Random
{
	readonly double fraction;

	public Roll(double fraction)
	{
		this.fraction = fraction;
	}

	public override double NextDouble()
	{
		return fraction;
	}
}

/// <summary>
/// Starts the player from an empty world and steps it into a run.
/// </summary>
static class Runs
{
	/// <summary>
	/// The player started with these saved values and every roll at roll, up to its main menu.
	/// </summary>
	public static void Begin(int best, int mute, double roll = 0)
	{
		Engine.Reset();
		UnityEngine.Random.source = new Roll(roll);
		PlayerPrefs.SetInt("High Score", best);
		PlayerPrefs.SetInt("Mute", mute);
		PlayerPrefs.Save();
		Player.Start();
		Player.Run("wait 0.1");
	}

	/// <summary>
	/// Play pressed, up to the frame of Game.Start; the ninja is held in the air unless it falls.
	/// </summary>
	public static Ninja Enter(bool falls = false)
	{
		Player.Run("click Play");
		Frames(100, () => Application.loadedLevelName == "Game");
		Ninja ninja = Object.FindObjectOfType<Ninja>();
		if (!falls)
			ninja.rigidbody2D.gravityScale = 0;
		Engine.Frame();
		return ninja;
	}

	/// <summary>
	/// On into the run, once the game has faded in.
	/// </summary>
	public static Ninja Run(bool falls = false)
	{
		Ninja ninja = Enter(falls);
		Frames(100, () => Game.running);
		return ninja;
	}

	/// <summary>
	/// Runs frames until done, or count of them; gives how many ran.
	/// </summary>
	public static int Frames(int count, System.Func<bool> done = null)
	{
		int i = 0;
		for (; i < count && (done == null || !done()); i++)
			Engine.Frame();
		return i;
	}

	public static StringWriter Capture()
	{
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		return output;
	}
}
