/*
 * Drives an Image's fillAmount through the UITweener factor, looking up the Image on first access
 * and caching it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweens an Image's fillAmount.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Image Fill")]
[RequireComponent(typeof(Image))]
public class TweenImageFill : UITweener
{
    public float from = 0f;
    public float to = 1f;

    Image image;
    public Image cachedImage
    {
        get
        {
            if (image == null)
            {
                image = GetComponent<Image>();
            }
            return image;
        }
    }

    public float value { get { return cachedImage.fillAmount; } set { cachedImage.fillAmount = value; } }

    /// <summary>
    /// The fill is linear in the factor it receives: from 0 and to 1 with a factor of 0.25 gives a
    /// fill of 0.25, and from 1 and to 0 gives 0.75.
    /// </summary>
    protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

    public override void SetStartToCurrentValue() { from = value; }

    public override void SetEndToCurrentValue() { to = value; }
}
