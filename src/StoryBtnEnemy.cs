/*
 * UI references for one FormStory enemy button: its avatar image, number text and Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryBtnEnemy : MonoBehaviour
{
    public Image imgAvatar;
    public Text txtNumber;
    public Button btn;
}
