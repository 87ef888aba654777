/*
 * Tests of the main menu, hero selection, the mode buttons, settings and the gift and gold forms,
 * each played as clicks, keys and waits through Run on a fresh save. After each command sequence
 * they check visible GUI state, the audio mixer, GameManager's static match setup and the saved
 * JSON. Restart starts the program again on the same save file, which shows what is read back at
 * start-up. Waits advance game time, so tweens and loading can be checked partway and at the end.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SoundTogglesSetTheMixerAreSavedAndAppliedAtStartAndClicksPlayASound()
    {
        // Escape closes hero selection, which a fresh save opens first, so the settings button can
        // be reached.
        Run("key Escape", "click BtnSettings", "toggle BGM");
        AudioManager.instance.mixerGroupBGM.audioMixer.GetFloat("BGM_Volume", out float bgm);
        AudioManager.instance.mixerGroupSFX.audioMixer.GetFloat("SFX_Volume", out float sfx);
        // With BGM off, its mixer volume is -80 while SFX stays at 0.
        Assert.Equal((-80f, 0f), (bgm, sfx));
        Assert.Contains(AudioManager.instance.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "Toggle" && s.isPlaying);
        // After a restart on the same save, the muted BGM is read back, applied to the mixer and
        // shown on the toggle.
        Restart();
        Assert.False(Save["settings"]["BGM"].ToBool());
        AudioManager.instance.mixerGroupBGM.audioMixer.GetFloat("BGM_Volume", out bgm);
        Assert.Equal(-80f, bgm);
        Run("key Escape", "click BtnSettings");
        Assert.False(Gui.formSettings.toggleBGM.isOn);
    }

    [Fact]
    public void AFreshSaveOpensHeroSelectionAndTheGateOpensWithStartEnabled()
    {
        Assert.Equal(Gui.formSelectHero, TopForm);
        Assert.Equal("Goku", Gui.twnChangeChar[0].GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("Hulk", Gui.twnChangeChar[1].GetComponent<UnityEngine.UI.Image>().sprite.name);
        Run("wait 1.5");
        // After 1.5 seconds the gate tween has reached a local y of 2500 and Start can be clicked.
        Assert.Equal(2500f, Gui.twnPos_CloseGate.transform.localPosition.y);
        Assert.True(Gui.btnStart.interactable);
        // A fresh save shows 0 gold and 0 reputation.
        Assert.Equal(("0", "0"), (Gui.txtGolds[0].text, Gui.txtRep.text));
    }

    [Fact]
    public void HeroChoiceShowsTheIntroAsksAndSavesANewLadder()
    {
        Run("click Hulk", "click BtnStart");
        Assert.Equal((1, "Hulk"), (Gui.formSelectHero.selectedTabIndex, Gui.formSelectHero.txtHeroName.text));
        Run("click BtnStart");
        Assert.Equal("SELECT HERO: HULK", Gui.popUpMisc.txtTitle.text);
        // Escape on the confirmation popup cancels the choice: the tab goes back to 0 and no
        // character is saved.
        Run("key Escape");
        Assert.Equal((0, ""), (Gui.formSelectHero.selectedTabIndex, Save["character"].ToString()));
        Run("click BtnStart", "click BtnStart", "click OK");
        Assert.Equal("Hulk", Save["character"].ToString());
        // The saved ladder has six bosses and ends with the chosen hero; each entry has a map at
        // the same index.
        Assert.Equal(new[] { "Frieza", "Goku", "Hulk", "Ironman", "Green Arrow", "Hulk" }, Save["story"]["bosses"].ToArrayString());
        Assert.Equal(new[] { "Map2", "Map2", "Map2", "Map1", "Map1", "Map1" }, Save["story"]["maps"].ToArrayString());
        Assert.Equal(5, Save["story"]["stage"].ToInt());
        Assert.True(Save["bosses"]["Hulk"]["unlocked"].ToBool());
        Assert.Null(TopForm);
    }

    [Fact]
    public void StoryLadderStartsOnlyAnAllowedEnemyThenLoadsTheFight()
    {
        PickHero();
        Run("click BtnStart", "click Story");
        Assert.Equal((Gui.formStory, 1), (TopForm, Gui.formStory.selectedTabIndex));
        // Ladder buttons are numbered from 6 down to 1, so button 1 is the last ladder entry.
        Assert.Equal(new[] { "6", "5", "4", "3", "2", "1" }, Gui.formStory.buttons.Select(b => b.txtNumber.text));
        // Clicking 6 does not start a fight, so Start stays interactable in the menu.
        Run("click 6", "click BtnStart");
        Assert.True(Gui.btnStart.interactable);
        Run("click 1", "click BtnStart");
        // Button 1 is the last ladder entry: maps[5] Map1 against bosses[5] Hulk, at stage level
        // 0.
        Assert.Equal(("Map1", "Hulk", true, 0f), (GameManager.mapId, GameManager.char1Id, GameManager.isStory, GameManager.stageLevel));
        Run("wait 0.8");
        // Partway through loading, the logo fill is above zero but not past full.
        Assert.InRange(Gui.logoLoader.fillAmount, 0.01f, 1f);
        Run("wait 2");
        // Once the fight scene has loaded the menu GUIManager is gone; Unity's == on objects
        // reports destroyed ones as null.
        Assert.True(GUIManager.instance == null);
        Assert.True(GameManager.isGameStarted);
    }

    [Fact]
    public void VersusNeedsTheWagerThenStartsAgainstThePickedHero()
    {
        PickHero();
        Run("click BtnStart", "click Versus");
        // A new save has no reputation, so Versus shows this popup and does not open.
        Assert.Equal("NOT ENOUGH REPUTATION", Gui.popUpMisc.txtTitle.text);
        Assert.False(Gui.formVersus.isOpened);
        ConfigManager.AddRep(30);
        // With 30 reputation added, the wager is met and the picked hero, Frieza, becomes the
        // opponent in a non-story match.
        Run("click OK", "click Versus", "click Frieza", "click BtnStart");
        Assert.Equal(("Frieza", "Hulk", false), (GameManager.char1Id, GameManager.char0Id, GameManager.isStory));
        Assert.Contains(GameManager.mapId, ConfigManager.baseMapIds);
        // Versus uses one of the base maps and a stage level from 8 to 10.
        Assert.InRange(GameManager.stageLevel, 8, 10);
    }

    [Fact]
    public void TrainingCollapsesTheMenuThenStartsTheTrainingMatch()
    {
        PickHero();
        Run("click BtnStart", "click Training");
        Assert.True(Gui.isAllCollapsed);
        Run("wait 4");
        Assert.Equal("Training", GameManager.mapId);
        Assert.Equal("Hulk", Player.charId);
    }

    [Fact]
    public void EscapeClosesTheTopFormThenAsksToExitAndYesQuits()
    {
        // After Hulk is chosen, Escape on the popup returns to hero selection; a second Escape
        // closes it.
        Run("click Hulk", "click BtnStart", "click BtnStart", "key Escape");
        Assert.Equal(Gui.formSelectHero, TopForm);
        Run("key Escape");
        Assert.Null(TopForm);
        // Escape with no form open asks to exit; No leaves quitRequested false, and Back then Yes
        // sets it.
        Run("key Escape");
        Assert.Equal("EXIT GAME", Gui.popUpMisc.txtTitle.text);
        Run("click No");
        Assert.False(Application.quitRequested);
        Run("click BtnBack", "click Yes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void ResetGameDataAsksThenRestoresTheDefaultSave()
    {
        PickHero();
        Run("click BtnSettings", "click Reset game data", "click Yes", "wait 0.1");
        Assert.Equal("", Save["character"].ToString());
        Assert.Equal(Gui.formSelectHero, TopForm);
    }

    [Fact]
    public void GiftAndGoldFormsOpenAndTheInviteIsAnsweredAsCancelled()
    {
        // Console output is captured while the invite runs, then restored before the asserts read
        // it.
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        Run("key Escape", "click BtnGift", "click Invite friends");
        Console.SetOut(console);
        Assert.Equal(Gui.formGift, TopForm);
        Assert.Contains("Invite cancelled", output.ToString());
        Run("key Escape", "click BtnGold");
        Assert.Equal(Gui.formGold, TopForm);
    }
}
