using System.Collections;
using UnityEngine;

public class SoundManager : MonoSingleton<SoundManager>
{
    public AudioSource oneShotSource;
    public AudioSource bgmSourceGame;
    public AudioSource bgmSourceMenu;

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0 so the setting survives restarts; the setter saves at once
    /// and applies it to all three sources.
    /// </summary>
    public static bool Mute
    {
        get
        {
            // Makes sure the singleton exists before the value is read.
            GetInstance();
            return PlayerPrefs.GetInt("Mute", 0) == 1;
        }

        set
        {
            PlayerPrefs.SetInt("Mute", value ? 1 : 0);
            PlayerPrefs.Save();

            Instance.oneShotSource.mute = value;
            Instance.bgmSourceMenu.mute = value;
            Instance.bgmSourceGame.mute = value;
        }
    }

    public static void PlayClip(AudioClip clip, float volume = 1f)
    {
        Instance.oneShotSource.PlayOneShot(clip, volume);
    }

    public static void FadeOutGameBGM(float speed = 1f)
    {
        // Stopping all coroutines cancels any fade in progress, so two fades never fight over a
        // volume.
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.FadeSource(Instance.bgmSourceGame, 0, speed));
    }

    public static void FadeInGameBGM(float speed = 1f)
    {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.FadeSource(Instance.bgmSourceGame, 0.75f, speed));
    }

    public static void FadeInMenuBGM(float speed = 1f)
    {
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.FadeSource(Instance.bgmSourceMenu, 0.75f, speed));
    }

    protected override void Awake()
    {
        base.Awake();
        // Survives scene loads so music and the mute state carry between menu and game.
        DontDestroyOnLoad(gameObject);

        oneShotSource.mute = Mute;
        bgmSourceGame.mute = Mute;
        bgmSourceMenu.mute = Mute;
    }

    private IEnumerator FadeSource(AudioSource source, float target, float speed)
    {
        float initialVolume = source.volume;
        float t = 0;

        // speed is a duration in seconds, not a rate: the volume goes from its start value to
        // target over that time; the last step may overshoot the target slightly.
        while (t <= speed)
        {
            t += Time.deltaTime;
            source.volume = Mathf.Lerp(initialVolume, target, t / speed);
            yield return null;
        }
    }
}
