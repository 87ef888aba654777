using UnityEngine.UI;

/// <summary>
/// First hero choice: tab 0 lists the heroes, tab 1 shows the picked one's intro.
/// </summary>
public class FormSelectHero : FormBase
{
    public int selectedTabIndex;
    public int selectedPlayerHeroIndex = -1;
    public Text txtHeroName;

    public void OnClickHero(int index)
    {
        this.selectedPlayerHeroIndex = index;
    }

    public void ShowHeroIntro()
    {
        this.txtHeroName.text = ConfigManager.CONFIG_CHARACTERS[this.selectedPlayerHeroIndex]["name"].ToString();
        this.selectedTabIndex = 1;
    }
}
