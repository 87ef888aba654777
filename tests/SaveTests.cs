/*
 * Checks how the save is stored and merged, and the ConfigManager helpers that change it. The
 * first test shows a later start keeping saved values and unknown keys while filling missing keys
 * from the default config. Others cover the reputation floor, the gold label counting up, upgrade
 * amounts, the emblem cap and the skill data read from config.
 */
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void FirstRunStoresTheDefaultAndALaterRunKeepsValuesAndFillsMissingKeys()
    {
        // On a first run the stored save is exactly the default GameSave config as JSON.
        Assert.Equal(ConfigManager.LoadConfig("GameSave").ToJson(), PlayerPrefs.GetString("GameSave"));
        PlayerPrefs.SetString("GameSave", "{\"gold\":7,\"extra\":1,\"settings\":{\"BGM\":false}}");
        PlayerPrefs.Save();
        // The restart keeps gold 7, the unknown key and BGM off, and fills SFX true and story
        // stage 4 from the default.
        Restart();
        Assert.Equal(7, Save["gold"].ToInt());
        Assert.Equal(1, Save["extra"].ToInt());
        Assert.False(Save["settings"]["BGM"].ToBool());
        Assert.True(Save["settings"]["SFX"].ToBool());
        Assert.Equal(4, Save["story"]["stage"].ToInt());
    }

    [Fact]
    public void RepStopsAtZeroAndGoldIsSavedAndCountsUpOnTheLabel()
    {
        ConfigManager.AddRep(10);
        // 10 - 25 would be -15; reputation stops at 0 instead.
        ConfigManager.AddRep(-25);
        Assert.Equal(0, Save["rep"].ToFloat());
        ConfigManager.AddGold(50);
        // Halfway through the count-up the label shows a value between 1 and 49, and 50 once it
        // has finished.
        Run("wait 0.5");
        float shown = float.Parse(Gui.txtGolds[0].text);
        Assert.InRange(shown, 1, 49);
        Run("wait 1");
        Assert.Equal("50", Gui.txtGolds[0].text);
        Assert.Equal("50", Gui.txtGolds[1].text);
        Restart();
        Assert.Equal(50, Save["gold"].ToFloat());
    }

    [Fact]
    public void UpgradesSumTheFirstIncrementsAndEmblemsStopAt21()
    {
        // Health at level 2 totals 5, while a fresh save has no health upgrade yet.
        Assert.Equal(5, ConfigManager.GetUpgradeAmount("health", 2));
        Assert.Equal(0, ConfigManager.GetCurrentUpgradeAmount("health"));
        for (int i = 0; i < 25; i++)
        {
            // 25 additions leave the Fire emblem count at its cap of 21.
            ConfigManager.AddEmblem("Fire");
        }
        Assert.Equal(21, Save["equipped"]["emblems"]["Fire"].ToInt());
    }

    [Fact]
    public void SkillDataIsReadForEverySkill()
    {
        // Exactly two skills are read, Bomb and BigBomb, in that order.
        Assert.Equal(new[] { "Bomb", "BigBomb" }, ConfigManager.CONFIG_SmallSkillData.Keys);
        SkillData bomb = ConfigManager.CONFIG_SmallSkillData["Bomb"];
        Assert.Equal(3, bomb.maxMult);
        Assert.Equal(0.2f, bomb.castTime);
        Assert.Equal("bomb", bomb.type);
        Assert.Equal(1f, bomb.accentColor.r);
    }
}
