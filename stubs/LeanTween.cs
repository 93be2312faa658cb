/*
 * Stand-in for LeanTween: tweens of a float, of a RectTransform's anchored x or y, run linearly by
 * the stand-in engine's frames (Engine.Step): onUpdate each frame, onComplete at the end. A
 * callback may cancel or start tweens.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one linear tween: each Advance adds deltaTime to elapsed, applies the value between from
/// and to, and at full progress removes the tween and calls onComplete.
/// </summary>
public class LTDescr
{
    internal GameObject target;
    internal float from, to, time, elapsed;
    internal bool cancelled;
    internal Action<float> apply;
    private Action onComplete;

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        apply += onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    internal void Advance(float deltaTime)
    {
        elapsed += deltaTime;
        // With time 0.5 and frames of 0.1 s, progress reaches 1 on the fifth frame.
        float progress = Math.Min(1, elapsed / time);
        apply?.Invoke(from + (to - from) * progress);
        if (progress < 1 || cancelled) { return; }
        LeanTween.Tweens.Remove(this);
        onComplete?.Invoke();
    }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> Tweens = new();

    public static LTDescr moveX(RectTransform rectTransform, float to, float time) =>
        Add(rectTransform.gameObject, rectTransform.anchoredPosition.x, to, time,
            x => rectTransform.anchoredPosition = new Vector2(x, rectTransform.anchoredPosition.y));

    public static LTDescr moveY(RectTransform rectTransform, float to, float time) =>
        Add(rectTransform.gameObject, rectTransform.anchoredPosition.y, to, time,
            y => rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, y));

    public static LTDescr value(GameObject gameObject, float from, float to, float time) => Add(gameObject, from, to, time, null);

    /// <summary>Stops every tween of the rect's GameObject, value tweens included.</summary>
    public static void cancel(RectTransform rectTransform)
    {
        foreach (LTDescr tween in Tweens.FindAll(t => t.target == rectTransform.gameObject))
        {
            tween.cancelled = true;
            Tweens.Remove(tween);
        }
    }

    internal static void Advance(float deltaTime)
    {
        foreach (LTDescr tween in Tweens.ToArray())
        {
            if (!tween.cancelled) { tween.Advance(deltaTime); }
        }
    }

    private static LTDescr Add(GameObject target, float from, float to, float time, Action<float> apply)
    {
        LTDescr tween = new() { target = target, from = from, to = to, time = time, apply = apply };
        Tweens.Add(tween);
        return tween;
    }
}
