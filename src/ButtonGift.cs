/*
 * Holds the gift button's alpha tween for the menu code.
 */
using UnityEngine;

public class ButtonGift : MonoBehaviour
{
    public TweenAlpha twnAlpha_btn;
}
