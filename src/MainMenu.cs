/*
 * Menu controller: Start fades the screen in, shows the saved best if nonzero, wires play, quit,
 * no-ads and mute buttons, starts menu music and enables ads; play fades to black before loading
 * the game scene.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour 
{
	public float fadeTime;
	public Material fadeMaterial;
	public Button playButton;
	public Button quitButton;
	public Button noAdButton;
	public ToggleButton muteButton;
	public TextMesh highscoreLabel;

	void Start () 
	{
		StartCoroutine(FadeIn());

		int highScore = PlayerPrefs.GetInt("High Score", 0);
		// Zero means no score recorded, so the label is hidden, though its text is still set.
		if (highScore == 0)
		{
			highscoreLabel.gameObject.SetActive(false);
		}
		highscoreLabel.text = "High Score: " + highScore.ToString();

		playButton.OnPressDown += (Button trigger) => {
			StartCoroutine(FadeOutAndGoToGame());
			// Disabling both colliders stops further clicks from starting another fade or quitting
			// mid-transition.
			playButton.collider2D.enabled = false;
			quitButton.collider2D.enabled = false;
		};
		quitButton.OnPressDown += (Button trigger) => {
			Application.Quit();
			playButton.collider2D.enabled = false;
			quitButton.collider2D.enabled = false;
		};
		noAdButton.OnPressDown += (Button trigger) => {
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.BelvarioMobile.MyNinjaPremium");
		};

		// Starts from the stored mute state and writes each toggle back.
		muteButton.Value = SoundManager.Mute;
		muteButton.OnToggle += (Button trigger) => {
			SoundManager.Mute = ((ToggleButton)trigger).Value;
		};

		SoundManager.FadeInMenuBGM();

		AdvertisementHandler.EnableAds();
		AdvertisementHandler.ShowAds();
	}

	IEnumerator FadeOutAndGoToGame()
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
		Application.LoadLevel("Game");
	}

	/// <summary>
	/// Unlike Game.FadeIn, this gates nothing; buttons respond during the fade.
	/// </summary>
	IEnumerator FadeIn()
	{
		float time = 0;
		while (time <= fadeTime)
		{
			time += Time.deltaTime;
			Color targetColor = fadeMaterial.color;
			targetColor.a = 1 - (time / fadeTime);
			fadeMaterial.color = targetColor;
			yield return null;
		}
	}
}
