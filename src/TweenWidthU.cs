/*
 * Tweens a RectTransform's width (sizeDelta.x) while keeping its current height. Begin starts from
 * the present width, and a zero or negative duration applies the target width at once.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Width U")]
[RequireComponent(typeof(RectTransform))]
public class TweenWidthU : UITweener
{
	public float from = 100f;
	public float to = 100f;

	RectTransform rectT;
	public RectTransform cachedRectT{
		get{
			if(rectT == null){
				rectT = GetComponent<RectTransform> ();
			}
			return rectT;
		}
	}
	public float value { get { return cachedRectT.sizeDelta.x; } set { cachedRectT.sizeDelta = new Vector2(value, cachedRectT.sizeDelta.y); } }

	/// <summary>
	/// Linear blend; for example, from 100 to 300 at factor 0.25 gives 150.
	/// </summary>
	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenWidthU Begin (RectTransform rectT, float duration, float width)
	{
		TweenWidthU comp = UITweener.Begin<TweenWidthU>(rectT.gameObject, duration);
		comp.from = rectT.sizeDelta.x;
		comp.to = width;

		// Sampling at 1 sets the final width immediately, and disabling stops further updates.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	[ContextMenu("Set 'From' to current value")]
	public override void SetStartToCurrentValue () { from = value; }

	[ContextMenu("Set 'To' to current value")]
	public override void SetEndToCurrentValue () { to = value; }

	[ContextMenu("Assume value of 'From'")]
	void SetCurrentValueToStart () { value = from; }

	[ContextMenu("Assume value of 'To'")]
	void SetCurrentValueToEnd () { value = to; }
}
