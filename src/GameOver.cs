/*
 * Game-over panel: Awake wires both buttons and hides it; Show fills score text and color from
 * Game, resets the closed pose and starts OpenScroll, which slides the panel in, unrolls the body
 * while keeping the footer under it, fades in the text and only then enables the buttons.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoSingleton<GameOver> 
{
	public TextMesh scoreHeader;
	public TextMesh scoreLabel;
	public TextMesh highscoreLabel;
	public Color lowScoreColor;
	public Color highScoreColor;
	public Vector3 startMovePosition;
	public Vector3 endMovePosition;
	public float moveTime;
	public float openTime;
	public float fadeInTime;
	public GameObject header;
	public GameObject body;
	public GameObject footer;
	public Button tryAgainButton;
	public Button menuButton;
	public TextMesh[] fadeInText;

	protected override void Awake()
	{
		base.Awake();
		menuButton.OnPressDown += (Button trigger) => {
			Game.Instance.StartCoroutine(Game.Instance.FadeOutAndGoToMenu());
		};
		tryAgainButton.OnPressDown += (Button trigger) => {
			// Reloading the current level restarts the session from Game.Start.
			Application.LoadLevel(Application.loadedLevel);
		};
		// Hidden after wiring; Awake has already registered the instance, so Show can reactivate
		// it.
		gameObject.SetActive(false);
	}

	public IEnumerator OpenScroll ()
	{
		float timePassed = 0;
		while (timePassed <= moveTime)
		{
			timePassed += Time.deltaTime;
			transform.position = Vector3.Lerp(startMovePosition, endMovePosition, timePassed / moveTime);
			yield return null;
		}

		timePassed = 0;
		while (timePassed <= openTime)
		{
			timePassed += Time.deltaTime;
			body.transform.localScale = Vector3.Lerp(new Vector3(1,0,1), Vector3.one, timePassed / openTime);
			// Footer tracks the body's bottom edge each frame as it grows.
			footer.transform.position = new Vector3(header.transform.position.x, body.renderer.bounds.min.y + 0.0625f, header.transform.position.z);
			yield return null;
		}

		timePassed = 0;
		while (timePassed <= fadeInTime)
		{
			timePassed += Time.deltaTime;
			foreach (TextMesh singleText in fadeInText)
			{
				singleText.color = new Color(singleText.color.r, singleText.color.g, singleText.color.b, timePassed / fadeInTime);
			}
			yield return null;
		}

		// Enabled only after every animation step has finished.
		menuButton.collider2D.enabled = true;
		tryAgainButton.collider2D.enabled = true;
	}

	public static void Show ()
	{
		// End saves a record but leaves Game.highScore unchanged, so HasHighscore stays true here
		// and drives color, header and hiding of the best label.
		Instance.scoreLabel.color = Game.HasHighscore ? Instance.highScoreColor : Instance.lowScoreColor;
		Instance.scoreLabel.text = Game.Score.ToString();
		Instance.scoreHeader.text = Game.HasHighscore ? "Highscore" : "Score";
		Instance.highscoreLabel.text = "High Score: " + Game.highScore.ToString();
		Instance.highscoreLabel.gameObject.SetActive(!Game.HasHighscore);
		Instance.transform.position = Instance.startMovePosition;

		foreach (TextMesh singleText in Instance.fadeInText)
		{
			singleText.color = new Color(singleText.color.r, singleText.color.g, singleText.color.b, 0);
		}

		// Collapsed to zero height so the first OpenScroll frame matches.
		Instance.body.transform.localScale = new Vector3(1,0,1);
		Instance.footer.transform.position = new Vector3(Instance.header.transform.position.x, Instance.body.renderer.bounds.min.y + 0.0625f, Instance.header.transform.position.z);

		Instance.gameObject.SetActive(true);
		Instance.StartCoroutine(Instance.OpenScroll());
	}
}
