// Working replacement of the LeanTween plug-in (only the calls X-Sketch makes): alpha tweens of
// GUI rectangles, driven frame by frame by a LeanTween component on a hidden GameObject.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only two ease types exist here, while LeanTween's LeanTweenType has many more, such as
/// easeInQuad.
/// </summary>
public enum LeanTweenType { linear, easeOutQuad }

public class LTRect
{
    public float alpha = 1f;
    private Rect m_Rect;

    public LTRect(float x, float y, float width, float height) { m_Rect = new Rect(x, y, width, height); }

    public void setAlpha(float alpha) { this.alpha = alpha; }

    // drawing with the rect draws at its alpha
    public Rect rect
    {
        get
        {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
            return m_Rect;
        }
    }
}

public class LTDescr
{
    internal LTRect target;
    internal float from, to, time, startTime;
    internal LeanTweenType ease = LeanTweenType.linear;

    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
}

public class LeanTween : MonoBehaviour
{
    private static readonly List<LTDescr> s_Tweens = new List<LTDescr>();
    private static LeanTween s_Driver;

    public static LTDescr alpha(LTRect ltRect, float to, float time)
    {
        if (s_Driver == null) s_Driver = new GameObject("~LeanTween").AddComponent<LeanTween>();
        LTDescr tween = new LTDescr { target = ltRect, from = ltRect.alpha, to = to, time = time, startTime = Time.time };
        s_Tweens.Add(tween);
        return tween;
    }

    public static bool isTweening(LTRect ltRect)
    {
        return s_Tweens.Exists(t => t.target == ltRect);
    }

    private void Update()
    {
        foreach (LTDescr tween in s_Tweens.ToArray())
        {
            float t = Mathf.Clamp01((Time.time - tween.startTime) / tween.time);
            float e = tween.ease == LeanTweenType.easeOutQuad ? 1f - (1f - t) * (1f - t) : t;
            tween.target.alpha = tween.from + (tween.to - tween.from) * e;
            if (t >= 1f) s_Tweens.Remove(tween);
        }
    }
}
