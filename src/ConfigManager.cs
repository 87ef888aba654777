/*
 * Loads JSON configuration from Resources and the save game from PlayerPrefs into static fields on
 * Awake. It also holds static tuning values read elsewhere. The CONFIG_ and DATA_ fields stay null
 * until LoadAll runs. The save is a single JsonData tree: helpers change reputation, gold and
 * emblems or read upgrade values in it, and SaveData writes it back. Entries missing from a stored
 * save are filled from the config file of the same name. CharacterData and SkillData are plain
 * records built from JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class ConfigManager : MonoBehaviour
{
    public Color[] heroColors;

    /// <summary>
    /// Set in Awake to the ConfigManager that woke last; the static data is shared either way.
    /// </summary>
    public static ConfigManager instance;

    public static Dictionary<string, SkillData> CONFIG_SmallSkillData;

    public static JsonData CONFIG_Tutorials;
    public static JsonData CONFIG_Equips;
    public static JsonData CONFIG_Game;
    public static JsonData CONFIG_Maps;
    public static JsonData CONFIG_Upgrades;
    public static JsonData CONFIG_IAP;
    public static JsonData CONFIG_AI;
    public static JsonData CONFIG_CHARACTERS;
    public static JsonData CONFIG_SKILLS;

    public static JsonData DATA_GAMESAVE;

    public static float level_healthMultAdd;
    public static float level_manaMultAdd;
    public static float level_damageMultAdd;

    public static float screenRate
    {
        get
        {
            // Integer screen height divided by the float reference, so a 1080 pixel tall screen
            // gives 1080 / 720 = 1.5.
            return Screen.height / refScreenHeight;
        }
    }

    public static float versusBonusIncr = 0.15f;
    public static float maxVersusBonus = 3;
    public static int maxScreenHeight = 720;

    public static float maxStageLevel = 14;
    public static float refScreenHeight = 720;

    public static float versusRepCost = 30;

    public static float fixedRepReward = 25;
    public static float fixedRepRewardMin = 5;

    public static float redoRepIncr = 1;

    public static float screenWidthFingerPercent = 0.05f;

    public static string[] skillTypes = new string[] { "throw", "kame", "bomb" };

    public static float emblemStageChanceBonus = 0.15f;
    public static int maxEmblemQuantity = 21;
    public static float emblemQuantityAddPercent = 1;

    public static bool SETTING_Grass = false;
    public static bool SETTING_Leaf = true;
    public static bool SETTING_Distortion = false;
    public static bool SETTING_Lightshaft = false;
    public static bool SETTING_Lockfps = false;

    public static float MediumChargeManaRate = 0.75f;
    public static float minDashRange = 1f;
    public static float maxDashRange = 4f;
    public static float minCharGap = 0.3f;
    public static float dashCooldown = 0f;
    public static float stunTime = 0.2f;
    public static float minHeavyAttackRange = 2f;

    public static string[] difficulties = new string[] { "EASY", "NORMAL", "HARD", "INSANE" };
    /// <summary>
    /// Defaults that LoadAll replaces with the save's story bosses.
    /// </summary>
    public static string[] currentHeroIds = new string[] { "Goku", "Hulk", "Ironman", "Frieza", "Green Arrow" };
    public static string[] baseHeroIds = new string[] { "Goku", "Hulk", "Ironman", "Frieza", "Green Arrow" };
    public static string[] firstTimeHeroIds = new string[] { "Frieza", "Hulk", "Ironman", "Green Arrow", "Goku" };
    /// <summary>
    /// Defaults that LoadAll replaces with the save's story maps.
    /// </summary>
    public static string[] currentMapIds = new string[] { "Map1", "Map2", "Map3", "Map4", "Map5" };
    public static string[] baseMapIds = new string[] { "Map1", "Map2", "Map3", "Map4", "Map5" };

    private void Awake()
    {
        ConfigManager.instance = this;
        this.LoadAll();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LoadAll()
    {
        CONFIG_Equips = LoadConfig("Equips");
        CONFIG_Game = LoadConfig("Game");
        // The tutorial config is a section of Game, not a file of its own, so Game must load
        // first.
        CONFIG_Tutorials = CONFIG_Game["tutorial"];
        CONFIG_Maps = LoadConfig("Maps");
        CONFIG_Upgrades = LoadConfig("Upgrades");
        CONFIG_IAP = LoadConfig("IAP");
        CONFIG_AI = LoadConfig("AI");
        CONFIG_CHARACTERS = LoadConfig("Characters");
        CONFIG_SKILLS = LoadConfig("Skills");

        // The save loads after the configs because LoadData and ValidateData read
        // Configs/GameSave. LoadSkillData needs CONFIG_SKILLS, loaded above.
        DATA_GAMESAVE = LoadData("GameSave");
        LoadSkillData();

        ConfigManager.currentHeroIds = DATA_GAMESAVE["story"]["bosses"].ToArrayString();
        ConfigManager.currentMapIds = DATA_GAMESAVE["story"]["maps"].ToArrayString();

        // The three story level multipliers are read from the AI config's StoryLevel section.
        level_healthMultAdd = CONFIG_AI["StoryLevel"]["healthMultAdd"].ToFloat();
        level_manaMultAdd = CONFIG_AI["StoryLevel"]["manaMultAdd"].ToFloat();
        level_damageMultAdd = CONFIG_AI["StoryLevel"]["damageMultAdd"].ToFloat();

        this.ApplySettings();
    }

    public static void SetBGM(bool isOn)
    {
        
        // In a Unity mixer 0 dB is full volume and -80 dB is effectively silent. The named
        // parameter must be exposed on the mixer for SetFloat to take effect.
        AudioManager.instance.mixerGroupBGM.audioMixer.SetFloat("BGM_Volume", isOn ? 0 : -80);
    }

    public static void SetSFX(bool isOn)
    {
        AudioManager.instance.mixerGroupSFX.audioMixer.SetFloat("SFX_Volume", isOn ? 0 : -80);
    }

    public static void RefreshAudio()
    {
        // Reads the on/off flags from the save's settings; needs AudioManager.instance and a
        // loaded save.
        SetBGM(DATA_GAMESAVE["settings"]["BGM"].ToBool());
        SetSFX(DATA_GAMESAVE["settings"]["SFX"].ToBool());
    }

    public void ApplySettings()
    {
        // A locked frame rate caps at 35 frames per second, otherwise at 60.
        Application.targetFrameRate = SETTING_Lockfps ? 35 : 60;
    }

    public static void LoadSkillData()
    {
        // Rebuilds the dictionary from the small section of the skills config, keyed by each
        // property name, with one SkillData per entry.
        JsonData js = CONFIG_SKILLS["small"];
        CONFIG_SmallSkillData = new Dictionary<string, SkillData>();
        for (int i = 0; i < js.Count; i++)
        {
            CONFIG_SmallSkillData.Add(js.GetKeyByIndex(i), SkillData.FromJson(js[i]));
        }
    }

    public static JsonData LoadData(string name)
    {
        // On first run, when nothing is stored or the string is empty, the config default becomes
        // the save and is stored at once. Otherwise the stored save is topped up with any keys the
        // config has.
        string loadStr = PlayerPrefs.GetString(name);
        if (string.IsNullOrEmpty(loadStr))
        {
            JsonData data = LoadConfig(name);
            SaveData(name, data);
            return data;
        }
        return ValidateData(JsonMapper.ToObject(loadStr), name);
    }

    public static JsonData ValidateData(JsonData data, string name)
    {
        return ValidateDataRecursive(data, LoadConfig(name));
    }

    public static JsonData ValidateDataRecursive(JsonData targetData, JsonData refData)
    {
        // Keys in refData that targetData lacks are added as copies made by CloneData, and nested
        // objects are merged recursively. Keys only in targetData are kept, and existing
        // non-object values, arrays included, stay as stored. For example, stored {gold: 5}
        // against config {gold: 0, rep: 0} gives {gold: 5, rep: 0}.
        for (int i = 0; i < refData.Count; i++)
        {
            string key = refData.GetKeyByIndex(i);
            if (!targetData.ContainsKey(key))
            {
                targetData[key] = refData[key].CloneData();
            }
            else if (targetData[key].IsObject)
            {
                targetData[key] = ValidateDataRecursive(targetData[key], refData[key]);
            }
        }

        return targetData;
    }

    public static void SaveData(string name, JsonData data)
    {
        // Written afresh through a JsonWriter: JsonData.ToJson() gives its cached text, which is
        // stale after a nested value changes.
        JsonWriter writer = new JsonWriter();
        data.ToJson(writer);
        // PlayerPrefs.Save writes to disk now rather than when the application quits.
        PlayerPrefs.SetString(name, writer.ToString());
        PlayerPrefs.Save();
    }

    public static JsonData LoadConfig(string name)
    {
        // name is a path under Resources/Configs without the file extension.
        return JsonMapper.ToObject(ReadFile("Configs/" + name));
    }

    public static string ReadFile(string path)
    {
        // Resources.Load returns null for a missing asset, so ToString then throws a
        // NullReferenceException.
        return Resources.Load(path).ToString();
    }

    public static void SaveGame()
    {
        SaveData("GameSave", DATA_GAMESAVE);
    }

    public static void AddRep(float amount, bool save = true)
    {
        // Reputation is floored at zero: 10 plus -25 stores 0. Passing save as false lets callers
        // make several changes before a single SaveGame.
        float rep = DATA_GAMESAVE["rep"].ToFloat();
        rep += amount;
        if (rep < 0)
        {
            rep = 0;
        }
        DATA_GAMESAVE["rep"] = rep;

        
        if (GUIManager.instance != null) GUIManager.instance.RefreshRep();
        if (save) SaveGame();
    }

    public static void AddGold(float amount,bool save = true)
    {
        float gold = DATA_GAMESAVE["gold"].ToFloat();
        // Gold is stored as given, with no floor, unlike reputation.
        DATA_GAMESAVE["gold"] = gold + amount;

        if (GUIManager.instance != null) GUIManager.instance.RefreshGold();
        if (save) SaveGame();
    }

    /// <summary>
    /// Sums the first level entries of the upgrade's incr array: with incr [2, 3, 5], level 2 gives
    /// 5 and level 0 gives 0.
    /// </summary>
    public static float GetUpgradeAmount(string id, int level)
    {
        float amount = 0;
        for (int i = 0; i < level; i++)
        {
            float incr = CONFIG_Upgrades[id]["incr"][i].ToFloat();
            amount += incr;
        }
        return amount;
    }

    public static float GetCurrentUpgradeAmount(string id)
    {
        // Uses the level stored under the save's upgrades for this id.
        return GetUpgradeAmount(id, DATA_GAMESAVE["upgrades"][id].ToInt());
    }

    public static void AddEmblem(string emblemId)
    {
        // New ids start at 1, and existing ones rise by one up to maxEmblemQuantity, after which
        // the add is only logged. Nothing is saved here; callers must call SaveGame.
        if (DATA_GAMESAVE["equipped"]["emblems"].ContainsKey(emblemId))
        {
            int quantity = DATA_GAMESAVE["equipped"]["emblems"][emblemId].ToInt();
            if (quantity < ConfigManager.maxEmblemQuantity)
            {
                DATA_GAMESAVE["equipped"]["emblems"][emblemId] = quantity + 1;
            }
            else
            {
                Debug.Log("MAX EMBLEM REACHED, CANT TAKE MORE");
            }
        }
        else
        {
            DATA_GAMESAVE["equipped"]["emblems"][emblemId] = 1;
        }
    }
}

public class CharacterData
{
    public string id;
    public string name;
    public float health;
    public float mana;
    public float damage;
    public float moveSpeed;
    public float focusManaPerSec;
    public float genManaPerSec;
    public float genUltiPerSec;
    public float maxUlti;
    public string smallSkill;
    public string ultiSkill;

    public static CharacterData FromJson(string jstr)
    {
        // LitJson fills the fields by matching JSON property names to these field names.
        return JsonMapper.ToObject<CharacterData>(jstr);
    }
}

public class SkillData
{
    
    public string id;
    public float damage;
    public float multPerSec;
    public float maxMult;
    public float mana;
    public float moveSpeed;
    public float castTime;
    public bool trackable;
    public bool useProjectileAsCore;
    public float fireFinishingTime;
    public float trackingSpeed;
    public float trackingLossPerMult;
    public bool isInstant;
    public float rayHeight; 
    public float spread;
    public float spreadPerMult;
    public float safeCastOffset;
    public float cooldown;
    public bool waitForFireEvent;
    public Color accentColor;

    public bool isFireFinishingTimeMult;

    public string type;

    /// <summary>
    /// Each key is indexed directly, so every key except accentColor is expected in the entry.
    /// </summary>
    public static SkillData FromJson(JsonData jdata)
    {
        SkillData result = new SkillData();
        result.id = jdata["id"].ToString();
        result.damage = jdata["damage"].ToFloat();
        result.multPerSec = jdata["multPerSec"].ToFloat();
        result.maxMult = jdata["maxMult"].ToFloat();
        result.mana = jdata["mana"].ToFloat();
        result.moveSpeed = jdata["moveSpeed"].ToFloat();
        result.castTime = jdata["castTime"].ToFloat();
        result.trackable = jdata["trackable"].ToBool();
        result.useProjectileAsCore = jdata["useProjectileAsCore"].ToBool();
        result.fireFinishingTime = jdata["fireFinishingTime"].ToFloat();
        result.trackingSpeed = jdata["trackingSpeed"].ToFloat();
        result.trackingLossPerMult = jdata["trackingLossPerMult"].ToFloat();
        result.isInstant = jdata["isInstant"].ToBool();
        result.rayHeight = jdata["rayHeight"].ToFloat();
        result.spread = jdata["spread"].ToFloat();
        result.spreadPerMult = jdata["spreadPerMult"].ToFloat();
        result.safeCastOffset = jdata["safeCastOffset"].ToFloat();
        result.cooldown = jdata["cooldown"].ToFloat();
        // accentColor is optional; without it the color keeps its default of all zeros.
        if (jdata.ContainsKey("accentColor"))
        {
            ColorUtility.TryParseHtmlString(jdata["accentColor"].ToString(), out result.accentColor);
        }

        result.type = jdata["type"].ToString();
        result.waitForFireEvent = jdata["waitForFireEvent"].ToBool();
        result.isFireFinishingTimeMult = jdata["isFireFinishingTimeMult"].ToBool();
        return result;
    }
    
}
