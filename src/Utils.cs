public static class Utils
{
    /// <summary>
    /// Plays each tween forward or back; fromStart rewinds it first and instant jumps to its end.
    /// </summary>
    public static void PlayTweens(UITweener[] tweens, bool fromStart, bool forward, bool instant)
    {
        foreach (UITweener tween in tweens)
        {
            if (forward)
            {
                tween.PlayForward();
            }
            else
            {
                tween.PlayReverse();
            }
            if (fromStart)
            {
                tween.ResetToBeginning();
            }
            if (instant)
            {
                tween.tweenFactor = forward ? 1f : 0f;
                tween.Sample(tween.tweenFactor, true);
                tween.enabled = false;
            }
        }
    }
}
