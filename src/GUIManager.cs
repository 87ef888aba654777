/*
 * Drives the main menu scene through a singleton that other code reaches via the static instance.
 * It animates a gate opening on entry and zooms the camera onto chosen rectangles. It keeps a
 * stack of open forms, whose top form name is held in a static so it survives reloading the scene.
 * The start button is routed to hero selection, story, versus or play mode, and the match setup is
 * written into GameManager statics. Game start loads scene index 2 asynchronously, fills the logo
 * loader, and lets the scene activate only after the emblem tween finishes.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using RenbeDor;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GUIManager : BaseGameObject
{
    public Transform listEnemy;
    public Color colorEquipped, colorEquipUnavailable;

    public ButtonGift btnGift;
    public PopUpGift popUpGift;
    public FormGift formGift;

    Text _txtGold;
    /// <summary>
    /// The setter refreshes as well as assigns, so switching the displayed text animates it toward
    /// the saved gold.
    /// </summary>
    public Text txtGold {
        get{
            return _txtGold;
        }
        set{
            _txtGold = value;
            RefreshGold();
        }
    }
    /// <summary>
    /// The first entry is the default gold text. RefreshGold sets the others directly, without a
    /// tween.
    /// </summary>
    public Text[] txtGolds;

    public TweenAlpha twnAlpha_titleGlow;
    public TweenPosition twnButtonBack; // go towards character select page
    public TweenAlpha[] twnChangeChar;
    public TweenPosition[] twnVS;

    public TweenAlpha twnAlpha_btnStartAdd, twnAlpha_btnStartRing;
    public TweenScale twnScale_btnStartRing;
    public Sprite spriteBtnStart, spriteBtnNext, spriteBtnSelect, spriteBtnFight;
    public Text txtRep;
    public TweenPosition twnPos_btnRep;

    public FormSelectHero formSelectHero;
    public FormStory formStory;
    public FormVersus formVersus;
    public FormPlayMode formPlayMode;
    public DialogBox dialogBox;
    public AudioClip acFlyIn;

    public Transform mainContainer;
    
    public PopUpMisc popUpMisc;
    public PopUpEquip popUpEquip;
    public PopUpUpgrade popUpUpgrade;
    public PopUpGold popUpGold;

    public TweenPosition twnPos_formStats, twnPos_formEquip;
    public TweenPosition twnPos_btnGold;

    public GameObject blocker;
    TweenPosition twnPos_OpenGate;
    public TweenPosition twnPos_CloseGate;
    /// <summary>
    /// Static, so it survives a scene reload. Start consumes it once to reopen the last remembered
    /// form.
    /// </summary>
    public static bool isReturningFromIngame;
    public ParticleSystem[] particles_closeGateSmoke;
    public TweenImageFill twnImgFill_logoLoader;
    public Image logoLoader;
    public TweenAlpha twnAlpha_emblem;

	public UITweener[] collapseAllTweens, startGameTweens;
    
    public ParticleSystem[] startGameDisableParticles;

    /// <summary>
    /// Open forms in order, with the last one on top. An empty stack means the bare main screen:
    /// Escape asks to exit, OpenGate enables the start button, and OnFinishedOpenGate replays the
    /// particles.
    /// </summary>
    public List<FormBase> formStack;

    public static GUIManager instance;
    /// <summary>
    /// Orthographic size per unit of canvas height, set in Awake. For example, 540 over a 1080-high
    /// canvas gives 0.5.
    /// </summary>
    public static float ortSizeOnHeight;
    public Camera mainCamera;
    public Canvas mainCanvas;
    public RectTransform mainRectT;
    public TweenOrthoSize twnOrtSize;
    public TweenPosition twnPos_camera;
    public static float maxOrtSize = 540;
    public RectTransform focusedRect;

    public FormSettings formSettings;
    public FormStats formStats;
    public FormEquip formEquip;
    public FormGold formGold;
    public FormMap formMap;
    /// <summary>
    /// Pixel width over pixel height; for example, 1920x1080 gives about 1.78.
    /// </summary>
    public float camRatio
    {
        get {
            return (float)mainCamera.pixelWidth / mainCamera.pixelHeight;
        }
    }

    /// <summary>
    /// Starts at 0, so the first Update always resizes the canvas to the camera's aspect.
    /// </summary>
    float lastCamRatio;
    public static bool isNewStory = false;
	/// <summary>
	/// Once the emblem starts showing, it stops Update from advancing the loader fill again.
	/// </summary>
	bool isShowingEmblem = false;

    public void SetRez()
	{
		Screen.SetResolution (1280, 720, false);
	}

    protected override void Awake()
    {
        // Set in Awake so the static ShowPopUp and other scripts can use it from their Start.
        instance = this;
        // WaitForSeconds in OpenGate uses scaled time, so a zero time scale would stall the gate.
        Time.timeScale = 1f;
        
        if (mainCanvas == null){
            mainCanvas = FindObjectOfType<Canvas>();
        }
        focusedRect = mainRectT;
 
        if (mainCamera == null){
            mainCamera = Camera.main;
        }
        mainCamera.orthographicSize = maxOrtSize;
        // Depends on the canvas height at Awake time; ZoomTo multiplies by it.
        ortSizeOnHeight = maxOrtSize / mainRectT.sizeDelta.y;
        twnOrtSize = mainCamera.GetComponent<TweenOrthoSize>();
        twnPos_camera = mainCamera.GetComponent<TweenPosition>();
        formStack = new List<FormBase>();

        // The open tween is built at runtime on the gate object, moving it from y 794 to 2500 in
        // 0.4 seconds. It stays disabled until OpenGate plays it, and OnFinishedOpenGate runs when
        // it ends.
        twnPos_OpenGate = twnPos_CloseGate.gameObject.AddComponent<TweenPosition>();
        twnPos_OpenGate.from = new Vector3(0, 794f, 0);
        twnPos_OpenGate.to = new Vector3(0, 2500f, 0);
        twnPos_OpenGate.duration = 0.4f;
        twnPos_OpenGate.animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        twnPos_OpenGate.enabled = false;
        twnPos_OpenGate.AddOnFinished(OnFinishedOpenGate);

        GameManager.forceNoEmblem = false;

        base.Awake();
    }

    /// <summary>
    /// Includes inactive children. Each call adds listeners again, so two calls on the same parent
    /// play each sound twice.
    /// </summary>
    public static void AttachUIAudio(GameObject targetParent){
        Button[] buttons = targetParent.GetComponentsInChildren<Button>(true);
        for (int i = 0; i < buttons.Length; i++){
            buttons[i].onClick.AddListener(AudioManager.instance.OnButtonClick);
        }
        Toggle[] toggles = targetParent.GetComponentsInChildren<Toggle>(true);
        for (int i = 0; i < toggles.Length; i++){
            toggles[i].onValueChanged.AddListener(AudioManager.instance.OnToggleClick);
        }
    }
    protected override void Start()
    {
        
        AttachUIAudio(mainCanvas.gameObject);

        base.Start();

        // Clears any stale map so OnCollapsedAll will not start training unless training is chosen
        // again.
        GameManager.mapId = null;
        StartCoroutine(OpenGate());
        
        // Of the remembered form names, only "FormStory" is reopened; others are ignored.
        if (isReturningFromIngame){
            isReturningFromIngame = false;
            if (lastFormName != null){
                switch (lastFormName){
                    case "FormStory":
                        formStory.Open();
                    break;
                }
            }
        }
        
        string heroId0 = ConfigManager.DATA_GAMESAVE["character"].ToString();
        string heroId1 = null;
        // An empty saved character means no hero has been picked yet: show the first two base
        // heroes and open hero selection. Otherwise, the right avatar is the story opponent at the
        // saved stage index.
        if (heroId0 == null || heroId0.Length == 0){
            heroId0 = ConfigManager.baseHeroIds[0];
            heroId1 = ConfigManager.baseHeroIds[1];
            isNewStory = true;
            formSelectHero.Open();
        } else {
            heroId1 = ConfigManager.currentHeroIds[ConfigManager.DATA_GAMESAVE["story"]["stage"].ToInt()];
            isNewStory = false;
        }
        
		twnChangeChar [0].GetComponent<Image> ().sprite = Resources.Load<Sprite>("Prefabs/GUI/Avatar/Full/" + heroId0);
        twnChangeChar[0].GetComponent<Image>().SetNativeSize();
		twnChangeChar [1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Prefabs/GUI/Avatar/Full/" + heroId1);
        twnChangeChar[1].GetComponent<Image>().SetNativeSize();

        StartCoroutine(DelayFlyIn());
        
        // Assigns the backing field to skip the setter's refresh, then refreshes gold and
        // reputation once.
        _txtGold = txtGolds[0];
        RefreshGold();
        RefreshRep();
    }

    /// <summary>
    /// Plays the fly-in clip twice after half a second; the two calls differ only in their last
    /// argument, 0 and 0.3.
    /// </summary>
    IEnumerator DelayFlyIn(){
        yield return new WaitForSeconds(0.5f);
        AudioManager.instance.Play(acFlyIn, false, Vector3.zero, 0.7f, 0f);
        AudioManager.instance.Play(acFlyIn, false, Vector3.zero, 0.7f, 0.3f);
    }
    /// <summary>
    /// Fits the target's height to the view, or its width when the target is wider than the camera.
    /// For example, with an 800x300 target and camRatio 1.78, sizeWRTheight becomes 800/1.78 ≈ 450
    /// and the size becomes ortSizeOnHeight*450. Both size and position are tweened over the given
    /// time.
    /// </summary>
    public void ZoomTo(RectTransform targetRect, float time = 0.2f){
        float ratioRect = targetRect.sizeDelta.x / targetRect.sizeDelta.y;
        float sizeWRTheight = targetRect.sizeDelta.y;
        if (ratioRect > camRatio){
            sizeWRTheight = targetRect.sizeDelta.x / camRatio;
        }
        float newSize = ortSizeOnHeight * sizeWRTheight;
        twnOrtSize.from = mainCamera.orthographicSize;
        twnOrtSize.to = newSize;
        twnOrtSize.duration = time;
        twnOrtSize.ResetToBeginning();
        twnOrtSize.PlayForward();

        Vector3 pos = targetRect.transform.position;
        float targetWidth = sizeWRTheight * camRatio;
        // Keeps the view inside the main canvas. For example, a 1920-wide canvas with an 800-wide
        // view allows x within ±560 times the container scale.
        float clampX = (mainRectT.sizeDelta.x/2 - targetWidth/2)*mainContainer.localScale.y;
        pos.x = Mathf.Clamp (pos.x, -clampX, clampX);
        pos.z = -900;
        twnPos_camera.from = mainCamera.transform.position;
        twnPos_camera.to = pos;
        twnPos_camera.duration = time;
        twnPos_camera.ResetToBeginning();
        twnPos_camera.PlayForward();

        focusedRect = targetRect;
    }
    public void RefreshCanvasSize(){
        // Keeps the height and derives the width from the aspect; for example, 1080 high at ratio
        // 1.6 gives 1728.
        mainRectT.sizeDelta = new Vector2(mainRectT.sizeDelta.y * camRatio, mainRectT.sizeDelta.y);
    }

    public bool isBtnRepShown = false;
    public void ShowBtnRep(bool isShown = true){
        isBtnRepShown = isShown;
        if (isShown){
            // Forward shows this button, while the gold button below is shown by playing in
            // reverse.
            twnPos_btnRep.PlayForward();
        } else {
            twnPos_btnRep.PlayReverse();
        }
    }
    public bool isBtnGoldShown = true;
    public void ShowBtnGold(bool isShown = true){
        isBtnGoldShown = isShown;
        if (isShown){
            twnPos_btnGold.PlayReverse();
        } else {
            twnPos_btnGold.PlayForward();
        }
    }
    public bool isAllCollapsed = false;
    public void OnClickTraining(){
        GameManager.mapId = "Training";
        // Only marks the map here; OnCollapsedAll starts training afterwards.
        CollapseAll();
    }
    /// <summary>
    /// Routing is checked in this order: hero selection, versus, story, and otherwise play mode.
    /// Nothing happens when no hero index (below 0) is selected.
    /// </summary>
    public void OnClickStart(){
        PlayBtnStartRing();
        if (formSelectHero.isOpened){
            if (formSelectHero.selectedTabIndex == 0){//player
                if (formSelectHero.selectedPlayerHeroIndex >= 0){
                    formSelectHero.ShowHeroIntro();
                }                
            } else if (formSelectHero.selectedTabIndex == 1){//choose
                if (formSelectHero.selectedPlayerHeroIndex >= 0){
                    ShowPopUp("SELECT HERO: " + ConfigManager.CONFIG_CHARACTERS[formSelectHero.selectedPlayerHeroIndex]["name"].ToString().ToUpper(), "You won't be able to re-pick another hero till you choose to <color=yellow>reset</color> game data. Do you want to proceed?", OnConfirmHero);
                }     
            }
        } else if (formVersus.isOpened){
            // Difficulty inverts the story stage, then shifts by -1, 0 or +1 (the integer
            // Random.Range excludes 2) and is clamped. For example, with max 10 and stage 7, the
            // level is 3, randomized to 2..4.
            GameManager.stageLevel = ConfigManager.maxStageLevel - ConfigManager.DATA_GAMESAVE["story"]["stage"].ToInt();
            Debug.Log("stageLevel before randomize: " + GameManager.stageLevel);
            GameManager.stageLevel = Mathf.Clamp(GameManager.stageLevel + Random.Range(-1, 2), 0f, ConfigManager.maxStageLevel);
            Debug.Log("> stageLevel after randomize: " + GameManager.stageLevel);
            StartGame(ConfigManager.baseMapIds[Random.Range(0, ConfigManager.baseMapIds.Length)], ConfigManager.DATA_GAMESAVE["character"].ToString(), ConfigManager.baseHeroIds[formVersus.currentHeroIndex]);
        } else if (formStory.isOpened){
            if (formStory.selectedTabIndex == 0){//player
                if (formStory.selectedPlayerHeroIndex >= 0){
                    formStory.ShowHeroIntro();
                }
            } else if (formStory.selectedTabIndex == 2){//choose
                if (formStory.selectedPlayerHeroIndex >= 0){
                    InitNewStory(ConfigManager.baseHeroIds[formStory.selectedPlayerHeroIndex]);
                    formStory.selectedTabIndex = 1;
                }
			} else if (formStory.selectedTabIndex == 1){//enemies
                // Only enemies at or above the saved stage can be fought, because the stage counts
                // down. For example, 8 heroes with enemy 5 selected gives stageLevel 8-1-5 = 2.
                if (formStory.selectedEnemy >= ConfigManager.DATA_GAMESAVE["story"]["stage"].ToInt()){
                    GameManager.stageLevel = ConfigManager.currentHeroIds.Length - 1 - formStory.selectedEnemy;
                    StartGame(ConfigManager.currentMapIds[formStory.selectedEnemy], ConfigManager.DATA_GAMESAVE["character"].ToString(), ConfigManager.currentHeroIds[formStory.selectedEnemy], true);
                }
            }
        } else {
            GameManager.mapId = null;
            formPlayMode.Open();
        }
    }
    /// <summary>
    /// Yes commits the choice and closes selection; no returns to tab 0.
    /// </summary>
    void OnConfirmHero(bool answer){
        if (answer){
            InitNewStory(ConfigManager.baseHeroIds[formSelectHero.selectedPlayerHeroIndex]);
            formSelectHero.Close();
        } else {
            
            formSelectHero.selectedTabIndex = 0;
        }
    }
    /// <summary>
    /// Builds the story ladder from the config's storyHeroes indices into baseHeroIds, stores
    /// bosses and maps in the save, and starts the stage at the last index. It expects the save to
    /// already hold a bosses entry for heroId.
    /// </summary>
    public void InitNewStory(string heroId){
        isNewStory = false;
        List<string> storyHeroIds = new List<string> ();
        for (int i = 0; i < ConfigManager.CONFIG_Game ["storyHeroes"].Count; i++) {
            string heroName = ConfigManager.baseHeroIds [ConfigManager.CONFIG_Game ["storyHeroes"][i].ToInt()];
            storyHeroIds.Add (heroName);
        }

        ConfigManager.currentHeroIds = storyHeroIds.ToArray();
        // Replaces the lists with empty arrays so entries from an earlier story do not remain.
        ConfigManager.DATA_GAMESAVE["story"]["bosses"] = JsonMapper.ToObject("[]");
        for (int i = 0; i < ConfigManager.currentHeroIds.Length; i++) {
            ConfigManager.DATA_GAMESAVE["story"]["bosses"].Add(ConfigManager.currentHeroIds[i]);
        }
        List<string> maps = new List<string> ();
        // The loop runs backward, so early indices get higher maps. For example, 7 heroes give
        // Map3, Map2, Map2, Map2, Map1, Map1, Map1, and the first stage fought (index 6) uses
        // Map1.
        for (int i=storyHeroIds.Count-1;i>=0;i--){
            string mapName = "Map" + (Mathf.CeilToInt((i + 1) / 3f));
            maps.Add (mapName);
        }
        ConfigManager.currentMapIds = maps.ToArray();
        ConfigManager.DATA_GAMESAVE["story"]["maps"] = JsonMapper.ToObject("[]");
        for (int i = 0; i < ConfigManager.currentMapIds.Length; i++) {
            ConfigManager.DATA_GAMESAVE["story"]["maps"].Add(ConfigManager.currentMapIds[i]);
        }
        ConfigManager.DATA_GAMESAVE["story"]["stage"] = ConfigManager.currentHeroIds.Length - 1;
        ConfigManager.DATA_GAMESAVE["character"] = heroId;
        ConfigManager.DATA_GAMESAVE["bosses"][heroId]["unlocked"] = true;
        ConfigManager.SaveGame();
        twnChangeChar[0].GetComponent<Image>().sprite = Resources.Load<Sprite>("Prefabs/GUI/Avatar/Full/" + heroId);
        twnChangeChar[0].GetComponent<Image>().SetNativeSize();
        // The right avatar shows the first opponent, at the last index, which matches the starting
        // stage.
        twnChangeChar[1].GetComponent<Image>().sprite = Resources.Load<Sprite>("Prefabs/GUI/Avatar/Full/" + ConfigManager.currentHeroIds[ConfigManager.currentHeroIds.Length-1]);
        twnChangeChar[1].GetComponent<Image>().SetNativeSize();
    }
    /// <summary>
    /// Both this and CollapseAll do nothing when already in the requested state, so repeated calls
    /// do not replay the tweens.
    /// </summary>
    public void ExpandAll(){
        if (!isAllCollapsed)
            return;
        isAllCollapsed = false;
        foreach(UITweener tw in collapseAllTweens){
            tw.PlayReverse();
        }
        if (!isBtnGoldShown)
            ShowBtnGold(true);
        
        foreach(ParticleSystem particle in startGameDisableParticles){
            particle.Play(true);
        }
    }
    public void CollapseAll(){
        if (isAllCollapsed)
            return;
        isAllCollapsed = true;
        foreach(UITweener tw in collapseAllTweens){
			tw.PlayForward ();
        }
        if (formSettings.isOpened)
            formSettings.Close();
        if (isBtnGoldShown)
            ShowBtnGold(false);
        
        foreach(ParticleSystem particle in startGameDisableParticles){
            particle.Stop(true);
            // Clear removes live particles at once instead of letting them fade out.
            particle.Clear(true);
        }
    }
    /// <summary>
    /// Starts training only when the first collapse tween's object has moved away from x 0; while
    /// it sits at 0, nothing happens.
    /// </summary>
    public void OnCollapsedAll(){
        if (GameManager.mapId == "Training"){
            if (collapseAllTweens[0].transform.localPosition.x != 0){
                GameManager.stageLevel = 0;
                StartGame("Training");
            }            
        }
    }
    /// <summary>
    /// Stores match parameters in GameManager statics, turns on the blocker and plays the start
    /// tweens. The scene load itself begins later, in OnAnimStartComplete.
    /// </summary>
    public void StartGame(string mapId, string char0Id = null, string char1Id = null, bool isStory = false){        
        DisableStartButton();
        GameManager.isTutorial = false;
        GameManager.isStory = isStory;
        GameManager.versusGameIndex = 1;
        GameManager.mapId = mapId;
        GameManager.char0Id = char0Id;
        GameManager.char1Id = char1Id;
		blocker.SetActive (true);

        
        if (formSettings.isOpened){
            formSettings.Close();
        }
        foreach(UITweener tw in startGameTweens){
            tw.PlayForward ();
        }
        ShowButtonBack(false);
    }
    public void OnAnimStartComplete()
    {
        // Starts the held-back load of scene index 2; Update then drives the loader fill.
        StartCoroutine(LoadGame(2));
        OnCloseGateComplete();
    }
    public void OnCloseGateComplete(){
        foreach(ParticleSystem particle in particles_closeGateSmoke){
            particle.Play(true);
        }
    }
    public void BackToMainScreen()
    {
        ZoomTo(mainRectT, 0.2f);
        ShowButtonBack(false);
        ShowChars(true);
        imgBtnStartText.sprite = spriteBtnStart;
        ExpandAll();
        txtGold = txtGolds[0];
        EnableStartButton();
        ShowBtnRep(false);
        ShowButtonGift(true);
    }
    /// <summary>
    /// Removing first keeps each form at most once and moves it to the top; lastFormName follows
    /// the top.
    /// </summary>
    public void AddToFormStack(FormBase form){
        RemoveFromFormStack(form);
        formStack.Add(form);
        lastFormName = formStack[formStack.Count-1].name;
    }
    public void RemoveFromFormStack(FormBase form){
        if (formStack.Contains(form))
            formStack.Remove(form);
        if (formStack.Count > 0){
            lastFormName = formStack[formStack.Count-1].name;
        } else {
            lastFormName = null;
        }
        
    }
    public static string lastFormName = null;
    /// <summary>
    /// Resets the side panels and shows the gold button. It then waits delayBeforeOpenGate (0.7
    /// seconds of scaled time) before opening, and enables start only when no form is open.
    /// </summary>
    public IEnumerator OpenGate(){
        if (formSettings.isOpened){
            formSettings.Close();
        }
        if (isBtnGoldShown){
            ShowBtnGold(true);
        }
        twnPos_formStats.PlayReverse();
        twnPos_formEquip.PlayReverse();
        twnPos_CloseGate.enabled = false;
        twnPos_OpenGate.ResetToBeginning();

        yield return new WaitForSeconds(delayBeforeOpenGate);
        twnPos_OpenGate.PlayForward();
        isGateClosed = false;
        AudioManager.instance.OnOpenGate();
        if (formStack.Count <= 0){
            EnableStartButton();
        }
    }
    public void OnFinishedOpenGate(){
        if (formStack.Count == 0){
            foreach(ParticleSystem particle in startGameDisableParticles){
                particle.Play(true);
            }
            btnGift.twnAlpha_btn.PlayForward();
        }
    }
    public void OnClickFormGold(){
        formGold.Open();
    }
    public void PlayBtnStartRing(){
        twnAlpha_btnStartRing.PlayFromStart();
        twnScale_btnStartRing.PlayFromStart();
        twnAlpha_btnStartAdd.PlayFromStart();
    }
    public void ShowButtonBack(bool isShown = true){
        if (isShown){
            twnButtonBack.PlayForward();
        } else {
            twnButtonBack.PlayReverse();
        }
    }
    public void OnClickButtonBack(){
        InputManager.instance.ProcessKey(KeyCode.Escape);
    }
    public void ShowChars(bool isShown){
        if (isShown){
            Utils.PlayTweens(twnChangeChar, false, true, false);
        } else {
            Utils.PlayTweens(twnChangeChar, false, false, false);
        }
    }
    public void RefreshGold(){
        // The displayed text must parse as a number. For example, a shown 120 with a saved 150.7
        // tweens over one second, while the other texts show 150 at once.
        float shownGold = float.Parse(txtGold.text);
        float gold = ConfigManager.DATA_GAMESAVE["gold"].ToFloat();
        if (shownGold != gold){
            TweenNumber twnGold = txtGold.GetComponent<TweenNumber>();
            twnGold.from = shownGold;
            twnGold.to = gold;
            twnGold.duration = 1f;
            twnGold.PlayFromStart();
        }
        for (int i = 0; i < txtGolds.Length; i++){
            if (txtGolds[i] != txtGold){
                txtGolds[i].text = Mathf.FloorToInt(gold).ToString();
            }
        }
    }
    public void RefreshRep(){
        // Rounds up, so 12.2 reputation shows 13.
        txtRep.text = Mathf.CeilToInt(ConfigManager.DATA_GAMESAVE["rep"].ToFloat()).ToString();
    }
	AsyncOperation async;
    public bool isGateClosed = false;

	/// <summary>
	/// With activation disallowed, Unity holds progress near 0.9 and the yield does not finish
	/// until OnShowEmblemComplete allows it.
	/// </summary>
	IEnumerator LoadGame(int index)
	{
		async = SceneManager.LoadSceneAsync (index);
		async.allowSceneActivation = false;
		yield return async;
	}
	public void ReloadScene()
	{
		SceneManager.LoadScene (1);
	}
	private float delayBeforeOpenGate = 0.7f;
    public TweenAlpha twnAlpha_btnStart;
    public TweenColor twnColor_btnStartText;
    public Image imgBtnStartText;
    public Button btnStart;
    public PopUpVersus popupVersus;
    float maxLoadSpeed = 2;
	protected override void Update()
	{
            float camRatio = this.camRatio;
            if (lastCamRatio != camRatio)
            {
                RefreshCanvasSize();
                lastCamRatio = camRatio;
            }
        

		if (async != null && !isShowingEmblem) {
			float progress = async.progress;
			// Treats the held-back 0.9 progress as complete so the bar can fill.
			if (async.progress >= 0.89f) {
				progress = 1f;
			}
			if (progress > logoLoader.fillAmount) {
				// Grows by up to maxLoadSpeed per second of real time, so a full fill takes at
				// least half a second at speed 2.
				logoLoader.fillAmount += RealTime.deltaTime*maxLoadSpeed;
			}
			if (logoLoader.fillAmount >= 1) {
				twnAlpha_emblem.PlayForward ();
				isShowingEmblem = true;
			}
		}
        base.Update();
	}
	public void OnShowEmblemComplete()
	{
		// Does nothing unless LoadGame has already started.
		if (async != null)
			async.allowSceneActivation = true;
	}

    public override bool ProcessKey (KeyCode key)
    {
        if (key == KeyCode.Escape){
            // With no forms open, Escape asks to exit; otherwise the base class handles it.
            if (formStack.Count <= 0){
                ConfirmExit ();
                return true;
            }
        }
        return base.ProcessKey (key);
    }

    public void ConfirmExit()
    {
        popUpMisc.ShowPopUp("EXIT GAME", "Do you want to exit the game?", OnExitConfirm, true);
    }
    public void OnExitConfirm(bool answer){
        if (answer){
            Exit();
        }
	}
    public void Exit(){
        Application.Quit();
    }
    public void OpenFormVersus(){
        // Only checks the cost; this method deducts no reputation.
        if (ConfigManager.DATA_GAMESAVE["rep"].ToFloat() >= ConfigManager.versusRepCost){
            formVersus.Open();
            if (formPlayMode.isOpened){
                formPlayMode.Close();
            }
        } else {
            ShowPopUp("NOT ENOUGH REPUTATION", "You need <color=yellow>" + ConfigManager.versusRepCost + "</color> reputation points to place the wager for a Versus match. You can earn RP by playing <color=yellow>Story Mode</color>.", null);
        }
    }
    public void OnClickBtnGift(){
        formGift.Open();
    }
    public void ShowButtonGift(bool isShown){
		if (isShown) {
			btnGift.gameObject.SetActive (true);
			btnGift.twnAlpha_btn.PlayForward ();
		} else {
			// Hiding only fades the button, and its GameObject stays active.
			btnGift.twnAlpha_btn.PlayReverse ();
		}

    }
    /// <summary>
    /// Needs instance, which Awake sets.
    /// </summary>
    public static void ShowPopUp(string title, string desc, System.Action <bool> callback){
        instance.popUpMisc.ShowPopUp(title, desc, callback, false);
    }
    public void EnableStartButton(){
        twnAlpha_btnStart.PlayForward();
        twnColor_btnStartText.PlayForward();
        btnStart.interactable = true;
    }
    public void DisableStartButton(){
        twnAlpha_btnStart.PlayReverse();
        twnColor_btnStartText.PlayReverse();
        btnStart.interactable = false;
    }
    public EventSystem eventSystem;
    /// <summary>
    /// Blocks both InputManager keys and pointer events from the EventSystem.
    /// </summary>
    public void DisableKeys(bool isDisabled){
        InputManager.isKeysEnabled = !isDisabled;
        eventSystem.enabled = !isDisabled;
	}
	/// <summary>
	/// Rebuilds one button per current opponent, labelled Length - i; with 7 heroes, index 0 shows
	/// "7" and index 6 shows "1".
	/// </summary>
	public void InitStoryEnemyBtns(){
		GameObject btnPrefab = Resources.Load ("Prefabs/GUI/StoryEnemyButton") as GameObject;
		listEnemy.DestroyChildren ();
		formStory.buttons = new StoryBtnEnemy[ConfigManager.currentHeroIds.Length];
		for (int i = 0; i < ConfigManager.currentHeroIds.Length; i++) {
			StoryBtnEnemy cur = GameObject.Instantiate (btnPrefab).GetComponent<StoryBtnEnemy>();
			cur.imgAvatar.sprite = Resources.Load<Sprite>("Prefabs/GUI/Avatar/Square/" + ConfigManager.currentHeroIds[i]);
			cur.txtNumber.text = (ConfigManager.currentHeroIds.Length - i).ToString();
			cur.transform.SetParent(listEnemy);
			cur.transform.ZeroToParent(true, true, true);
			formStory.buttons[i] = cur;
			// Copies the loop variable so each listener keeps its own index instead of the final
			// value.
			int tempI = i;
			cur.btn.onClick.AddListener(delegate{formStory.OnClickButton(tempI);});
		}
	}
    public void OnClickInviteFB(){
        BF.InviteFB();
    }
}
