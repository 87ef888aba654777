/*
 * Tweens a number shown in a sibling Text by interpolating between from and to and writing the
 * floored integer on each update. Begin takes the text's current number as the start value. A zero
 * or negative duration jumps straight to the end value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[AddComponentMenu("NGUI/Tween/Tween Number")]
public class TweenNumber : UITweener
{
    Text txt;
    public Text cachedTxt{
        get{
            if(txt == null){
                txt = GetComponent<Text>();
            }
            return txt;
        }
    }

    public float currentVal = 0;
    public float from = 100;
    public float to = 100;

    public float value {
        get {
            return currentVal;
        }
        set
        {
            currentVal = value;
            // Floors rather than rounds, so 149.9 shows "149" while currentVal keeps the fraction.
            cachedTxt.text = Mathf.FloorToInt(value).ToString();
        }
    }     

    protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    static public TweenNumber Begin (Text txt, float duration, float toVal)
    {
		// The text must parse as a number, or Parse throws before any tween is set up.
		float current = float.Parse(txt.text);
		TweenNumber comp = UITweener.Begin<TweenNumber>(txt.gameObject, duration);
		comp.from = current;
		comp.to = toVal;

		// With no duration, it samples the end value once and stays disabled.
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
