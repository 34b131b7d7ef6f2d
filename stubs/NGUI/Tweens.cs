// Stand-in for NGUI's tweeners and 2D sprite animation: tweeners advance on the engine's frames, set the value on the widget and run onFinished at the end; the animation shows nothing.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float delay, duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float factor, elapsed;
    bool forward = true;

    public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

    public void PlayForward() { forward = true; enabled = true; }
    public void PlayReverse() { forward = false; enabled = true; }

    /// <summary>Back to the start of the current direction; the delay counts again.</summary>
    public void ResetToBeginning()
    {
        elapsed = 0f;
        factor = forward ? 0f : 1f;
        Sample(factor);
    }

    public abstract void SetStartToCurrentValue();

    protected abstract void Sample(float f);

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        // The factor moves linearly with time and the tween plays once, unlike NGUI's tweener,
        // which also passes it through an animation curve (ease-in-out by default) and can loop or
        // ping-pong.
        factor = Mathf.Clamp01(factor + (forward ? Time.deltaTime : -Time.deltaTime) / Mathf.Max(duration, 0.0001f));
        Sample(factor);
        if (forward ? factor < 1f : factor > 0f) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    public override void SetStartToCurrentValue() { var w = GetComponent<UIWidget>(); if (w != null) from = w.alpha; }
    /// <summary>
    /// Only a UIWidget fades here, while NGUI's TweenAlpha also fades a UIPanel.
    /// </summary>
    protected override void Sample(float f) { var w = GetComponent<UIWidget>(); if (w != null) w.alpha = from + (to - from) * f; }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    public override void SetStartToCurrentValue() { var w = GetComponent<UIWidget>(); if (w != null) from = w.color; }
    protected override void Sample(float f) { var w = GetComponent<UIWidget>(); if (w != null) w.color = Color.Lerp(from, to, f); }
}

public class TweenHeight : UITweener
{
    public int from = 100, to = 100;

    public override void SetStartToCurrentValue() { var w = GetComponent<UIWidget>(); if (w != null) from = w.height; }
    protected override void Sample(float f) { var w = GetComponent<UIWidget>(); if (w != null) w.height = Mathf.RoundToInt(from + (to - from) * f); }
}

public class UI2DSpriteAnimation : MonoBehaviour
{
    public Sprite[] frames;

    public void Play() { }
    public void Pause() { }
    public void ResetToBeginning() { }
}
