/*
 * Story-mode form that keeps the tab, the chosen hero and the chosen enemy as public ints, where
 * -1 means nothing is chosen yet. Open rebuilds the enemy buttons through GUIManager and starts on
 * the hero tab only for a new story, then lets FormBase show and stack the form.
 */
using UnityEngine.UI;

/// <summary>
/// Story mode: tab 0 picks the player's hero, 1 shows the enemy ladder, 2 the hero's intro.
/// </summary>
public class FormStory : FormBase
{
    public int selectedTabIndex;
    public int selectedPlayerHeroIndex = -1;
    public int selectedEnemy = -1;
    public StoryBtnEnemy[] buttons;
    public Text txtHeroName;

    public override void Open()
    {
        GUIManager.instance.InitStoryEnemyBtns();
        this.selectedTabIndex = GUIManager.isNewStory ? 0 : 1;
        base.Open();
    }

    public void OnClickHero(int index)
    {
        this.selectedPlayerHeroIndex = index;
    }

    public void ShowHeroIntro()
    {
        this.txtHeroName.text = ConfigManager.CONFIG_CHARACTERS[this.selectedPlayerHeroIndex]["name"].ToString();
        this.selectedTabIndex = 2;
    }

    public void OnClickButton(int index)
    {
        this.selectedEnemy = index;
    }
}
