// Stand-in for NGUI's tweens: UITweener and the tweens this game uses, driven in real time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class RealTime
{
    public static float deltaTime => Time.unscaledDeltaTime;
}

/// <summary>
/// Moves a factor between 0 and 1 over duration, through animationCurve, and calls the finished
/// callbacks when it reaches the end it is heading for.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public AnimationCurve animationCurve = new AnimationCurve();
    public float duration = 1f;
    public float tweenFactor;
    int direction = 1;
    List<Action> onFinished = new List<Action>();

    public void AddOnFinished(Action callback)
    {
        this.onFinished.Add(callback);
    }

    void Update()
    {
        // This stub always advances by unscaled time; NGUI's UITweener does so only while
        // ignoreTimeScale is set, so a zero Time.timeScale does not stop these tweens.
        this.tweenFactor = Mathf.Clamp01(this.tweenFactor + (this.duration > 0 ? RealTime.deltaTime / this.duration : 1f) * this.direction);
        bool isFinished = this.direction > 0 ? this.tweenFactor >= 1 : this.tweenFactor <= 0;
        this.Sample(this.tweenFactor, isFinished);
        // Each tween here plays once with no start delay, whereas NGUI's UITweener also offers a
        // delay and loop and ping-pong styles.
        if (isFinished)
        {
            this.enabled = false;
            foreach (Action callback in this.onFinished.ToArray())
            {
                callback();
            }
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        this.OnUpdate(this.animationCurve.Evaluate(factor), isFinished);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void PlayForward()
    {
        this.direction = 1;
        this.enabled = true;
    }

    public void PlayReverse()
    {
        this.direction = -1;
        this.enabled = true;
    }

    public void ResetToBeginning()
    {
        this.tweenFactor = this.direction < 0 ? 1 : 0;
        this.Sample(this.tweenFactor, false);
    }

    public void PlayFromStart()
    {
        this.direction = 1;
        this.ResetToBeginning();
        this.enabled = true;
    }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
        comp.duration = duration;
        comp.PlayFromStart();
        return comp;
    }

    public virtual void SetStartToCurrentValue()
    {
    }

    public virtual void SetEndToCurrentValue()
    {
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.transform.localPosition = this.from * (1f - factor) + this.to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.transform.localScale = this.from * (1f - factor) + this.to * factor;
    }
}

/// <summary>
/// Fades the Image or Text, or else the CanvasGroup, that it sits on.
/// </summary>
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        float alpha = this.from * (1f - factor) + this.to * factor;
        Graphic graphic = this.GetComponent<Graphic>();
        if (graphic != null)
        {
            graphic.color.a = alpha;
        }
        else
        {
            this.GetComponent<CanvasGroup>().alpha = alpha;
        }
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.GetComponent<Graphic>().color = new Color(this.from.r + (this.to.r - this.from.r) * factor, this.from.g + (this.to.g - this.from.g) * factor, this.from.b + (this.to.b - this.from.b) * factor, this.from.a + (this.to.a - this.from.a) * factor);
    }
}

public class TweenOrthoSize : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        this.GetComponent<Camera>().orthographicSize = this.from * (1f - factor) + this.to * factor;
    }
}
