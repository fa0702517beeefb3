/*
 * Runs one play session: FadeIn gates the static running flag, Update turns scrolled distance into
 * score, and obstacles form a chain appended past the last one's right edge from weighted-random
 * prefabs and removed from the front. End freezes animation, saves a beaten high score, stops
 * scrolling and shows the game-over panel. Every Score change refreshes ScoreLabel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoSingleton<Game> 
{
	[System.Serializable]
	public class WeightedChoice
	{
		public float weight;
		public Obstacle prefab;
	}

	/// <summary>
	/// Shared gate: FadeIn holds it false until the fade finishes, End clears it, and Update
	/// returns early while it is false.
	/// </summary>
	public static bool running;

	public AudioClip highScoreSound;
	public int obstacleCacheCount;
	public float scrollSpeed;
	public float distanceBetweenPoints;
	public float distanceBetweenObstacles;
	public float distanceAddedToFirstObstacle;
	public float fadeTime;
	public Material fadeMaterial;
	public ToggleButton muteButton;
	public List<WeightedChoice> choices;

	private float distanceToNextPoint;
	/// <summary>
	/// Score and highScore are static and outlive scene reloads, so Start resets Score and re-reads
	/// highScore.
	/// </summary>
	private static int _score;
	public static int highScore = 0;

	private List<Obstacle> obstacles;

	public static bool HasHighscore
	{
		get
		{
			// Strictly greater, so only tying the stored best does not count as a high score.
			return Score > highScore;
		}
	}

	public static int Score
	{
		get 
		{
			return _score;
		}
		set
		{
			_score = value;
			ScoreLabel.Refresh();
		}
	}
	
	void Start () 
	{
		obstacles = new List<Obstacle>();
		// Pre-builds the chain, the first obstacle just beyond the camera's right edge and each
		// later one after the previous.
		for (int i=0; i < obstacleCacheCount; i++)
		{
			SpawnAnotherObstacle();
		}

		Score = 0;
		StartCoroutine(FadeIn());

		highScore = PlayerPrefs.GetInt("High Score", 0);

		muteButton.Value = SoundManager.Mute;
		muteButton.OnToggle += (Button trigger) => {
			SoundManager.Mute = ((ToggleButton)trigger).Value;
		};

		SoundManager.FadeInGameBGM();
	}

	void Update () 
	{
		if (!running)
			return;

		distanceToNextPoint += Time.deltaTime * scrollSpeed;
		// Example: distanceBetweenPoints 2, scrollSpeed 5, a 0.5 s frame adds 2.5, scoring one
		// point and carrying 0.5; a frame never scores more than one point.
		if (distanceToNextPoint > distanceBetweenPoints)
		{
			distanceToNextPoint -= distanceBetweenPoints;
			Score++;

			// Plays once, on the point that first passes the stored best.
			if (Score == highScore + 1)
				SoundManager.PlayClip(highScoreSound);
		}
	}

	public static void RemoveFirstObstacle()
	{
		// The list must be non-empty, or indexing 0 throws.
		Obstacle firstObstacle = Instance.obstacles[0];
		Instance.obstacles.RemoveAt(0);
		Destroy(firstObstacle.gameObject);
	}

	public static void SpawnAnotherObstacle()
	{
		Vector3 spawnPosition;
		if (Instance.obstacles.Count > 0)
		{
			// Each new obstacle starts distanceBetweenObstacles past the previous obstacle's right
			// bound.
			spawnPosition = new Vector3(Instance.obstacles[Instance.obstacles.Count-1].GetBounds().max.x + Instance.distanceBetweenObstacles, 0, 0);
		}
		else
		{
			spawnPosition = Camera.main.ViewportToWorldPoint(new Vector3(1,0.5f,0.5f));
			spawnPosition.z = 0;
			spawnPosition.x += Instance.distanceAddedToFirstObstacle;
		}

		spawnPosition.y = 0;
		Obstacle newObstacle = (Obstacle)Instantiate(GetObstacle(), spawnPosition, Quaternion.identity);
		// Moved right by half its bounds width, so a center-pivoted obstacle's left edge lands on
		// the spawn point.
		newObstacle.transform.position += Vector3.right * newObstacle.GetBounds().extents.x;
		Instance.obstacles.Add(newObstacle);
	}

	public static void End()
	{
		Stoppable.StopAll();

		foreach (Animator animator in FindObjectsOfType<Animator>())
		{
			animator.speed = 0;
		}
		foreach (Animation animation in FindObjectsOfType<Animation>())
		{
			animation.Stop();
		}

		// Checked before anything resets Score; saved only when strictly beaten.
		if (HasHighscore)
		{
			PlayerPrefs.SetInt("High Score", Score);
			PlayerPrefs.Save();
		}

		Instance.scrollSpeed = 0;

		running = false;
		SoundManager.FadeOutGameBGM();
		ScoreLabel.Hide();
		GameOver.Show();
	}

	/// <summary>
	/// Roulette pick: weights 1 and 3 total 4; a roll of 2.5 passes the first (cumulative 1) and
	/// returns the second (cumulative 4).
	/// </summary>
	public static Obstacle GetObstacle()
	{
		float totalWeight = 0f;
		foreach (WeightedChoice choice in Instance.choices)
		{
			totalWeight += choice.weight;
		}

		float choiceValue = Random.Range(0f, totalWeight);
		float currentWeight = 0f;
		foreach (WeightedChoice choice in Instance.choices)
		{
			currentWeight += choice.weight;
			if (currentWeight >= choiceValue)
				return choice.prefab;
		}
		// Fallback if rounding leaves the roll above the final sum; an empty list throws here.
		return Instance.choices[0].prefab;
	}

	public IEnumerator FadeOutAndGoToMenu()
	{
		float time = 0;
		while (time <= fadeTime)
		{
			time += Time.deltaTime;
			Color targetColor = fadeMaterial.color;
			targetColor.a = time / fadeTime;
			fadeMaterial.color = targetColor;
			yield return null;
		}
		Application.LoadLevel("Main Menu");
	}

	public IEnumerator FadeIn()
	{
		// Score and scrolling stay paused for the whole fade.
		running = false;
		float time = 0;
		while (time <= fadeTime)
		{
			time += Time.deltaTime;
			Color targetColor = fadeMaterial.color;
			targetColor.a = 1 - (time / fadeTime);
			fadeMaterial.color = targetColor;
			yield return null;
		}
		running = true;
	}
}
