// The start's scene: what Unity's scene file holds for this game (the managers, the 13 screens in
// ScreenIndex order, the popups and windows, each screen's widgets, the values set in the
// inspector, the prefabs and the animator controllers), built in code through the engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class GameScene
{
    /// <summary>
    /// Objects at the top of the hierarchy, in creation order; Player walks them.
    /// </summary>
    public static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Buttons whose handler sits on another object, hidden until the button opens it: the button's
    /// object and the handler's component (Player presses them while the button shows).
    /// </summary>
    public static readonly List<KeyValuePair<GameObject, Component>> wired = new List<KeyValuePair<GameObject, Component>>();

    /// <summary>
    /// Windows and popups drawn over a screen; `show` names the open ones.
    /// </summary>
    public static readonly List<GameObject> overlays = new List<GameObject>();

    // Prefabs live under this inactive object, so they never wake, as assets don't.
    static Transform prefabs;
    // Components whose blank widget fields the generic step fills (not the board prefabs).
    static readonly List<Component> widgetOwners = new List<Component>();
    static AnimatorController uiController;

    /// <summary>
    /// The top-level objects: the scene's, and those the game instantiated without a parent.
    /// </summary>
    public static List<GameObject> Roots()
    {
        List<GameObject> all = roots.FindAll(r => r != null);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null && !all.Contains(t.gameObject))
                all.Add(t.gameObject);
        return all;
    }

    /// <summary>
    /// Builds the scene afresh: Awake and OnEnable run as the stand-in loads it, Start on the
    /// first frame.
    /// </summary>
    public static void Build()
    {
        EngineLoop.Reset();
        roots.Clear();
        overlays.Clear();
        wired.Clear();
        widgetOwners.Clear();
        uiController = null;
        EngineLoop.LoadScene(BuildObjects);
    }

    static void BuildObjects()
    {
        prefabs = Go(null, "Prefabs", false).transform;

        // Managers. ScreenManager comes first: MatchManager.Awake reads its screens.
        Transform managers = Go(null, "Managers").transform;
        ScreenManager screenManager = Widget<ScreenManager>(managers, "ScreenManager");
        MatchManager matchManager = Widget<MatchManager>(managers, "MatchManager");
        Widget<PlayerData>(managers, "PlayerData");
        Widget<SaveManager>(managers, "SaveManager");
        Widget<LevelManager>(managers, "LevelManager");
        Widget<LevelReader>(managers, "LevelReader");
        BoardManager boardManager = Widget<BoardManager>(managers, "BoardManager");
        InputManager inputManager = Widget<InputManager>(managers, "InputManager");
        EffectManager effectManager = Widget<EffectManager>(managers, "EffectManager");
        AudioManager audioManager = Widget<AudioManager>(managers, "AudioManager");
        ItemData itemData = Widget<ItemData>(managers, "ItemData");
        SkinData skinData = Widget<SkinData>(managers, "SkinData");
        Widget<PongoSkinsSprites>(managers, "PongoSkinsSprites");
        Widget<MonetizationManager>(managers, "MonetizationManager");
        Widget<IAPManager>(managers, "IAPManager");
        Widget<Purchaser>(managers, "Purchaser");
        Widget<FirebaseRecordEvent>(managers, "FirebaseRecordEvent");
        Widget<CutsceneData>(managers, "CutsceneData");
        AnimationCurveDatabase curves = Widget<AnimationCurveDatabase>(managers, "AnimationCurveDatabase");
        Widget<SpritesDatabase>(managers, "SpritesDatabase");
        Widget<CustomDefineTurnOrientation>(managers, "CustomDefineTurnOrientation");
        Widget<DebugManager>(managers, "DebugManager");

        // The match camera: LoadMatch moves CameraPosition (local) so the rig's centre, (3, 5), is
        // the centre of a 6 x 10 board; the rig puts the camera on the board's centre.
        Transform rig = Go(null, "CameraRig").transform;
        rig.position = new Vector3(3f, 5f, 0f);
        Camera mainCamera = Add<Camera>(rig, "Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.orthographic = true;
        mainCamera.orthographicSize = 6f;
        mainCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
        CameraController cameraController = mainCamera.gameObject.AddComponent<CameraController>();
        cameraController.animator = Animated(mainCamera.gameObject);
        matchManager.CameraPosition = mainCamera.transform;
        matchManager.cameraController = cameraController;
        // What the inspector holds for a level field: an empty level (height 0).
        matchManager.currentLevel = new Level();
        // The editor's own camera, fixed over its 6 x 10 level.
        Camera editorCamera = Add<Camera>(Go(null, "EditorCameraRig").transform, "EditorCamera");
        editorCamera.orthographic = true;
        editorCamera.orthographicSize = 6f;
        editorCamera.transform.position = new Vector3(0f, 2f, -10f);

        Transform uiRoot = Go(null, "UI Root").transform;
        BuildHeader(uiRoot);
        MonoBehaviour[] screens = new MonoBehaviour[13];
        screens[(int)ScreenManager.ScreenIndex.levelDesign] = BuildLevelDesign(uiRoot, editorCamera);
        MatchScreen match = BuildMatch(uiRoot, cameraController);
        screens[(int)ScreenManager.ScreenIndex.match] = match;
        screens[(int)ScreenManager.ScreenIndex.levelSelect] = BuildLevelSelect(uiRoot);
        MainScreen main = BuildMain(uiRoot);
        screens[(int)ScreenManager.ScreenIndex.main] = main;
        screens[(int)ScreenManager.ScreenIndex.shop] = BuildSkinShop(uiRoot);
        screens[(int)ScreenManager.ScreenIndex.logoScreen] = Add<LogoScreen>(uiRoot, "LogoScreen", false);
        NewSkinScreen newSkin = Widget<NewSkinScreen>(uiRoot, "NewSkinScreen", false);
        newSkin.tweens = new TweenAlpha[] { Widget<TweenAlpha>(newSkin.transform, "fadeIn") };
        screens[(int)ScreenManager.ScreenIndex.newSkin] = newSkin;
        screens[(int)ScreenManager.ScreenIndex.transition] = Widget<TransitionScreen>(uiRoot, "TransitionScreen", false);
        ShopsScreen shops = BuildShops(uiRoot);
        screens[(int)ScreenManager.ScreenIndex.shop2] = shops.powerUpShop;
        screens[(int)ScreenManager.ScreenIndex.goldshop] = shops.goldShop;
        screens[(int)ScreenManager.ScreenIndex.energyShop] = shops.energyShop;
        screens[(int)ScreenManager.ScreenIndex.shops] = shops;
        screens[(int)ScreenManager.ScreenIndex.pongoWorld] = Add<PongoWorldScreen>(uiRoot, "PongoWorldScreen", false);

        screenManager.screens = screens;
        screenManager.mainScreen = main;
        screenManager.newSkinScreen = newSkin;
        screenManager.shopsScreen = shops;
        BuildPopups(uiRoot, screenManager);
        // The frame-rate counter, drawn over every screen.
        UILabel fpsLabel = Add<UILabel>(uiRoot, "fpsLabel");
        fpsLabel.gameObject.AddComponent<HUDFPS>().textFps = fpsLabel;

        // The DOTween samples and the objects they tween.
        Basics basics = Add<Basics>(null, "Basics");
        basics.cubeA = Go(basics.transform, "cubeA").transform;
        basics.cubeB = Go(basics.transform, "cubeB").transform;
        Sequences sequences = Add<Sequences>(null, "Sequences");
        sequences.target = Go(sequences.transform, "target").transform;

        SetValues(itemData, skinData, curves, audioManager);
        BuildBoardPrefabs(boardManager, effectManager, inputManager);

        foreach (Component c in widgetOwners)
            Fill(c);
    }

    static void BuildHeader(Transform uiRoot)
    {
        // Active at load: Header.Awake sets Instance and hides it.
        Header header = Widget<Header>(uiRoot, "Header");
        header.levelObject = Go(header.transform, "levelObject");
        header.levelLabel = Add<UILabel>(header.levelObject.transform, "levelLabel");
    }

    static LevelDesignScreen BuildLevelDesign(Transform uiRoot, Camera editorCamera)
    {
        // Active at load: its Awake opens the empty editor level, ScreenManager.Start hides it.
        LevelDesignScreen editor = Widget<LevelDesignScreen>(uiRoot, "LevelDesignScreen");
        editor.thisCamera = editorCamera;
        editor.currentLevel = new Level();
        editor.LevelDesignGUI = Go(editor.transform, "LevelDesignGUI");
        editor.areaGUI = editor.LevelDesignGUI.transform;
        editor.LevelDesignGUI.AddComponent<LevelDesignHoverGUI>();
        // The labels the open-level button reads: a 0-based chapter and a level number.
        editor.chapterLabel = Add<UILabel>(editor.areaGUI, "chapterLabel");
        editor.chapterLabel.text = "0";
        editor.levelLabel = Add<UILabel>(editor.areaGUI, "levelLabel");
        editor.levelLabel.text = "1";
        return editor;
    }

    static MatchScreen BuildMatch(Transform uiRoot, CameraController cameraController)
    {
        // Active at load and at the world origin (the board is laid out under it); ScreenManager
        // hides it at the end of the first frame.
        MatchScreen match = Widget<MatchScreen>(uiRoot, "MatchScreen");
        Transform t = match.transform;
        match.GUICamera = cameraController;

        match.startMatch = Go(t, "startMatch");
        match.startMatchButton = Go(match.startMatch.transform, "startMatchButton");
        match.darknessStart = Darkness(match.startMatch.transform, "darknessStart");
        match.pressHere = Go(match.startMatch.transform, "pressHere");

        match.restartMatch = Go(t, "restartMatch", false);
        match.restartMatchButton = Go(match.restartMatch.transform, "restartMatchButton");
        match.darknessRestart = Darkness(match.restartMatch.transform, "darknessRestart");
        // The restart overlay darkens the lost board (GameStart fades the start darkness only after it).
        match.darknessRestart.from = 0f;
        match.darknessRestart.to = 0.6f;
        match.powerOffer = Widget<PowerOffer>(match.restartMatch.transform, "PowerOffer", false);
        overlays.Add(match.powerOffer.gameObject);

        match.gameInterface = Go(t, "gameInterface", false);
        Transform gui = match.gameInterface.transform;
        match.timeLabel = Add<UILabel>(gui, "timeLabel");
        match.timeProgress = new UISlider[3];
        for (int i = 0; i < 3; i++)
            match.timeProgress[i] = Add<UISlider>(gui, "timeProgress" + i);
        match.fastFowardSprite = Add<UISprite>(Go(gui, "fastFowardButton").transform, "fastFowardSprite");
        match.slowFowardSprite = Add<UISprite>(Go(gui, "slowFowardButton").transform, "slowFowardSprite");
        match.slowFowardVisual = Go(gui, "slowFowardVisual", false);
        int items = 2;
        match.itemCounters = new GameObject[items];
        match.itemCounterLabels = new UILabel[items];
        for (int i = 0; i < items; i++)
        {
            match.itemCounters[i] = Go(gui, "itemCounter" + i);
            match.itemCounterLabels[i] = Add<UILabel>(match.itemCounters[i].transform, "count");
        }

        match.endWindow = Go(t, "endWindow", false);
        Transform end = match.endWindow.transform;
        match.stars = new GameObject[3];
        match.timeProgressWin = new UISlider[3];
        match.coinsLabel = new UILabel[3];
        match.starChests = new StarChest[3];
        for (int i = 0; i < 3; i++)
        {
            match.stars[i] = Go(end, "star" + i);
            match.timeProgressWin[i] = Add<UISlider>(end, "timeProgressWin" + i);
            match.coinsLabel[i] = Add<UILabel>(Go(end, "coins" + i).transform, "coinsLabel");
            match.starChests[i] = Widget<StarChest>(end, "starChest" + i);
        }
        match.challengeLabel = Go(end, "challengeLabel");
        match.nextChapterButton = Go(end, "nextChapterButton");
        match.darknessWin = Add<TweenAlpha>(t, "darknessWin");
        match.darknessWin.gameObject.SetActive(false);
        match.newChapterObject = Go(t, "newChapterObject", false);
        match.tipWindow = Widget<TipWindow>(t, "TipWindow", false);
        overlays.AddRange(new[] { match.startMatch, match.restartMatch, match.endWindow, match.tipWindow.gameObject });
        return match;
    }

    static LevelSelectScreen BuildLevelSelect(Transform uiRoot)
    {
        // Active at load: Start lays out the chapter buttons; ScreenManager hides it after a frame.
        LevelSelectScreen select = Widget<LevelSelectScreen>(uiRoot, "LevelSelectScreen");
        Transform t = select.transform;
        select.chapterButtons = new List<ChapterButton>();
        select.levelButtons = new List<LevelButton>();
        select.chapterImages = new Sprite[4];
        for (int i = 0; i < 4; i++)
            select.chapterImages[i] = Blank("ChapterImage_0" + (i + 1));

        select.chapters = Go(t, "chapters");
        GameObject chapterView = Go(select.chapters.transform, "chapterScrollView");
        chapterView.AddComponent<UIScrollView>();
        select.chapterGrid = Add<UIGrid>(chapterView.transform, "chapterGrid");
        select.chapterGrid.cellWidth = 300f;
        select.chapterScrollBehaviour = chapterView.AddComponent<ChapterScrollBehaviour>();
        select.chapterScrollBehaviour.centerOnChild = select.chapterGrid.gameObject.AddComponent<UICenterOnChild>();

        select.levels = Go(t, "levels", false);
        Transform levels = select.levels.transform;
        GameObject levelView = Go(levels, "levelScrollView");
        levelView.AddComponent<UIScrollView>();
        select.levelGrid = Add<UIGrid>(levelView.transform, "levelGrid");
        select.levelGrid.maxPerLine = 3;
        select.levelCenterOnChild = select.levelGrid.gameObject.AddComponent<UICenterOnChild>();
        select.chapterTitle = Add<UILabel>(levels, "chapterTitle");
        select.chapterIcon = Add<UISprite>(levels, "chapterIcon");
        select.challengeWindow = Add<UISprite>(levels, "challengeWindow");
        select.challengeTitle = Go(levels, "challengeTitle").transform;
        select.nextChapterButtonGameObject = Go(levels, "nextChapterButton", false);
        select.nextChapterButton = select.nextChapterButtonGameObject.AddComponent<UIButton>();
        select.nextChapterIcon = Add<UISprite>(select.nextChapterButtonGameObject.transform, "nextChapterIcon");
        select.RescueButton = Go(levels, "RescueButton", false);
        RescuePongoWindow rescue = Widget<RescuePongoWindow>(levels, "RescuePongoWindow", false);
        overlays.Add(rescue.gameObject);
        Button(select.RescueButton, rescue, "Show");
        // Each rescue button's sprite sits on its own button object, which UpdateRescue toggles.
        rescue.rescueButton1 = Add<UISprite>(Go(rescue.transform, "rescue1").transform, "rescueButton1");
        rescue.rescueButton2 = Add<UISprite>(Go(rescue.transform, "rescue2").transform, "rescueButton2");

        select.characterButton = Go(t, "characterButton");
        Widget<CharacterButton>(select.characterButton);
        select.shopButton = Go(t, "shopButton");
        select.PongoWorldButton = Go(t, "PongoWorldButton");

        select.ChapterPrefab = BuildChapterPrefab();
        select.LevelButtonPrefab = BuildLevelButtonPrefab();
        return select;
    }

    static GameObject BuildChapterPrefab()
    {
        ChapterButton chapter = Widget<ChapterButton>(prefabs, "ChapterButton");
        // Child 0 is the content that Moving and the scroll behaviour scale.
        Go(chapter.transform, "content");
        chapter.gameObject.AddComponent<UIButton>();
        return chapter.gameObject;
    }

    static GameObject BuildLevelButtonPrefab()
    {
        LevelButton level = Widget<LevelButton>(prefabs, "LevelButton");
        level.buttonSprite = level.gameObject.AddComponent<UISprite>();
        level.button = level.gameObject.AddComponent<UIButton>();
        level.stars = new UISprite[3];
        level.starBackgrounds = new UISprite[3];
        for (int i = 0; i < 3; i++)
        {
            level.starBackgrounds[i] = Add<UISprite>(level.transform, "starBackground" + i);
            level.stars[i] = Add<UISprite>(level.starBackgrounds[i].transform, "star");
        }
        return level.gameObject;
    }

    static MainScreen BuildMain(Transform uiRoot)
    {
        MainScreen main = Widget<MainScreen>(uiRoot, "MainScreen", false);
        Transform t = main.transform;
        // A background layer that drifts and turns a little each frame.
        AnimateParallax background = Add<AnimateParallax>(t, "background");
        background.speed = 0.01f;
        background.rotationSpeed = 0.1f;
        // The credits scroll up, from the start each time they open.
        main.creditsWindow = Go(t, "creditsWindow", false);
        TweenPosition roll = main.creditsWindow.AddComponent<TweenPosition>();
        roll.from = new Vector3(0f, -400f, 0f);
        roll.to = new Vector3(0f, 400f, 0f);
        roll.duration = 10f;
        Widget<ResetTweens>(main.creditsWindow);
        main.settingsWindow = Go(t, "settingsWindow", false);
        main.settingsWindow.AddComponent<EnableDisable>();
        main.musicVolumeBar = Add<UISlider>(main.settingsWindow.transform, "musicVolumeBar");
        main.soundFXVolumeBar = Add<UISlider>(main.settingsWindow.transform, "soundFXVolumeBar");
        main.musicVolumeBar.onChange.Add(new EventDelegate(main, "UpdateVolume"));
        main.soundFXVolumeBar.onChange.Add(new EventDelegate(main, "UpdateVolume"));
        main.pongoPetWindow = Go(t, "pongoPetWindow", false);
        main.pongoPetSprite = Add<UI2DSprite>(main.pongoPetWindow.transform, "pongoPetSprite");
        main.pongoPetIcon = new UI2DSprite[] { Add<UI2DSprite>(t, "pongoPetIcon") };
        // In PongoPet.emotionalState order: neutral, sad, happy.
        main.pongoPetSprites = new Sprite[] { Blank("pet_neutral"), Blank("pet_sad"), Blank("pet_happy") };
        // The pet's starting mood, sad (PongoPet.Initialize), drawn in the window and the icon.
        main.pongoPetSprite.sprite2D = main.pongoPetIcon[0].sprite2D = main.pongoPetSprites[1];
        overlays.AddRange(new[] { main.creditsWindow, main.settingsWindow, main.pongoPetWindow });

        main.pongoAnimators = new AnimateSpriteRenderer[3];
        for (int i = 0; i < 3; i++)
            main.pongoAnimators[i] = Widget<AnimateSpriteRenderer>(t, "walkingPongo" + i);
        // Flags in language order: English, Portuguese.
        main.flags = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            LanguageItem flag = Widget<LanguageItem>(t, i == 0 ? "flagEnglish" : "flagPortuguese");
            flag.index = i;
            main.flags[i] = flag.transform;
        }
        main.selectFlag = Go(t, "selectFlag").transform;
        Widget<FreeMoneyButton>(t, "FreeMoneyButton");
        return main;
    }

    static SkinShopScreen BuildSkinShop(Transform uiRoot)
    {
        SkinShopScreen shop = Widget<SkinShopScreen>(uiRoot, "SkinShopScreen", false);
        Transform t = shop.transform;
        UIGrid grid = Add<UIGrid>(t, "SkinGrid");
        grid.maxPerLine = 3;
        shop.SkinGrid = new UIGrid[] { grid };
        // Slot i shows skin i: the default skin and the 8 rescued ones.
        shop.skinItens = new List<SkinItem>();
        for (int i = 0; i < 9; i++)
            shop.skinItens.Add(Widget<SkinItem>(grid.transform, "SkinItem" + i));
        shop.RandomSkinItem = Widget<SkinItem>(t, "RandomSkinItem");
        shop.RandomSkinItem.random = true;
        PongoSelect pongoSelect = Widget<PongoSelect>(t, "PongoSelect0");
        pongoSelect.sprite = pongoSelect.gameObject.AddComponent<UISprite>();
        pongoSelect.button = pongoSelect.gameObject.AddComponent<UIButton>();
        shop.pongoSelects = new PongoSelect[] { pongoSelect };
        return shop;
    }

    static ShopsScreen BuildShops(Transform uiRoot)
    {
        ShopsScreen shops = Widget<ShopsScreen>(uiRoot, "ShopsScreen", false);
        overlays.Add(shops.gameObject);
        GameObject view = Go(shops.transform, "shopScrollView");
        view.AddComponent<UIScrollView>();
        Transform pages = Go(view.transform, "pages").transform;
        shops.shopScrollBehaviour = view.AddComponent<ShopScrollBehaviour>();
        shops.shopScrollBehaviour.centerOnChild = pages.gameObject.AddComponent<UICenterOnChild>();

        // The pages in shopNames order; each carries its screen, as ShopScrollBehaviour.Center reads.
        PowerUpShopScreen powerUp = Widget<PowerUpShopScreen>(pages, "PowerUpShopScreen");
        powerUp.shopItems = new ShopItem[2];
        powerUp.itemsAnimators = new Animator[2];
        for (int i = 0; i < 2; i++)
            powerUp.shopItems[i] = Slot<ShopItem>(powerUp.transform, "ShopItem" + i, out powerUp.itemsAnimators[i]);

        EnergyShopScreen energy = Widget<EnergyShopScreen>(pages, "EnergyShopScreen");
        energy.energyShopItems = new EnergyShopItem[2];
        energy.itemsAnimators = new Animator[2];
        for (int i = 0; i < 2; i++)
            energy.energyShopItems[i] = Slot<EnergyShopItem>(energy.transform, "EnergyShopItem" + i, out energy.itemsAnimators[i]);

        GoldShopScreen gold = Widget<GoldShopScreen>(pages, "GoldShopScreen");
        gold.goldShopItems = new GoldShopItem[3];
        gold.itemsAnimators = new Animator[3];
        for (int i = 0; i < 3; i++)
            gold.goldShopItems[i] = Slot<GoldShopItem>(gold.transform, "GoldShopItem" + i, out gold.itemsAnimators[i]);

        shops.powerUpShop = powerUp;
        shops.energyShop = energy;
        shops.goldShop = gold;
        shops.shops = new Transform[] { powerUp.transform, energy.transform, gold.transform };
        UIGrid layout = pages.gameObject.AddComponent<UIGrid>();
        layout.cellWidth = 800f;
        layout.Reposition();
        return shops;
    }

    // A shop item: the item's component and its animator on one object, whose child 0 holds the
    // shine while it is selected.
    static T Slot<T>(Transform parent, string name, out Animator animator) where T : Component
    {
        T item = Widget<T>(parent, name);
        Go(item.transform, "icon");
        animator = Animated(item.gameObject);
        return item;
    }

    static void BuildPopups(Transform uiRoot, ScreenManager screenManager)
    {
        // All closed at load; each Show opens it over the current screen.
        screenManager.popupScreen = Overlay<PopupScreen>(uiRoot, "PopupScreen");
        screenManager.popupScreen.OKButton = Add<UIButton>(screenManager.popupScreen.transform, "OKButton");
        screenManager.popupScreen.YesButton = Add<UIButton>(screenManager.popupScreen.transform, "YesButton");
        screenManager.popupScreen.NoButton = Add<UIButton>(screenManager.popupScreen.transform, "NoButton");
        screenManager.refillPopupScreen = Overlay<RefillPoupScreen>(uiRoot, "RefillPopupScreen");
        screenManager.refillPopupScreen.shopItem = Widget<ShopItem>(screenManager.refillPopupScreen.transform, "ShopItem");
        screenManager.goldPopupScreen = Overlay<GoldPopupScreen>(uiRoot, "GoldPopupScreen");
        screenManager.energyPopupScreen = Overlay<EnergyPopupScreen>(uiRoot, "EnergyPopupScreen");
        screenManager.loadingVideoPopup = Overlay<LoadingVideoPopup>(uiRoot, "LoadingVideoPopup");
        screenManager.pongoRescuePopup = Overlay<PongoRescuePopup>(uiRoot, "PongoRescuePopup");
        // The tutorial windows show the power-up's "how to" text, a scene label localized from its key.
        screenManager.slowFowardTuto = Overlay<Window>(uiRoot, "SlowFowardTutorial");
        Add<UILabel>(screenManager.slowFowardTuto.transform, "text").gameObject.AddComponent<UILocalize>().key = "slow_time_how_to";
        screenManager.freezeUnitTuto = Overlay<Window>(uiRoot, "FreezeUnitTutorial");
        Add<UILabel>(screenManager.freezeUnitTuto.transform, "text").gameObject.AddComponent<UILocalize>().key = "freeze_pongo_how_to";
    }

    // The inspector's values: the power-ups, the energy and gold items, the 9 skins, the curves.
    static void SetValues(ItemData itemData, SkinData skinData, AnimationCurveDatabase curves, AudioManager audio)
    {
        itemData.ItemLibrary = new Item[]
        {
            new Item { localizationCode = "slow_time", price = 300, numberBought = 3, discount = 0.25f },
            new Item { localizationCode = "freeze_pongo", price = 500, numberBought = 3, discount = 0.25f },
        };
        // [0] the video refill (price 0), [1] the max-energy upgrade, bought 3 times at most.
        itemData.EnergyItemLibrary = new EnergyItem[]
        {
            new EnergyItem(5, 0, false, 0, "energy_video") { localizationCode = "energy_video" },
            new EnergyItem(5, 500, true, 3, "max_energy") { localizationCode = "max_energy" },
        };
        itemData.GoldItemLibrary = new GoldItem[]
        {
            new GoldItem(500, 1, IAPManager.productName.smallCoins),
            new GoldItem(1500, 3, IAPManager.productName.mediumCoins),
            new GoldItem(5000, 8, IAPManager.productName.LargeCoins),
        };
        skinData.library = new List<SkinInfo>();
        for (int i = 0; i < 9; i++)
            skinData.library.Add(new SkinInfo { name = Localization.Get("skin" + i + "_name"), description = Localization.Get("skin" + i + "_description") });

        curves.library = new AnimationCurve[]
        {
            // InOutExpo and OutExpo, sampled.
            new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.3f, 0.03f), new Keyframe(0.5f, 0.5f), new Keyframe(0.7f, 0.97f), new Keyframe(1f, 1f)),
            new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 0.75f), new Keyframe(0.5f, 0.97f), new Keyframe(1f, 1f)),
        };
        BuildAudio(audio);
    }

    // The music player, four effects players, the two tracks (AudioManager.Music order) and a blank
    // clip for each sound the game plays by name (one second each; the fanfare two, as the music
    // waits for it).
    static void BuildAudio(AudioManager audio)
    {
        const int rate = 22050;
        audio.musicSource = Add<AudioSource>(audio.transform, "music");
        audio.musicSource.loop = true;
        audio.soundSources = new AudioSource[4];
        for (int i = 0; i < 4; i++)
            audio.soundSources[i] = Add<AudioSource>(audio.transform, "sound" + i);
        audio.musicTracks = new AudioClip[]
        {
            AudioClip.Create("match_music", rate * 60, 1, rate, false),
            AudioClip.Create("main_music", rate * 60, 1, rate, false),
        };
        string[] names =
        {
            "172660_boing-jump-raw-aif-7967", "172660_boingmaker_boing-jump-cc-by-rawsampler-boing-raw-aif-7967",
            "172660_userone_boing-jump-cc-by-usertwo-boing-raw-aif-7967", "333818__fieldrecorder__cracking-crunching-a2",
            "337032__clickmaker__toneclick-3", "346694__adam-n__body-fall-02", "352197__fieldrecorder__snapping-wooden-fence-k2",
            "77936__benboncan__ropeswoosh-1-ICONIN", "77936__benboncan__ropeswoosh-1-ICONOUT",
            "77936__sampleauthor__ropeswoosh-1-ICONIN", "77936__sampleauthor__ropeswoosh-1-ICONOUT",
            "77936__soundartist__ropeswoosh-1-ICONIN", "77936__soundartist__ropeswoosh-1-ICONOUT",
            "77936__swooshmaker__ropeswoosh-1-ICONIN", "77936__swooshmaker__ropeswoosh-1-ICONOUT",
            "77936__userthree__ropeswoosh-1-ICONOUT", "94185__nbs-dark__explosion", "Craw_hunt", "Fanfare", "HELP1",
            "ICONSLCT", "LETSGO1", "Ooof1", "Ooof2", "WOW1", "Yipee1", "coins (1)", "coins (2)", "coins (3)", "coins (4)",
            "coins (5)", "heal & buff (1)", "spike_rise", "switch_click",
        };
        audio.sounds = new AudioClip[names.Length];
        for (int i = 0; i < names.Length; i++)
            audio.sounds[i] = AudioClip.Create(names[i], names[i] == "Fanfare" ? rate * 2 : rate, 1, rate, false);
    }

    // ---- helpers ----

    static GameObject Go(Transform parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent;
        else
            roots.Add(go);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Go(parent, name, active).AddComponent<T>();
    }

    // A game component whose blank widget fields the generic step fills.
    static T Widget<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Widget<T>(Go(parent, name, active));
    }

    static T Widget<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        widgetOwners.Add(c);
        return c;
    }

    static T Overlay<T>(Transform parent, string name) where T : Component
    {
        T c = Widget<T>(parent, name, false);
        overlays.Add(c.gameObject);
        return c;
    }

    // A button on go whose click calls method on target.
    static void Button(GameObject go, MonoBehaviour target, string method)
    {
        go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
        wired.Add(new KeyValuePair<GameObject, Component>(go, target));
    }

    // A dark full-screen sprite that fades: the tween and the sprite it fades on one object.
    static TweenAlpha Darkness(Transform parent, string name)
    {
        UISprite sprite = Add<UISprite>(parent, name);
        sprite.color = new Color(0f, 0f, 0f, 0.6f);
        TweenAlpha tween = sprite.gameObject.AddComponent<TweenAlpha>();
        tween.from = 0.6f;
        tween.to = 0f;
        tween.duration = 0.5f;
        return tween;
    }

    static Sprite Blank(string name)
    {
        return new Sprite(name);
    }

    // An Animator with the UI controller: the triggers, ints and bools the widgets set.
    static Animator Animated(GameObject go)
    {
        Animator animator = go.AddComponent<Animator>();
        if (uiController == null)
        {
            uiController = new AnimatorController();
            uiController.AddState("Idle");
            foreach (string trigger in new[] { "Open", "Select", "Animate", "Reset", "Appear", "Boing", "Hatch", "Fall", "Start" })
                uiController.AddParameter(trigger, AnimatorControllerParameterType.Trigger);
            uiController.AddParameter("Stage", AnimatorControllerParameterType.Int);
            uiController.AddParameter("Direction", AnimatorControllerParameterType.Int);
            uiController.AddParameter("State", AnimatorControllerParameterType.Bool);
        }
        animator.runtimeAnimatorController = uiController;
        return animator;
    }

    /// <summary>
    /// The generic step: each still-null public field of c whose type is a GameObject, Transform or
    /// engine/NGUI component gets a blank child object of that type (named as the field), and
    /// arrays and lists get the empty value Unity's serializer gives them. Values that matter are
    /// set by hand before this runs.
    /// </summary>
    static void Fill(Component c)
    {
        foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            if (field.GetValue(c) != null || field.IsNotSerialized || field.Name == "centeredObject")
                continue;
            object value = null;
            if (type.IsArray && type.GetArrayRank() == 1)
                value = Array.CreateInstance(type.GetElementType(), 0);
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && !type.GetGenericArguments()[0].IsArray)
                value = Activator.CreateInstance(type);
            else if (type == typeof(GameObject))
                value = Go(c.transform, field.Name);
            else if (type == typeof(Transform))
                value = Go(c.transform, field.Name).transform;
            else if (type == typeof(Animator))
                value = Animated(Go(c.transform, field.Name));
            else if (typeof(Component).IsAssignableFrom(type) && type != typeof(Camera)
                     && (type.Assembly == typeof(GameObject).Assembly || type == typeof(AnimateNGUISprite)))
            {
                Component child = Go(c.transform, field.Name).AddComponent(type);
                if (type == typeof(AnimateNGUISprite))
                {
                    Fill(child);
                    // The shine's frames: the sprites shine_0, shine_1, ... of the blank "shine" sheet.
                    AnimateNGUISprite shine = (AnimateNGUISprite)child;
                    shine.spriteName = "shine_";
                    shine.frameEnding = Resources.LoadAll<Sprite>("shine").Length;
                    shine.timePerFrame = 0.1f;
                }
                value = child;
            }
            if (value != null)
                field.SetValue(c, value);
        }
    }
}
