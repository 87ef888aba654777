using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs a match in the fight scene with the settings that the menu writes into the statics.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public static bool isGameStarted;
    /// <summary>
    /// World y bounds of the three height bands: below level 0, up to level 1, above it.
    /// </summary>
    public static float hitZoneLevel0 = -1.5f;
    public static float hitZoneLevel1 = 1.5f;
    /// <summary>
    /// The height at which a fighter stands in each band.
    /// </summary>
    public static float[] zoneHeights = new float[] { -3f, 0f, 3f };

    public static string mapId;
    public static float stageLevel;
    public static string char0Id;
    public static string char1Id;
    public static bool isStory;
    public static bool isTutorial;
    public static int versusGameIndex;
    public static bool forceNoEmblem;

    public CanvasGroup cg_skillSlots;
    public CharController charController;
    public UITweener[] twnZones;
    public BaseCharacter player, enemy;

    void Awake()
    {
        instance = this;
        isGameStarted = false;
    }

    /// <summary>
    /// Spawns the player (the menu's choice, else the saved hero) and the enemy (the menu's choice,
    /// else a base hero), scales the enemy by the stage level and starts the match.
    /// </summary>
    void Start()
    {
        string id0 = string.IsNullOrEmpty(char0Id) ? ConfigManager.DATA_GAMESAVE["character"].ToString() : char0Id;
        this.player = this.Spawn(string.IsNullOrEmpty(id0) ? ConfigManager.baseHeroIds[0] : id0, -5f);
        this.enemy = this.Spawn(char1Id ?? ConfigManager.baseHeroIds[Random.Range(0, ConfigManager.baseHeroIds.Length)], 5f);
        this.enemy.data.health *= 1 + stageLevel * ConfigManager.level_healthMultAdd;
        this.enemy.data.mana *= 1 + stageLevel * ConfigManager.level_manaMultAdd;
        this.enemy.data.damage *= 1 + stageLevel * ConfigManager.level_damageMultAdd;
        this.player.bcEnemy = this.enemy;
        this.enemy.bcEnemy = this.player;
        this.charController.targetBC = this.player;
        isGameStarted = true;
    }

    BaseCharacter Spawn(string id, float x)
    {
        GameObject go = Object.Instantiate(Resources.Load("Prefabs/Characters/" + id) as GameObject);
        go.transform.position = new Vector3(x, zoneHeights[0], 0);
        return go.GetComponent<BaseCharacter>();
    }

    public static void EnlargeZone0()
    {
        instance.twnZones[0].PlayFromStart();
    }

    public static void EnlargeZone1()
    {
        instance.twnZones[1].PlayFromStart();
    }

    public static void EnlargeZone2()
    {
        instance.twnZones[2].PlayFromStart();
    }

    /// <summary>
    /// Ends the match: a story win over the enemy at the saved stage moves the story on and earns
    /// rep, a versus match wins or loses the wager, and the menu comes back.
    /// </summary>
    public void OnCharacterDie(BaseCharacter bc)
    {
        if (!isGameStarted)
        {
            return;
        }
        isGameStarted = false;
        bool isWin = bc == this.enemy;
        DebugManager.Log("MATCH END: " + (isWin ? "WIN" : "LOSE") + " on " + mapId);
        int stage = ConfigManager.DATA_GAMESAVE["story"]["stage"].ToInt();
        if (isStory && isWin && ConfigManager.currentHeroIds.Length - 1 - (int)stageLevel == stage)
        {
            ConfigManager.DATA_GAMESAVE["story"]["stage"] = stage > 0 ? stage - 1 : 0;
            ConfigManager.AddRep(ConfigManager.fixedRepReward);
        }
        else if (!isStory && mapId != "Training")
        {
            ConfigManager.AddRep(isWin ? ConfigManager.versusRepCost : -ConfigManager.versusRepCost);
        }
        GUIManager.isReturningFromIngame = true;
        SceneManager.LoadScene(1);
    }
}
