/*
 * A singleton kept across scenes that owns three audio sources: one for effects, one each for game
 * and menu music. The mute choice is stored in PlayerPrefs as 1 or 0 and applied to all three
 * sources on Awake and on every set. Music fades run as coroutines that lerp the volume, and each
 * music source keeps a handle to its own fade so a new fade replaces it. Game music fades to 0.75
 * or 0; menu music only fades in.
 */
using System.Collections;
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    public AudioSource oneShotSource;
    public AudioSource bgmSourceGame;
    public AudioSource bgmSourceMenu;

    // The fade running on each music source.
    private IEnumerator gameFade;
    private IEnumerator menuFade;

    public static bool Mute
    {
        get
        {
            GetInstance();
            return PlayerPrefs.GetInt("Mute", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("Mute", value ? 1 : 0);
            // Saving at once keeps the choice even if the app quits before PlayerPrefs would next
            // be written.
            PlayerPrefs.Save();

            // Setting the sources too makes the change affect audio already playing.
            Instance.oneShotSource.mute = value;
            Instance.bgmSourceMenu.mute = value;
            Instance.bgmSourceGame.mute = value;
        }
    }

    public static void PlayClip(AudioClip clip, float volume = 1f)
    {
        // PlayOneShot lets clips overlap on one source, each scaled by volume.
        Instance.oneShotSource.PlayOneShot(clip, volume);
    }

    public static void FadeOutGameBGM(float duration = 1f)
    {
        // Stopping the source's fade in progress cancels it, so two fades never fight over a
        // volume, and a fade of the other source goes on.
        if (Instance.gameFade != null)
            Instance.StopCoroutine(Instance.gameFade);
        Instance.gameFade = Instance.FadeSource(Instance.bgmSourceGame, 0, duration);
        Instance.StartCoroutine(Instance.gameFade);
    }

    public static void FadeInGameBGM(float duration = 1f)
    {
        if (Instance.gameFade != null)
            Instance.StopCoroutine(Instance.gameFade);
        Instance.gameFade = Instance.FadeSource(Instance.bgmSourceGame, 0.75f, duration);
        Instance.StartCoroutine(Instance.gameFade);
    }

    public static void FadeInMenuBGM(float duration = 1f)
    {
        if (Instance.menuFade != null)
            Instance.StopCoroutine(Instance.menuFade);
        Instance.menuFade = Instance.FadeSource(Instance.bgmSourceMenu, 0.75f, duration);
        Instance.StartCoroutine(Instance.menuFade);
    }

    protected override void Awake()
    {
        base.Awake();
        // This keeps the sources, and the music playing, through scene loads.
        DontDestroyOnLoad(gameObject);

        oneShotSource.mute = Mute;
        bgmSourceGame.mute = Mute;
        bgmSourceMenu.mute = Mute;
    }

    private IEnumerator FadeSource(AudioSource source, float target, float duration)
    {
        // Starting from the current volume lets an interrupted fade carry on, e.g. a fade-out
        // stopped at 0.4 and a fade-in then rise from 0.4 to 0.75.
        float initialVolume = source.volume;
        float t = 0;

        // The volume goes from its start value to target over duration seconds.
        while (t <= duration)
        {
            t += Time.deltaTime;
            // Lerp clamps t / duration to 1, so the last step, which passes duration, lands
            // exactly on target; a duration of 0 jumps to target in one frame.
            source.volume = Mathf.Lerp(initialVolume, target, t / duration);
            yield return null;
        }
    }
}
