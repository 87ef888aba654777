/*
 * Settings menu form. On Awake, two toggles are set from the BGM and SFX flags under the save's
 * "settings" node. Each later toggle change writes the flag back, saves at once and then applies
 * it through ConfigManager. The reset button only opens the shared popup in yes/no mode, and the
 * reset itself waits for that popup's answer.
 */
using UnityEngine.UI;

public class FormSettings : FormBase
{
    public Toggle toggleBGM, toggleSFX;

    /// <summary>
    /// The toggles show the saved settings without firing their change events.
    /// </summary>
    protected override void Awake()
    {
        this.toggleBGM.SetIsOnWithoutNotify(ConfigManager.DATA_GAMESAVE["settings"]["BGM"].ToBool());
        this.toggleSFX.SetIsOnWithoutNotify(ConfigManager.DATA_GAMESAVE["settings"]["SFX"].ToBool());
        base.Awake();
    }

    public void OnToggleBGM(bool isOn)
    {
        ConfigManager.DATA_GAMESAVE["settings"]["BGM"] = isOn;
        ConfigManager.SaveGame();
        ConfigManager.SetBGM(isOn);
    }

    public void OnToggleSFX(bool isOn)
    {
        ConfigManager.DATA_GAMESAVE["settings"]["SFX"] = isOn;
        ConfigManager.SaveGame();
        ConfigManager.SetSFX(isOn);
    }

    public void OnClickReset()
    {
        GUIManager.instance.popUpMisc.ShowPopUp("RESET GAME DATA", "All progress will be lost. Do you want to proceed?", this.OnConfirmReset, true);
    }

    /// <summary>
    /// Yes brings back the default save and reloads the menu.
    /// </summary>
    void OnConfirmReset(bool answer)
    {
        if (answer)
        {
            // Whatever LoadConfig returns replaces the whole save object, so story progress and
            // the two settings flags are all reset together.
            ConfigManager.DATA_GAMESAVE = ConfigManager.LoadConfig("GameSave");
            ConfigManager.SaveGame();
            GUIManager.instance.ReloadScene();
        }
    }
}
