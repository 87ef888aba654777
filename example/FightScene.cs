/*
 * Builds the fight scene in code and registers factories for the prefabs that the game loads by
 * path. Build creates the camera with its follow script, the config, game and debug managers,
 * three zone markers placed at GameManager.zoneHeights, EasyTouch and the character controller. It
 * wires the needed parts into GameManager's fields. RegisterPrefabs maps each path key to a
 * delegate: the story enemy button, one hero per base hero id, and the bomb skill. Character and
 * Bomb assemble those objects part by part.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 2, the fight, and the prefabs that the game loads by path, as their files hold them.
/// </summary>
public static class FightScene
{
    /// <summary>
    /// SetParent with one argument keeps the world position, so localPosition is set afterwards to
    /// make the given offset win. The active flag is applied last.
    /// </summary>
    static GameObject Child(string name, Transform parent, Vector3 localPosition, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        go.SetActive(active);
        return go;
    }

    public static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraFollow>();
        new GameObject("ConfigManager").AddComponent<ConfigManager>();
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.cg_skillSlots = new GameObject("SkillSlots").AddComponent<CanvasGroup>();
        gm.twnZones = new UITweener[3];
        // One marker for each zone height. BaseCharacter.ToZone reads the same
        // GameManager.zoneHeights array, so the markers line up with where fighters fly.
        for (int i = 0; i < 3; i++)
        {
            // With a null parent the zone sits at the scene root, so its local height is also its
            // world height.
            GameObject zone = Child("Zone" + i, null, new Vector3(0, GameManager.zoneHeights[i], 0));
            TweenScale marker = MenuScene.Tween<TweenScale>(zone);
            marker.from = new Vector3(1.2f, 1.2f, 1);
            gm.twnZones[i] = marker;
        }
        new GameObject("EasyTouch").AddComponent<EasyTouch>();
        gm.charController = new GameObject("CharController").AddComponent<CharController>();
        new GameObject("DebugManager").AddComponent<DebugManager>().debugText = MenuScene.Label("DebugText", null, "");
    }

    public static void RegisterPrefabs()
    {
        // The key is the path handed to Resources.Load.
        Resources.prefabs["Prefabs/GUI/StoryEnemyButton"] = () =>
        {
            GameObject go = MenuScene.Make("StoryEnemyButton", null);
            StoryBtnEnemy button = go.AddComponent<StoryBtnEnemy>();
            button.btn = go.AddComponent<Button>();
            button.imgAvatar = MenuScene.Make("Avatar", go.transform).AddComponent<Image>();
            button.txtNumber = MenuScene.Label("Number", go.transform, "");
            return go;
        };
        // Since C# 5 the foreach variable is new on each pass, so every lambda builds its own hero
        // id.
        foreach (string id in ConfigManager.baseHeroIds)
        {
            Resources.prefabs["Prefabs/Characters/" + id] = () => Character(id);
        }
        // BaseCharacter.CreateSkillMediumProjectile loads "Prefabs/Skills/" plus the skill type,
        // so a small skill of type bomb resolves to this entry.
        Resources.prefabs["Prefabs/Skills/bomb"] = Bomb;
    }

    /// <summary>
    /// A hero: hit box on the root, a bigger click box, the animated body under a model pivot
    /// that SetPos moves, the range indicator and the bomb charge whose glow sticks to the body.
    /// </summary>
    static GameObject Character(string id)
    {
        GameObject go = new GameObject(id);
        // Only the id "Goku" gets the Goku subclass. Every other id gets the plain BaseCharacter.
        BaseCharacter bc = id == "Goku" ? go.AddComponent<Goku>() : go.AddComponent<BaseCharacter>();
        bc.charId = id;
        bc.hitBox = go.AddComponent<BoxCollider2D>();
        bc.hitBox.size = new Vector2(1, 2);
        GameObject body = Child("Body", Child("Model", go.transform, Vector3.zero).transform, Vector3.zero);
        bc.animator = body.AddComponent<Animator>();
        // Events on the Attack clip: at 0 s the model is lifted, at 0.1 s OnAttack fires with
        // frame 1, and at 0.3 s the model returns to rest.
        bc.animator.events.Add(("Attack", 0f, "SetPos", "0,0.2,0.3"));
        bc.animator.events.Add(("Attack", 0.1f, "OnAttack", 1));
        bc.animator.events.Add(("Attack", 0.3f, "SetPos", "0,0,0"));
        body.AddComponent<BaseCharEvent>();
        bc.clickBox = Child("ClickBox", go.transform, Vector3.zero).AddComponent<BoxCollider2D>();
        bc.clickBox.size = new Vector2(1.5f, 2.5f);
        // The indicator starts hidden until PlayRangeIndicatorClick activates it. Its x scale
        // grows to twice maxDashRange, for example range 3 gives scale 6, which spans the range on
        // both sides.
        TweenScale range = MenuScene.Tween<TweenScale>(Child("RangeIndicator", go.transform, Vector3.zero, false));
        range.to = new Vector3(ConfigManager.maxDashRange * 2, 1, 1);
        bc.rangeIndicator = range;
        BombMediumCharge charge = Child("MediumCharge", go.transform, new Vector3(0.8f, 0.5f, 0)).AddComponent<BombMediumCharge>();
        charge.owner = bc;
        charge.useBase = true;
        // The glow starts hidden, and StickToBone points it at the animated body rather than the
        // root.
        charge.glow = Child("Glow", charge.transform, Vector3.zero, false);
        charge.glow.AddComponent<StickToBone>().target = body.transform;
        bc.mediumCharge = charge;
        return go;
    }

    /// <summary>
    /// The bomb: its core, and the explosion with heatwave, sound and attack box.
    /// </summary>
    static GameObject Bomb()
    {
        GameObject go = new GameObject("Bomb");
        // The root is created inactive, so none of its components are running yet.
        go.SetActive(false);
        SkillBomb bomb = go.AddComponent<SkillBomb>();
        bomb.core = Child("Core", go.transform, Vector3.zero).AddComponent<ParticleSystem>();
        bomb.explosion = Child("Explosion", go.transform, Vector3.zero, false);
        Explosion explosion = bomb.explosion.AddComponent<Explosion>();
        explosion.shakeDelay = 0.05f;
        bomb.explosion.AddComponent<AudioSource>();
        bomb.explosion.AddComponent<AutoResetAudio>();
        explosion.effectDistortion = Child("Heatwave", bomb.explosion.transform, Vector3.zero);
        explosion.effectDistortion.AddComponent<Renderer>();
        // The heatwave grows from zero scale.
        MenuScene.Tween<TweenScale>(explosion.effectDistortion).from = Vector3.zero;
        explosion.effectDistortion.AddComponent<Heatwave>();
        explosion.atkBox = Child("AttackBox", bomb.explosion.transform, Vector3.zero).AddComponent<AttackBox>();
        // The attack box also grows from zero scale, so its area widens over the tween's 0.3 s.
        explosion.twnScale_atkBox = MenuScene.Tween<TweenScale>(explosion.atkBox.gameObject);
        explosion.twnScale_atkBox.from = Vector3.zero;
        return go;
    }
}
