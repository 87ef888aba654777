/*
 * Builds the main menu scene in code. It creates a camera with unstored tweens, an event system,
 * the config, audio and input managers, and a 1920×1080 canvas driven by a GUIManager. Every form
 * is created inactive before any button refers to its handlers. Every tween is added disabled, so
 * nothing animates until GUIManager code plays it. Make, Tween and Label are public and are also
 * used by FightScene to build its UI and markers.
 */
using RenbeDor;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the main menu, as its scene file holds it: every object, the fields set on it and the
/// buttons wired to their handlers.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// The RectTransform is given at construction. Passing false to SetParent keeps local values,
    /// so the new UI object starts at its parent's origin. A null parent leaves it at the root.
    /// </summary>
    public static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The default duration is 0.3 s. The component is disabled so it does not run until something
    /// plays it.
    /// </summary>
    public static T Tween<T>(GameObject go, float duration = 0.3f) where T : UITweener
    {
        T tween = go.AddComponent<T>();
        tween.duration = duration;
        tween.enabled = false;
        return tween;
    }

    public static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A null label adds no child Text. Program.Find matches buttons by their child label text, so
    /// such buttons can only be found by object name. Only onClick is wired here.
    /// </summary>
    static Button Btn(string name, Transform parent, string label, UnityAction onClick)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        if (label != null)
        {
            Label("Label", go.transform, label);
        }
        return button;
    }

    /// <summary>
    /// The label text equals the toggle's name, so "BGM" both names and labels its switch.
    /// </summary>
    static Toggle Switch(string name, Transform parent, UnityAction<bool> onValueChanged)
    {
        GameObject go = Make(name, parent);
        Toggle toggle = go.AddComponent<Toggle>();
        toggle.onValueChanged.AddListener(onValueChanged);
        Label("Label", go.transform, name);
        return toggle;
    }

    /// <summary>
    /// The form is named after its type and starts inactive until opened.
    /// </summary>
    static T Form<T>(Transform parent) where T : FormBase
    {
        return Make(typeof(T).Name, parent, false).AddComponent<T>();
    }

    static AudioClip Clip(string name, float length)
    {
        // Only the name and length are set, and no sample data.
        return new AudioClip { name = name, length = length };
    }

    /// <summary>
    /// One button a base hero, labelled with its id, that picks it in the form.
    /// </summary>
    static void HeroButtons(Transform parent, UnityAction<int> onPick)
    {
        for (int i = 0; i < ConfigManager.baseHeroIds.Length; i++)
        {
            // The copy gives each closure its own index. Capturing i directly would hand every
            // button the final value, ConfigManager.baseHeroIds.Length.
            int index = i;
            Btn("Hero" + i, parent, ConfigManager.baseHeroIds[i], () => onPick(index));
        }
    }

    public static void Build()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -900);
        Tween<TweenOrthoSize>(camera);
        Tween<TweenPosition>(camera);
        EventSystem eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
        new GameObject("ConfigManager").AddComponent<ConfigManager>();
        AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // Both mixer groups share this one mixer.
        AudioMixer mixer = new AudioMixer { name = "Mixer" };
        audio.mixerGroupBGM = new AudioMixerGroup { name = "BGM", audioMixer = mixer };
        audio.mixerGroupSFX = new AudioMixerGroup { name = "SFX", audioMixer = mixer };
        audio.acButtonClick = Clip("Click", 0.2f);
        audio.acToggleClick = Clip("Toggle", 0.2f);
        audio.acOpenGate = Clip("Gate", 1f);
        new GameObject("InputManager").AddComponent<InputManager>();

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        Transform c = canvas.transform;
        GUIManager gui = new GameObject("GUIManager").AddComponent<GUIManager>();
        gui.mainRectT = (RectTransform)c;
        // The canvas reference size is 1920×1080.
        gui.mainRectT.sizeDelta = new Vector2(1920, 1080);
        gui.mainContainer = Make("MainContainer", c).transform;
        gui.eventSystem = eventSystem;
        gui.acFlyIn = Clip("FlyIn", 0.5f);

        // The forms must exist before the wiring below, which hands out their Open and OnClick
        // methods as listeners.
        gui.formSelectHero = Form<FormSelectHero>(c);
        gui.formStory = Form<FormStory>(c);
        gui.formVersus = Form<FormVersus>(c);
        gui.formPlayMode = Form<FormPlayMode>(c);
        gui.formSettings = Form<FormSettings>(c);
        gui.formGold = Form<FormGold>(c);
        gui.formGift = Form<FormGift>(c);
        gui.popUpMisc = Form<PopUpMisc>(c);

        GameObject gate = Make("Gate", c);
        // The gate rests at y 794. Its 0.4 s tween drops it from 2500 to that rest height, then
        // calls OnAnimStartComplete.
        gate.transform.localPosition = new Vector3(0, 794f, 0);
        gui.twnPos_CloseGate = Tween<TweenPosition>(gate, 0.4f);
        gui.twnPos_CloseGate.from = new Vector3(0, 2500f, 0);
        gui.twnPos_CloseGate.to = new Vector3(0, 794f, 0);
        gui.twnPos_CloseGate.AddOnFinished(gui.OnAnimStartComplete);
        // Only the gate tween is listed among the start-game tweens.
        gui.startGameTweens = new UITweener[] { gui.twnPos_CloseGate };
        gui.particles_closeGateSmoke = new[] { Make("GateSmoke", gate.transform).AddComponent<ParticleSystem>() };
        gui.startGameDisableParticles = new[] { Make("Sparkles", c).AddComponent<ParticleSystem>() };
        GameObject panel = Make("MainPanel", c);
        // Collapsing slides the main panel to x −1500, then calls OnCollapsedAll.
        TweenPosition collapse = Tween<TweenPosition>(panel);
        collapse.to = new Vector3(-1500, 0, 0);
        collapse.AddOnFinished(gui.OnCollapsedAll);
        gui.collapseAllTweens = new UITweener[] { collapse };

        gui.twnChangeChar = new TweenAlpha[2];
        // Two avatar images, each fading in from alpha 0.
        for (int i = 0; i < 2; i++)
        {
            GameObject avatar = Make("Char" + i, panel.transform);
            avatar.AddComponent<Image>();
            gui.twnChangeChar[i] = Tween<TweenAlpha>(avatar);
            gui.twnChangeChar[i].from = 0;
        }
        Text txtGold = Label("TxtGold", panel.transform, "0");
        // The gold number tween stays disabled until GUIManager drives it. The same applies to the
        // shop's copy below.
        txtGold.gameObject.AddComponent<TweenNumber>().enabled = false;
        gui.twnPos_btnGold = Tween<TweenPosition>(Btn("BtnGold", panel.transform, null, gui.OnClickFormGold).gameObject);
        gui.twnPos_btnRep = Tween<TweenPosition>(Make("BtnRep", panel.transform));
        gui.txtRep = Label("TxtRep", gui.twnPos_btnRep.transform, "0");
        gui.twnPos_formStats = Tween<TweenPosition>(Make("StatsPanel", c));
        gui.twnPos_formEquip = Tween<TweenPosition>(Make("EquipPanel", c));

        gui.btnStart = Btn("BtnStart", c, null, gui.OnClickStart);
        gui.twnAlpha_btnStart = Tween<TweenAlpha>(gui.btnStart.gameObject);
        gui.twnAlpha_btnStart.from = 0.5f;
        gui.imgBtnStartText = Make("StartText", gui.btnStart.transform).AddComponent<Image>();
        gui.twnColor_btnStartText = Tween<TweenColor>(gui.imgBtnStartText.gameObject);
        GameObject ring = Make("StartRing", gui.btnStart.transform);
        ring.AddComponent<Image>();
        gui.twnAlpha_btnStartRing = Tween<TweenAlpha>(ring);
        gui.twnScale_btnStartRing = Tween<TweenScale>(ring);
        gui.twnAlpha_btnStartAdd = Tween<TweenAlpha>(Make("StartAdd", gui.btnStart.transform).AddComponent<Image>().gameObject);
        gui.twnButtonBack = Tween<TweenPosition>(Btn("BtnBack", c, null, gui.OnClickButtonBack).gameObject);
        Btn("BtnSettings", c, null, gui.formSettings.Open);
        Button gift = Btn("BtnGift", c, null, gui.OnClickBtnGift);
        gui.btnGift = gift.gameObject.AddComponent<ButtonGift>();
        gui.btnGift.twnAlpha_btn = Tween<TweenAlpha>(gift.gameObject);
        gui.blocker = Make("Blocker", c, false);
        gui.logoLoader = Make("LogoLoader", c).AddComponent<Image>();
        // The loader starts empty and is filled by its image-fill tween.
        gui.logoLoader.fillAmount = 0;
        gui.twnImgFill_logoLoader = Tween<TweenImageFill>(gui.logoLoader.gameObject);
        GameObject emblem = Make("Emblem", c);
        emblem.AddComponent<Image>().color.a = 0;
        // The emblem fades in from 0 over 0.5 s, then calls OnShowEmblemComplete.
        gui.twnAlpha_emblem = Tween<TweenAlpha>(emblem, 0.5f);
        gui.twnAlpha_emblem.from = 0;
        gui.twnAlpha_emblem.AddOnFinished(gui.OnShowEmblemComplete);

        // form is reused as the parent for each form's content in turn.
        Transform form = gui.formSelectHero.transform;
        HeroButtons(form, gui.formSelectHero.OnClickHero);
        gui.formSelectHero.txtHeroName = Label("TxtHeroName", form, "");
        form = gui.formStory.transform;
        HeroButtons(form, gui.formStory.OnClickHero);
        gui.formStory.txtHeroName = Label("TxtHeroName", form, "");
        gui.listEnemy = Make("ListEnemy", form).transform;
        HeroButtons(gui.formVersus.transform, gui.formVersus.OnClickHero);
        form = gui.formPlayMode.transform;
        // Two listeners run in the order added: the story form opens, then the play-mode form
        // closes.
        Btn("BtnStory", form, "Story", gui.formStory.Open).onClick.AddListener(gui.formPlayMode.Close);
        Btn("BtnVersus", form, "Versus", gui.OpenFormVersus);
        Btn("BtnTraining", form, "Training", gui.OnClickTraining);
        form = gui.formSettings.transform;
        gui.formSettings.toggleBGM = Switch("BGM", form, gui.formSettings.OnToggleBGM);
        gui.formSettings.toggleSFX = Switch("SFX", form, gui.formSettings.OnToggleSFX);
        Btn("BtnReset", form, "Reset game data", gui.formSettings.OnClickReset);
        Text txtGoldShop = Label("TxtGoldShop", gui.formGold.transform, "0");
        txtGoldShop.gameObject.AddComponent<TweenNumber>().enabled = false;
        // Both gold labels are listed together, the one on the main panel and the one in the shop.
        gui.txtGolds = new[] { txtGold, txtGoldShop };
        Btn("BtnInvite", gui.formGift.transform, "Invite friends", gui.OnClickInviteFB);
        form = gui.popUpMisc.transform;
        gui.popUpMisc.txtTitle = Label("TxtTitle", form, "");
        gui.popUpMisc.txtDesc = Label("TxtDesc", form, "");
        // OK and Yes share the OnClickYes handler.
        gui.popUpMisc.btnOk = Btn("BtnOk", form, "OK", gui.popUpMisc.OnClickYes).gameObject;
        gui.popUpMisc.btnYes = Btn("BtnYes", form, "Yes", gui.popUpMisc.OnClickYes).gameObject;
        gui.popUpMisc.btnNo = Btn("BtnNo", form, "No", gui.popUpMisc.OnClickNo).gameObject;
    }
}
