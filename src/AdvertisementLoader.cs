/*
 * Persists across scene loads, sets up a top smart-banner ad with fade animations and no debug
 * output, then opens the main menu.
 */
using UnityEngine;

public class AdvertisementLoader : MonoBehaviour {
	public string id;

	void Start () {
		DontDestroyOnLoad(gameObject);
		AdvertisementHandler.Instantiate(id, AdvertisementHandler.AdvSize.SMART_BANNER, AdvertisementHandler.AdvOrientation.HORIZONTAL, AdvertisementHandler.Position.TOP, AdvertisementHandler.Position.TOP, false, string.Empty, AdvertisementHandler.AnimationInType.FADE_IN, AdvertisementHandler.AnimationOutType.FADE_OUT, AdvertisementHandler.LevelOfDebug.NONE);
		Application.LoadLevel("Main Menu");
	}
}
