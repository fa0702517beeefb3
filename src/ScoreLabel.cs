/*
 * Shows Game.Score in a TextMesh, coloured by whether Game.HasHighscore holds. Refresh must be
 * called after the score changes, and Hide fades the label out over fadeOutTime.
 */
using System.Collections;
using UnityEngine;

public class ScoreLabel : MonoSingleton<ScoreLabel>
{
    public Color lowScoreColor;
    public Color highScoreColor;
    public float fadeOutTime;
    private TextMesh label;

    protected override void Awake()
    {
        base.Awake();
        label = GetComponent<TextMesh>();
        Refresh();
    }

    public static void Refresh()
    {
        Instance.label.text = Game.Score.ToString();
        Instance.label.color = Game.HasHighscore ? Instance.highScoreColor : Instance.lowScoreColor;
    }

    public static void Hide()
    {
        Instance.StartCoroutine(Instance.FadeOut());
    }

    private IEnumerator FadeOut()
    {
        float timePassed = 0f;

        while (timePassed <= fadeOutTime)
        {
            timePassed += Time.deltaTime;
            // Alpha restarts at 1 and falls linearly; with fadeOutTime 0.5, alpha is 0.5 after
            // 0.25 s.
            label.color = new Color(label.color.r, label.color.g, label.color.b, 1f - timePassed / fadeOutTime);
            yield return null;
        }
    }
}
