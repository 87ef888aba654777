/*
 * Drives fights end to end through the GameTest helpers: most tests start a story fight, feed Run
 * a script of clicks, presses, moves, releases and waits, then check fighters, skills, effects and
 * saved progress. Presses become world points through the stub camera, which sits at (0, 0, -10).
 * With the 1280 by 720 screen and orthographic size 5, one pixel is 10/720 world units. So screen
 * x 1000 is world x 5 and screen y 144 is world y -3. Each step reads state the earlier ones left,
 * so a test's commands must stay in order.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest
{
    [Fact]
    public void TheFightSpawnsTheMenuChoiceWithTheEnemyScaledByTheStage()
    {
        PickHero();
        ConfigManager.AddRep(30);
        // The four-second wait lets the clicked menu path finish before the fighters are read.
        Run("click BtnStart", "click Versus", "click Frieza", "click BtnStart", "wait 4");
        Assert.Equal(("Hulk", "Frieza"), (Player.charId, Enemy.charId));
        // Stage scaling is linear: at stageLevel 2, health is 110 × 1.4 = 154 and damage 11 × 1.3
        // = 14.3, compared to three decimals.
        Assert.Equal(110 * (1 + GameManager.stageLevel * 0.2f), Enemy.data.health, 3);
        Assert.Equal(11 * (1 + GameManager.stageLevel * 0.15f), Enemy.data.damage, 3);
        // Each fighter's bcEnemy must point at the other, and the controller must aim at the
        // player.
        Assert.Equal((Enemy, Player, Player), (Player.bcEnemy, Enemy.bcEnemy, GameManager.instance.charController.targetBC));
    }

    [Fact]
    public void TouchesDashChangeHeightBandAndDashAttackTheEnemyInRange()
    {
        StartStoryFight();
        // Screen (500, 400) is world (-1.94, 0.56), off the player's band, so the tap starts a
        // height change and the zone-1 tween.
        Run("press 500 400", "release");
        Assert.True(Player.isChangingHeight);
        Assert.True(GameManager.instance.twnZones[1].enabled);
        Run("wait 1");
        Assert.Equal((1, 0f), (Player.heightLevel, Player.transform.position.y));
        // Screen y 144 is world y -3, band 0. Screen x 500 is world x -1.94, where the player
        // stays even after the tap on the enemy at x 5.
        Run("press 500 144", "release", "wait 1", "press 1000 144", "release", "wait 1");
        Assert.Equal((0, -3f), (Player.heightLevel, Player.transform.position.y));
        Assert.Equal(-1.94f, Player.transform.position.x, 2);
        Assert.True(Enemy.rangeIndicator.gameObject.activeSelf);
        // From world x 2 (screen 784), the tap on the enemy dashes the player to 4.5 and lands an
        // attack.
        Run("press 784 144", "release", "wait 1", "press 1000 144", "release", "wait 0.5");
        Assert.Equal(4.5f, Player.transform.position.x);
        Assert.Equal("Attack", Player.currentClipName);
        // Comparing ToString text checks the attack offset to two decimals, since the stub formats
        // with F2 and invariant culture.
        Assert.Equal(new Vector3(-0.3f, 0.2f, 0).ToString(), Player.animator.transform.parent.localPosition.ToString());
        Assert.Equal(128, Enemy.health);
        Run("wait 0.5");
        Assert.Equal(("Idle", Vector3.zero.ToString()), (Player.currentClipName, Player.animator.transform.parent.localPosition.ToString()));
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The attack repeats under German culture, whose decimal separator is a comma, to show the
        // offset does not depend on the current culture. The finally block restores the culture
        // for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Run("press 1000 144", "release", "wait 0.2");
            Assert.Equal(new Vector3(-0.3f, 0.2f, 0).ToString(), Player.animator.transform.parent.localPosition.ToString());
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void ALongSwipeTowardTheEnemyMakesAHeavyAttack()
    {
        StartStoryFight();
        // From world x 3.5 (screen 892), a 100-pixel swipe toward the enemy and one away from it
        // do no damage.
        Run("press 892 144", "release", "wait 1", "press 892 144", "move 992 144", "release", "wait 0.5", "press 892 144", "move 692 144", "release");
        Assert.Equal(140, Enemy.health);
        // A 200-pixel swipe toward the enemy is long enough for the heavy attack: 140 to 116, so
        // 24 damage.
        Run("wait 0.5", "press 892 144", "move 1092 144", "release");
        Assert.Equal(116, Enemy.health);
        Assert.Equal(("HeavyAttack", "Hit"), (Player.currentClipName, Enemy.currentClipName));
    }

    [Fact]
    public void ADoubleTapOnSelfAwayFromTheEdgesMakesASonicBlastThatHitsOnlyInRange()
    {
        StartStoryFight();
        // Two quick taps on the player at world x -5 fire the blast; the enemy is out of its
        // range, so only mana drops.
        Run("press 280 144", "release", "press 280 144", "release");
        Assert.Equal((60f, 140f), (Player.mana, Enemy.health));
        Run("press 892 144", "release", "wait 1", "press 892 144", "release", "press 892 144", "release", "press 1000 144", "release", "wait 0.5");
        // At world x 3.5 the blast hits: mana 60 to 40 and health 140 to 120, so a blast costs 20
        // mana and deals 20.
        Assert.Equal((40f, 120f, 3.5f), (Player.mana, Enemy.health, Player.transform.position.x));
        // Screen x 40 is world -8.33, near the left edge; the double tap there costs no mana.
        Run("press 40 144", "release", "wait 1.5", "press 40 144", "release", "press 40 144", "release");
        Assert.Equal(40f, Player.mana);
    }

    [Fact]
    public void HoldingSelfFocusesAndRaisesManaUntilReleased()
    {
        StartStoryFight();
        Run("press 280 144", "release", "press 280 144", "release", "wait 0.5", "press 280 144", "wait 1");
        Assert.True(Player.isUsingFocus);
        // Precision 0 rounds both sides to whole numbers, so mana must round to 74, as 73.5 does.
        Assert.Equal(73.5f, Player.mana, 0);
        Run("release");
        Assert.Equal((false, "Idle"), (Player.isUsingFocus, Player.currentClipName));
    }

    [Fact]
    public void HoldingTheFarEnemyChargesABombThatFliesHitsExplodesAndShakesTheCamera()
    {
        StartStoryFight();
        Run("press 1000 144", "wait 1");
        SkillBomb bomb = (SkillBomb)Player.skillMediumProjectile;
        Assert.True(bomb.core.isPlaying && Player.mediumCharge.glow.activeSelf);
        // After one second of charging, the bomb is near scale 2, compared to one decimal.
        Assert.Equal(2f, bomb.transform.localScale.x, 1);
        Run("move 1000 200", "wait 4");
        // Four more seconds cap the scale at 3, and the fire target follows the move: screen y 200
        // is world y (200 − 360) × 10/720 = −2.22.
        Assert.Equal((3f, -2.22f), (bomb.transform.localScale.x, (float)System.Math.Round(Player.targetFirePos.y, 2)));
        Run("release", "wait 0.7");
        // The bomb takes the enemy from 140 to 80, so 60 damage.
        Assert.Equal(80, Enemy.health);
        Assert.True(bomb.explosion.activeSelf);
        // With the distortion setting not switched on, the heatwave stays hidden.
        Assert.False(bomb.explosion.GetComponent<Explosion>().effectDistortion.activeSelf);
        // The shake moves the camera off its rest position; half a second later it is back.
        Assert.NotEqual(new Vector3(0, 0, -10).ToString(), Camera.main.transform.position.ToString());
        Run("wait 0.5");
        Assert.Equal(new Vector3(0, 0, -10).ToString(), Camera.main.transform.position.ToString());
        // With the bomb prefab replaced by a bare object, charging still shows the glow, and the
        // release must not throw for the test to pass.
        Resources.prefabs["Prefabs/Skills/bomb"] = () => new GameObject("NoProjectile");
        Run("press 1000 144", "wait 1");
        Assert.True(Player.mediumCharge.glow.activeSelf);
        Run("release");
    }

    [Fact]
    public void EffectsFollowTheirSettingsTargetsAndReuse()
    {
        StartStoryFight();
        ConfigManager.SETTING_Distortion = true;
        Run("press 1000 144", "wait 0.5");
        // Raising the animator by 1 must carry the glow with it, so the glow ends 1.5 above the
        // player.
        Player.animator.transform.localPosition = new Vector3(0, 1, 0);
        Run("wait 0.1");
        Assert.Equal(1.5f, Player.mediumCharge.glow.transform.position.y - Player.transform.position.y, 3);
        SkillBomb bomb = (SkillBomb)Player.skillMediumProjectile;
        Run("release", "wait 0.8");
        GameObject heatwave = bomb.explosion.GetComponent<Explosion>().effectDistortion;
        Assert.True(heatwave.activeSelf);
        // The heatwave's distortion strength is read mid-effect and must lie between 1 and 39.
        Assert.InRange(heatwave.GetComponent<Renderer>().material.GetFloat("_BumpAmt"), 1f, 39f);
        AudioSource sound = bomb.explosion.GetComponent<AudioSource>();
        // The stub's AudioSource sets time back to 0 once it reaches the clip's length, so 0 after
        // two seconds shows the sound ran past its end from 0.5.
        sound.time = 0.5f;
        Run("wait 2");
        Assert.Equal(0f, sound.time);
    }

    [Fact]
    public void ADeathEndsTheMatchMovesTheStoryOnAndReturnsToTheStoryForm()
    {
        StartStoryFight();
        // Health 5 is below the 12 that a dash attack takes, so the attack kills.
        Enemy.health = 5;
        Run("press 784 144", "release", "wait 1", "press 1000 144", "release", "wait 0.5");
        Assert.True(Enemy.isDead);
        Assert.Contains("MATCH END: WIN", DebugManager.instance.debugText.text);
        Run("wait 0.1");
        Assert.Equal((4, 25f), (Save["story"]["stage"].ToInt(), Save["rep"].ToFloat()));
        Assert.Equal(Gui.formStory, TopForm);
    }

    [Fact]
    public void TheStoryStageStopsAtZeroAndVersusWinsOrLosesTheWager()
    {
        StartStoryFight();
        Save["story"]["stage"] = 0;
        // A win at story stage 0 leaves the stage at 0, even with stageLevel 5.
        GameManager.stageLevel = 5;
        GameManager.instance.OnCharacterDie(Enemy);
        Assert.Equal((0, 25f), (Save["story"]["stage"].ToInt(), Save["rep"].ToFloat()));
        GameManager.isStory = false;
        // isGameStarted is set before each call so that each death lands in a running match.
        GameManager.isGameStarted = true;
        GameManager.instance.OnCharacterDie(Enemy);
        GameManager.isGameStarted = true;
        GameManager.instance.OnCharacterDie(Player);
        // A versus win and then a loss bring reputation back to 25, so the wager won equals the
        // wager lost.
        Assert.Equal(25f, Save["rep"].ToFloat());
    }

    [Fact]
    public void NumberWidthAndFillTweensMoveTheirValues()
    {
        Text text = MenuScene.Label("Count", null, "10");
        TweenNumber.Begin(text, 1f, 110f);
        RectTransform rect = (RectTransform)MenuScene.Make("Bar", null).transform;
        TweenWidthU.Begin(rect, 0f, 300f);
        Gui.twnImgFill_logoLoader.duration = 0.2f;
        Gui.twnImgFill_logoLoader.PlayForward();
        Run("wait 0.25");
        // After 0.25 seconds, 35 is a quarter of the way from 10 to 110. The width has reached 300
        // and the 0.2-second fill has finished at 1.
        Assert.Equal(("35", 300f, 1f), (text.text, rect.sizeDelta.x, Gui.logoLoader.fillAmount));
    }
}
