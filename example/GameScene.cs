/*
 * The host's part: builds the game's scene in code, as the engine would load it, from the game's
 * real components with blank placeholder art (named, empty sprites and clips). Prefabs are kept
 * under an inactive holder so that Instantiate copies them; the scene's roots wake in order once
 * every field is set.
 */
using System;
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the whole scene in code: each manager becomes its own inactive root object, its fields
/// are filled with placeholder objects and prefabs, and only at the end are the roots switched on,
/// in the order they were made. Prefabs, effects, level layouts and dialog templates all go under
/// one inactive holder, so they never run themselves and only their copies do. Small helpers make
/// nodes, labels, pictures, buttons and dialogs. Each dialog builder returns a component that goes
/// into MenuManager's prefab list, and the debug panel is built straight into the canvas.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Shared with Host, whose star reading compares an image's red and green with StarOn to tell a
    /// lit star from an unlit one, so changing these colours changes what Host prints.
    /// </summary>
    public static readonly Color StarOn = new Color(1f, 0.85f, 0f), StarOff = new Color(0.4f, 0.4f, 0.4f);
    /// <summary>
    /// The inactive holder every prefab is parented to; it is set at the top of Build and read by
    /// the helpers, so no helper that uses it may run before Build starts.
    /// </summary>
    static Transform prefabs;
    /// <summary>
    /// One controller, with clips named "animIn" and "animOut", shared by every animated dialog's
    /// Animator.
    /// </summary>
    static RuntimeAnimatorController uiAnimations;

    public static void Build()
    {
        // With no parent, Node leaves the holder inactive, so every child below it is inactive in
        // the hierarchy and its components stay asleep while Instantiate can still copy them.
        prefabs = Node("Prefabs", null).transform;
        uiAnimations = new RuntimeAnimatorController
        {
            name = "UIAnimations",
            animationClips = new[] { new AnimationClip { name = "animIn", length = 0.3f }, new AnimationClip { name = "animOut", length = 0.3f } }
        };
        // Filled by Manager in call order; the loop at the end of Build activates the roots in
        // this same order.
        var roots = new List<GameObject>();
        // Each manager gets an inactive root of its own, named after the type and carrying the one
        // component T, so its fields can be set before it wakes.
        GameObject Manager<T>() where T : Component
        {
            GameObject go = Node(typeof(T).Name, null, typeof(T));
            roots.Add(go);
            return go;
        }

        // Manager returns the GameObject, so the component is fetched back to fill its fields.
        GameManager game = Manager<GameManager>().GetComponent<GameManager>();
        game.ropeMaterial = new Material { name = "Rope" };
        TutorialsManager tutorials = Manager<TutorialsManager>().GetComponent<TutorialsManager>();

        LevelsManager levels = Manager<LevelsManager>().GetComponent<LevelsManager>();
        levels.levelOnStage = 3;
        // The death zone is a prefab under the holder; its collider is made a trigger on the next
        // line.
        levels.destroyer = Node("DeathZone", prefabs, typeof(Collider2D), typeof(Destroyer));
        levels.destroyer.GetComponent<Collider2D>().isTrigger = true;
        // Two stages: the first holds Level1 to Level3, with only Level1 built with the moving
        // parts, and the second holds Level4 and Level5.
        levels.stages = new List<Stage>
        {
            new Stage { name = "草原", levels = new List<LevelController> { Level("Level1", true), Level("Level2", false), Level("Level3", false) } },
            new Stage { name = "雪山", levels = new List<LevelController> { Level("Level4", false), Level("Level5", false) } },
        };

        Manager<StarManager>();
        PlayersManager players = Manager<PlayersManager>().GetComponent<PlayersManager>();
        // The stickman prefab carries the physics body, collider, sprite and both line-type
        // renderers, and no game script is added here.
        players.stickMan = Node("Stickman", prefabs, typeof(Rigidbody2D), typeof(Collider2D), typeof(SpriteRenderer), typeof(TrailRenderer), typeof(LineRenderer));
        // Ninja and Cream cost 0, Alien 100 and Cup 300; all are of the Coin kind except Cream,
        // which is of the Reward kind.
        players.bases = new[] { Skin("Ninja", ItemKind.Coin, 0), Skin("Alien", ItemKind.Coin, 100), Skin("Cream", ItemKind.Reward, 0), Skin("Cup", ItemKind.Coin, 300) };
        Manager<Inventory>();

        BackgroundsManager backgrounds = Manager<BackgroundsManager>().GetComponent<BackgroundsManager>();
        // Three backdrops, each with its own preview, background sprite and front and back
        // materials named after it.
        backgrounds.backgrounds = new[] { Backdrop("Meadow"), Backdrop("Snow"), Backdrop("Soon") };

        SoundsManager sounds = Manager<SoundsManager>().GetComponent<SoundsManager>();
        // Reflection covers every public field of SoundsManager, static ones included, and gives
        // each one an empty clip named after the field. A public field whose type can't hold an
        // AudioClip would make SetValue throw and stop Build.
        foreach (var field in typeof(SoundsManager).GetFields())
            field.SetValue(sounds, new AudioClip { name = field.Name });
        AudiosManager audios = Manager<AudiosManager>().GetComponent<AudiosManager>();
        // Both sources are children of the manager's root, so they wake together with it.
        audios.background = Add<AudioSource>("Music", audios.transform);
        audios.effect = Add<AudioSource>("Effects", audios.transform);

        ObjectPool pool = Manager<ObjectPool>().GetComponent<ObjectPool>();
        // The pool's holder sits under the pool's own root, not under the prefab holder, so
        // anything parented to it becomes active along with that root.
        pool.pool = Node("Pool", pool.transform).transform;
        // Three effect groups, each with a count of 2 and its own prefab built by Fx.
        pool.groups = new[] { Fx(ObjectKind.FxWin), Fx(ObjectKind.FxDie), Fx(ObjectKind.FxStar) };

        FortunesManager fortunes = Manager<FortunesManager>().GetComponent<FortunesManager>();
        // Six values, one for each of the six slots the main screen builds.
        int[] wheel = { 100, 200, 50, 300, 150, 500 };
        // The rate falls as the value rises: 600/50 gives 12, 600/100 gives 6 and 600/500 gives
        // 1.2. Each preview sprite is named "Coins" plus the value, for example "Coins300".
        fortunes.rewards = Array.ConvertAll(wheel, value => new FortunesRewards { sprPreview = Art("Coins" + value), rate = 600f / value, value = value });

        PurchasingManager purchasing = Manager<PurchasingManager>().GetComponent<PurchasingManager>();
        // The remove-ads id is kept apart from the coin packs.
        purchasing.removeAd = "remove_ads";
        // Three coin packs, each id also used as the preview sprite name and the product name.
        purchasing.products = new[] { Pack("coins_small", 1000), Pack("coins_medium", 2500), Pack("coins_large", 6000) };

        Manager<AdController>();
        Manager<AdmobController>();
        AdNativeController natives = Manager<AdNativeController>().GetComponent<AdNativeController>();
        // One layout per value of NativeKind, so a new kind in the enum adds a layout prefab named
        // "Native" plus the kind without any change here.
        natives.layouts = Array.ConvertAll((NativeKind[])Enum.GetValues(typeof(NativeKind)), kind => new NativeLayout { kind = kind, element = NativeLayout("Native" + kind) });
        Manager<AdUnity>();
        Manager<CSharpCallAndroid>();
        // The background root gets its renderer after Manager, because Manager adds only the one
        // component type.
        Manager<Background>().AddComponent<SpriteRenderer>();
        // The camera root is tagged MainCamera, pulled back to z -10 so it looks at the sprites
        // placed at z 0, and given a Camera and an Animator.
        GameObject camera = Manager<MainCamera>();
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>().orthographicSize = 960f;
        camera.AddComponent<Animator>();
        Manager<UIsManager>();

        // Canvas is itself a Component, so Manager can make a root that carries it. It is the last
        // root made, so it also wakes last.
        GameObject canvas = Manager<Canvas>();
        canvas.AddComponent<CanvasRenderMode>().mode = RenderMode.ScreenSpaceCamera;
        // MenuManager is a child of the canvas, and Host treats its active children as the open
        // dialogs.
        MenuManager menus = Add<MenuManager>("MenuManager", canvas.transform);
        // The dialog templates are each built under the prefab holder; the debug menu builds
        // itself from the same holder through its own class.
        menus.prefabs = new MonoBehaviour[]
        {
            Loading(), MainScreen(), LevelGrid(), Ready(), GamePlay(), Pause(), Win(), Lose(), Revive(), Shop(), PlayerUnlock(),
            Iap(), GetCoin(), Rate(), ComingSoon(), DebugReward(), DebugInters(), DebugMenu.Prefab(prefabs),
        };
        // The debug panel sits directly under the canvas beside MenuManager, so Host finds it in
        // its scene pass and not among the dialogs.
        DebugPanel(canvas.transform, tutorials);

        // Roots wake only here, after all fields are set, so each manager's Awake and OnEnable see
        // a filled object. Moving a Manager call earlier or later changes its place in this wake
        // order.
        foreach (GameObject root in roots) root.SetActive(true);
    }

    /*------------------------------------------- Building blocks -------------------------------------------*/

    static GameObject Node(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        // Only parentless nodes are made inactive. A node with a parent stays active itself and
        // follows its parent's state, and SetParent with false keeps its local position rather
        // than its world one.
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        // Components are added in the given order, after the parent is set.
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Node(name, parent, typeof(T)).GetComponent<T>();

    static Text Label(string name, Transform parent, string text = null)
    {
        // The default text is null, which Host treats as empty and does not print.
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, string sprite = null)
    {
        Image image = Add<Image>(name, parent);
        // Without a name the sprite stays empty; with a name it gets a fresh blank sprite of that
        // name.
        image.sprite = sprite == null ? null : Art(sprite);
        return image;
    }

    /// <summary>A button with its image, the press effect, an optional label and an optional inspector-bound method.</summary>
    static Button Btn(string name, Transform parent, string label = null, UnityAction bound = null, params Type[] components)
    {
        // Every button carries an Image, a Button and the press effect before any extra component
        // is added, so the extras find these already in place.
        GameObject go = Node(name, parent, typeof(Image), typeof(Button), typeof(BtnEffector));
        foreach (Type type in components) go.AddComponent(type);
        // When present, the label is the button's first child, which is where Host's Describe
        // looks for a child named "Label".
        if (label != null) Label("Label", go.transform, label);
        Button button = go.GetComponent<Button>();
        // A persistent listener is stored with the button, so Instantiate copies it along with the
        // prefab; a listener added through onClick.AddListener would not be kept in a copy.
        if (bound != null) UnityEventTools.AddPersistentListener(button.onClick, bound);
        return button;
    }

    /// <summary>
    /// Each call makes a new sprite that has only a name, so two calls with the same name give two
    /// distinct sprites.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static Image[] Stars(Transform parent)
    {
        // Host recognises this row by its name "Stars" and prints its three images as one line.
        Transform row = Node("Stars", parent).transform;
        return new[] { Picture("Star", row), Picture("Star", row), Picture("Star", row) };
    }

    /// <summary>A dialog prefab: its root, the Panel that holds its content (child 0), and a UIAnimation where it closes through one.</summary>
    static T Dialog<T>(bool cancelable, bool animated = false) where T : Dialog
    {
        // The dialog root is named after its type and parented to the holder.
        GameObject go = Node(typeof(T).Name, prefabs);
        // The Panel is created before anything else so that it is child 0, which Panel relies on;
        // a child added to the root before it would break every builder that calls Panel.
        Node("Panel", go.transform);
        if (animated)
        {
            // Only for animated dialogs: the Animator gets the shared controller and is handed to
            // UIAnimation as its template.
            Animator animator = go.AddComponent<Animator>();
            animator.runtimeAnimatorController = uiAnimations;
            go.AddComponent<UIAnimation>().animatorTemplate = animator;
        }
        // The dialog component is added last, after the Animator and UIAnimation when they are
        // present.
        T dialog = go.AddComponent<T>();
        dialog.Cancelable = cancelable;
        return dialog;
    }

    /// <summary>
    /// Returns child 0 of the dialog's root, which is the Panel for any dialog made by Dialog.
    /// </summary>
    static Transform Panel(Component dialog) => dialog.transform.GetChild(0);

    /*------------------------------------------- Game objects -------------------------------------------*/

    static LevelController Level(string name, bool withMovers)
    {
        // Each level is a prefab under the holder, with its parts as children at fixed local
        // positions.
        GameObject go = Node(name, prefabs);
        LevelController level = go.AddComponent<LevelController>();
        // Part places a child at (x, y, 0) and, when trigger is set, makes its Collider2D a
        // trigger. A trigger part must therefore list Collider2D among its components, or
        // GetComponent returns null.
        GameObject Part(string part, float x, float y, bool trigger, params Type[] components)
        {
            GameObject child = Node(part, go.transform, components);
            child.transform.localPosition = new Vector3(x, y, 0f);
            if (trigger) child.GetComponent<Collider2D>().isTrigger = true;
            return child;
        }
        // The player start at the origin keeps the default kind; the bot start one unit to its
        // left is set to Bot.
        Part("PlayerStart", 0f, 0f, false, typeof(StickmanContainer));
        Part("BotStart", -1f, 0f, false, typeof(StickmanContainer)).GetComponent<StickmanContainer>().kind = StickmanKind.Bot;
        Part("Hook1", 3f, 2f, false, typeof(Animator), typeof(Hook));
        Part("Hook2", 8f, 3f, false, typeof(Animator), typeof(Hook));
        // Both stars and the win flag are triggers; the spring's collider stays solid, and the
        // hooks have no collider.
        Part("Star1", 2f, 1f, true, typeof(SpriteRenderer), typeof(Collider2D), typeof(Star));
        Part("Star2", 6f, 2f, true, typeof(SpriteRenderer), typeof(Collider2D), typeof(Star));
        Part("Spring", 0f, -3f, false, typeof(Collider2D), typeof(Animator), typeof(Spring));
        Part("WinFlag", 12f, 0f, true, typeof(Collider2D), typeof(WinFlag));
        // Levels built without movers stop here with eight parts; with movers they also get a
        // rotator, a transitor and a bird.
        if (!withMovers) return level;
        Part("Rotator", 5f, 0f, false, typeof(SpriteRenderer), typeof(Rotator));
        // The transitor sits at the level origin, so its points A at (4, -2) and B at (9, -2) are
        // also level coordinates. The saw it moves is its own child, with a sprite named "Saw".
        Transitor transitor = Part("Transitor", 0f, 0f, false, typeof(Transitor)).GetComponent<Transitor>();
        transitor.machine = Add<SpriteRenderer>("Saw", transitor.transform).transform;
        transitor.machine.GetComponent<SpriteRenderer>().sprite = Art("Saw");
        transitor.transportA = Node("PointA", transitor.transform).transform;
        transitor.transportA.localPosition = new Vector3(4f, -2f, 0f);
        transitor.transportB = Node("PointB", transitor.transform).transform;
        transitor.transportB.localPosition = new Vector3(9f, -2f, 0f);
        transitor.isLoop = true;
        Part("Bird", 10f, 2f, true, typeof(SpriteRenderer), typeof(Collider2D), typeof(Animator), typeof(FlappingBird));
        return level;
    }

    /// <summary>
    /// Every sprite of a skin is named after the skin plus a suffix, for example "Alien_preview"
    /// and "Alien_swing1" for Alien.
    /// </summary>
    static PlayerBase Skin(string name, ItemKind kind, int price) => new PlayerBase
    {
        name = name, kind = kind, price = price,
        sprPreview = Art(name + "_preview"), sprRolling = Art(name + "_rolling"), sprDrop = Art(name + "_drop"),
        sprSwings = new[] { Art(name + "_swing1"), Art(name + "_swing2") }, sprHolding = Art(name + "_holding"), sprWin = Art(name + "_win"),
    };

    /// <summary>
    /// Backdrops use the same naming: "Snow" gives "Snow_preview", "Snow_background", "Snow_front"
    /// and "Snow_back".
    /// </summary>
    static BackgroundTexture Backdrop(string name) => new BackgroundTexture
    {
        name = name, preview = Art(name + "_preview"), background = Art(name + "_background"),
        frontQuad = new Material { name = name + "_front" }, backQuad = new Material { name = name + "_back" },
    };

    static ObjectGroup Fx(ObjectKind kind)
    {
        // The effect prefab is named after its kind, for example "FxWin", and lives under the
        // holder.
        Effect effect = Add<Effect>(kind.ToString(), prefabs);
        effect.lifeTime = 1f;
        effect.gameObject.AddComponent<SpriteRenderer>();
        // The group holds the prefab's object with a count of 2.
        return new ObjectGroup { kind = kind, obj = effect.gameObject, number = 2 };
    }

    /// <summary>
    /// The id fills the sprite name, the name and the product id alike; saleOff is an empty string.
    /// </summary>
    static Products Pack(string id, int value) => new Products { sprPreview = Art(id), name = id, productID = id, saleOff = "", value = value };

    static Transform NativeLayout(string name)
    {
        // Every element of the layout is a child of Container, and the call-to-action text sits
        // under its own CallToAction node.
        AdNativeLayout layout = Add<AdNativeLayout>(name, prefabs);
        Transform container = Node("Container", layout.transform).transform;
        layout.container = container.gameObject;
        layout.txtHeadLine = Label("Headline", container);
        layout.txtBodyText = Label("Body", container);
        layout.txtAdversiterText = Label("Advertiser", container);
        layout.adChoicesLogo = Add<MeshRenderer>("AdChoices", container);
        layout.adIcon = Add<MeshRenderer>("Icon", container);
        layout.adCTA = Node("CallToAction", container);
        layout.txtCallToActionText = Label("Label", layout.adCTA.transform);
        layout.adLabels = new[] { Label("AdLabel", container, "广告").gameObject };
        layout.adImages = new List<GameObject> { Node("Image", container, typeof(MeshRenderer)) };
        // The transform is returned because the entries built in Build hold a Transform.
        return layout.transform;
    }

    /*------------------------------------------- Dialogs -------------------------------------------*/

    static UILoading Loading()
    {
        // Not cancelable and not animated; its only element is the progress image, which Host
        // prints as a percentage while its fill is below 1.
        UILoading dialog = Dialog<UILoading>(false);
        dialog.imgProgress = Picture("Progress", Panel(dialog));
        return dialog;
    }

    static UIMain MainScreen()
    {
        UIMain dialog = Dialog<UIMain>(false);
        Transform panel = Panel(dialog);
        Label("Coins", panel).gameObject.AddComponent<TxtCoin>();
        // The free-coin button carries BtnFreeCoin, whose reward label and two values, 50 and 150,
        // are set on the next lines.
        Button freeCoin = Btn("BtnFreeCoin", panel, null, null, typeof(BtnFreeCoin));
        freeCoin.GetComponent<BtnFreeCoin>().txtReward = Label("Reward", freeCoin.transform);
        freeCoin.GetComponent<BtnFreeCoin>().values = new[] { 50, 150 };
        dialog.addCoinGO = freeCoin.gameObject;

        // The stage bar gets a Grid child for its cards, a card template made under the holder,
        // and two buttons. btnOlder is the object named BtnLeft and btnPrev the one named
        // BtnRight, and those names are what Host finds them by.
        SnapBar bar = Add<SnapBar>("StageBar", panel);
        bar.contentsGrid = Node("Grid", bar.transform).transform;
        bar.contentPrefab = StageCard();
        bar.contentNumber = 3;
        bar.contentMargin = 820f;
        bar.uI.btnOlder = Btn("BtnLeft", bar.transform, "<");
        bar.uI.btnPrev = Btn("BtnRight", bar.transform, ">");
        dialog.snapRect = bar;
        dialog.txtPage = Label("Page", panel);

        SpinController spin = Add<SpinController>("Wheel", panel);
        spin.container = Node("Slots", spin.transform).transform;
        // Six slots in two rows of three, 200 apart: slot i sits at x = (i % 3) * 200 and y = -(i
        // / 3) * 200, so slot 4 is at (200, -200).
        for (int i = 0; i < 6; i++)
        {
            SpinSlot slot = Add<SpinSlot>("Slot", spin.container);
            slot.transform.localPosition = new Vector3(i % 3 * 200f, -(i / 3) * 200f, 0f);
            slot.imgSlot = Picture("Icon", slot.transform);
            slot.txtValue = Label("Value", slot.transform);
        }
        // The frame is a separate picture on the wheel; Host reports the slot whose world position
        // equals the frame's.
        spin.slotBoder = Picture("Frame", spin.transform, "Frame").transform;
        spin.btnStart = Btn("BtnSpin", spin.transform, "抽奖");
        spin.block = Picture("SpinBlock", spin.transform).gameObject;
        spin.varianceRound = new Vector2(2f, 4f);
        dialog.zhuanpanADGo = spin.gameObject;

        // The shop, IAP, sound, rate, privacy and remove-ad buttons each carry their own behaviour
        // component and no bound method; the shop button is also stored on the dialog.
        dialog.shopGo = Btn("BtnShop", panel, "商店", null, typeof(BtnShop)).gameObject;
        Btn("BtnIAP", panel, "金币", null, typeof(BtnIAP));
        BtnSound sound = Btn("BtnSound", panel, null, null, typeof(BtnSound)).GetComponent<BtnSound>();
        sound.sprOn = Art("SoundOn");
        sound.sprOff = Art("SoundOff");
        Btn("BtnRate", panel, "评分", null, typeof(BtnRate));
        Btn("BtnPrivacy", panel, "隐私", null, typeof(BtnYinsi));
        Btn("BtnRemoveAd", panel, "去广告", null, typeof(BtnRemoveAd));
        return dialog;
    }

    static GameObject StageCard()
    {
        // The card template is a button under the holder carrying BtnMap. Its lock picture uses a
        // sprite named "Lock", and its locked colour is StarOff.
        BtnMap card = Btn("StageCard", prefabs, null, null, typeof(BtnMap)).GetComponent<BtnMap>();
        card.imgPreview = Picture("Preview", card.transform);
        card.imgLocking = Picture("Lock", card.transform, "Lock");
        card.txtStageName = Label("StageName", card.transform);
        card.txtLevelRange = Label("LevelRange", card.transform);
        card.clLocking = StarOff;
        return card.gameObject;
    }

    static UILevel LevelGrid()
    {
        // Cancelable and animated.
        UILevel dialog = Dialog<UILevel>(true, true);
        Transform panel = Panel(dialog);
        dialog.txtStageName = Label("StageName", panel);
        dialog.txtLevelRange = Label("LevelRange", panel);
        dialog.imgPreview = Picture("Preview", panel);
        dialog.buttonGrid = Node("Grid", panel).transform;
        dialog.btnClose = Btn("BtnClose", panel, "X");
        // The level button template lives under the holder and not in the dialog's panel, so it
        // never shows as part of the dialog. It has a label, a row of three stars, three state
        // sprites and both star colours.
        BtnLevel button = Btn("BtnLevel", prefabs, null, null, typeof(BtnLevel)).GetComponent<BtnLevel>();
        button.txtLevel = Label("Label", button.transform);
        button.stars = Stars(button.transform);
        button.sprUnlocked = Art("LevelUnlocked");
        button.sprStaying = Art("LevelStaying");
        button.sprLocking = Art("LevelLocked");
        button.clStarOn = StarOn;
        button.clStarOff = StarOff;
        dialog.button = button;
        return dialog;
    }

    static UIReady Ready()
    {
        UIReady dialog = Dialog<UIReady>(false);
        Transform panel = Panel(dialog);
        dialog.txtStageName = Label("StageName", panel);
        dialog.txtLevel = Label("Level", panel);
        dialog.imgStage = Picture("StagePreview", panel);
        dialog.btnReady = Btn("BtnReady", panel, "开始");
        dialog.nativeRoot = Node("NativeRoot", panel).transform;
        return dialog;
    }

    static UIGamePlay GamePlay()
    {
        UIGamePlay dialog = Dialog<UIGamePlay>(false);
        Transform panel = Panel(dialog);
        // The panel object itself is also kept on the dialog.
        dialog.panel = panel.gameObject;
        dialog.txtStar = Label("StarCount", panel);
        Btn("BtnPause", panel, "暂停", null, typeof(BtnPause));
        // The hook, release and help buttons call this dialog's methods through persistent
        // listeners, while the pause button carries BtnPause instead.
        Btn("BtnHook", panel, "抓", dialog.Hook);
        Btn("BtnRelease", panel, "放", dialog.None);
        Btn("BtnHelp", panel, "?", dialog.Tutorial);
        dialog.gameTutorial = Label("Tutorial", panel, "按住抓钩，松开放手").gameObject;
        return dialog;
    }

    static UIPause Pause()
    {
        UIPause dialog = Dialog<UIPause>(false, true);
        Transform panel = Panel(dialog);
        dialog.txtStageName = Label("StageName", panel);
        dialog.txtLevel = Label("Level", panel);
        dialog.imgStage = Picture("StagePreview", panel);
        // Resume, restart and home call the dialog's own methods; home also carries BtnMain.
        Btn("BtnResume", panel, "继续", dialog.CloseUI);
        Btn("BtnRestart", panel, "重来", dialog.Restart);
        Btn("BtnHome", panel, "主页", dialog.BackMain, typeof(BtnMain));
        return dialog;
    }

    static UIWin Win()
    {
        UIWin dialog = Dialog<UIWin>(false, true);
        Transform panel = Panel(dialog);
        // The win and lose dialogs both use the three-star row and both star colours.
        dialog.stars = Stars(panel);
        dialog.clStarOn = StarOn;
        dialog.clStarOff = StarOff;
        dialog.btnNext = Btn("BtnNext", panel, "下一关");
        Btn("BtnHome", panel, "主页", null, typeof(BtnMain));
        return dialog;
    }

    static UILose Lose()
    {
        UILose dialog = Dialog<UILose>(false, true);
        Transform panel = Panel(dialog);
        dialog.stars = Stars(panel);
        dialog.clStarOn = StarOn;
        dialog.clStarOff = StarOff;
        dialog.nativeRoot = Node("NativeRoot", panel).transform;
        dialog.btnReplay = Btn("BtnReplay", panel, "重玩");
        dialog.shopGo = Btn("BtnShop", panel, "商店", null, typeof(BtnShop)).gameObject;
        Btn("BtnHome", panel, "主页", null, typeof(BtnMain));
        return dialog;
    }

    static UIRevive Revive()
    {
        // Neither cancelable nor animated.
        UIRevive dialog = Dialog<UIRevive>(false);
        Transform panel = Panel(dialog);
        dialog.txtTime = Label("Time", panel);
        dialog.btnRevive = Btn("BtnRevive", panel, "复活");
        dialog.btnClose = Btn("BtnClose", panel, "X");
        return dialog;
    }

    static UIShop Shop()
    {
        UIShop dialog = Dialog<UIShop>(true, true);
        Transform panel = Panel(dialog);
        dialog.btnBack = Btn("BtnBack", panel, "返回");
        // The scroll's Content node is where shop items go; the item template is made under the
        // holder.
        dialog.gridPlayer = Add<ScrollRect>("Scroll", panel);
        dialog.gridPlayer.content = Node("Content", dialog.gridPlayer.transform).transform;
        // The item's root is an Image, used as its background, with ItemPlayer added on the same
        // object.
        ItemPlayer item = Add<Image>("ItemPlayer", prefabs).gameObject.AddComponent<ItemPlayer>();
        item.imgBackground = item.GetComponent<Image>();
        item.imgPreview = Picture("Preview", item.transform);
        item.imgPreview.gameObject.AddComponent<Animator>();
        item.txtName = Label("Name", item.transform);
        item.txtPrice = Label("Price", item.transform);
        // The video and buy buttons both call item.Buy and the select button calls item.Select;
        // "Using" is a plain label, not a button.
        item.btnReward = Btn("BtnVideo", item.transform, "视频", item.Buy).gameObject;
        item.btnBuy = Btn("BtnBuy", item.transform, "购买", item.Buy).gameObject;
        item.btnEquipt = Btn("BtnSelect", item.transform, "选择", item.Select).gameObject;
        item.btnUsing = Label("Using", item.transform, "使用中").gameObject;
        item.fxUsing = Picture("FxUsing", item.transform).gameObject;
        item.normalColor = Color.white;
        // The in-use colour is the same as StarOn.
        item.usingColor = StarOn;
        dialog.itemPlayer = item;
        return dialog;
    }

    static UIPlayerUnlock PlayerUnlock()
    {
        UIPlayerUnlock dialog = Dialog<UIPlayerUnlock>(true);
        Transform panel = Panel(dialog);
        dialog.imgPreview = Picture("Preview", panel);
        dialog.imgPreview.gameObject.AddComponent<Animator>();
        dialog.btnShop = Btn("BtnShop", panel, "商店");
        dialog.btnClose = Btn("BtnClose", panel, "X");
        dialog.gameTutorial = Label("Tutorial", panel, "去商店换上新角色").gameObject;
        return dialog;
    }

    static UIIAP Iap()
    {
        UIIAP dialog = Dialog<UIIAP>(true, true);
        Transform panel = Panel(dialog);
        dialog.grid = Node("Grid", panel).transform;
        dialog.btnClose = Btn("BtnClose", panel, "X");
        // The product template under the holder has an icon, a value, a price and a get button.
        IAPProduct product = Node("IAPProduct", prefabs, typeof(IAPProduct)).GetComponent<IAPProduct>();
        product.imgPreview = Picture("Icon", product.transform);
        product.txtValue = Label("Value", product.transform);
        product.txtPrice = Label("Price", product.transform);
        product.btnCTA = Btn("BtnGet", product.transform, "获取");
        dialog.product = product;
        return dialog;
    }

    static UIGetCoin GetCoin()
    {
        UIGetCoin dialog = Dialog<UIGetCoin>(true);
        Transform panel = Panel(dialog);
        dialog.txtReward = Label("Reward", panel);
        // The double-reward button calls X2Reward; the two icons are pictures with sprites named
        // "AdIcon" and "X2Icon".
        dialog.btnX2 = Btn("BtnX2", panel, "双倍", dialog.X2Reward);
        dialog.adImg = Picture("AdIcon", panel, "AdIcon").gameObject;
        dialog.x2Img = Picture("X2Icon", panel, "X2Icon").gameObject;
        Btn("BtnClose", panel, "X", dialog.CloseUI);
        return dialog;
    }

    static UIRate Rate()
    {
        UIRate dialog = Dialog<UIRate>(true, true);
        Transform panel = Panel(dialog);
        Label("Title", panel, "喜欢这个游戏吗？");
        // Rating calls OpenStoreLink, and "later" only closes the dialog.
        Btn("BtnRateNow", panel, "去评分", dialog.OpenStoreLink);
        Btn("BtnLater", panel, "以后", dialog.CloseUI);
        return dialog;
    }

    static UIComingSoon ComingSoon()
    {
        UIComingSoon dialog = Dialog<UIComingSoon>(true);
        Label("Title", Panel(dialog), "敬请期待");
        // Panel is called again and returns the same child 0.
        Btn("BtnOk", Panel(dialog), "好", dialog.CloseUI);
        return dialog;
    }

    static UIDebugReward DebugReward()
    {
        UIDebugReward dialog = Dialog<UIDebugReward>(true);
        Transform panel = Panel(dialog);
        dialog.txtDebugReward = Label("Result", panel);
        // Each button calls one of the dialog's show methods, and the Result label is kept on the
        // dialog for their outcome.
        Btn("BtnAdmobReward", panel, "AdMob", dialog.ShowAdmobReward);
        Btn("BtnUnityReward", panel, "Unity Ads", dialog.ShowUnityReward);
        Btn("BtnClose", panel, "X", dialog.CloseUI);
        return dialog;
    }

    static UIDebugInters DebugInters()
    {
        UIDebugInters dialog = Dialog<UIDebugInters>(true);
        Label("Title", Panel(dialog), "Interstitial");
        Btn("BtnClose", Panel(dialog), "X", dialog.CloseUI);
        return dialog;
    }

    /// <summary>The ad debug panel, with the native preview and the host's debug buttons.</summary>
    static void DebugPanel(Transform canvas, TutorialsManager tutorials)
    {
        // The panel is a scene object under the canvas, not a prefab, so it wakes with the canvas
        // root.
        UIDebugInput panel = Add<UIDebugInput>("DebugPanel", canvas);
        Transform t = panel.transform;
        // Three quads that Host reports as "filled" or "empty" from their material's main texture.
        panel.quadLogo = Add<MeshRenderer>("QuadLogo", t);
        panel.quadIcon = Add<MeshRenderer>("QuadIcon", t);
        panel.quadImage = Add<MeshRenderer>("QuadImage", t);
        // Host prints these three rects' child counts and describes each of their children.
        panel.topRect = Node("TopRect", t).transform;
        panel.midRect = Node("MidRect", t).transform;
        panel.botRect = Node("BotRect", t).transform;
        panel.loading = Label("Loading", t, "加载中…").gameObject;
        // Every ad button from here to the native ones calls one method of the panel through a
        // persistent listener.
        Btn("BtnBanner", t, "Banner", panel.ShowBanner);
        Btn("BtnHideBanner", t, "Hide banner", panel.HideBanner);
        Btn("BtnInters", t, "Interstitial", panel.ShowInters);
        Btn("BtnReward", t, "Reward", panel.ShowReward);
        Btn("BtnRequestNative", t, "Request native", panel.RequestNative);
        Btn("BtnNativeBanner", t, "Native banner", panel.ShowNativeBanner);
        Btn("BtnNativePanel", t, "Native panel", panel.ShowNativePanel);
        Btn("BtnNativeFull", t, "Native full", panel.ShowNativeFull);
        Btn("BtnNativeDynamic", t, "Native dynamic", panel.ShowNativeDynamic);
        Btn("BtnEnableNative", t, "Enable native", panel.EnableNative);
        Btn("BtnDisableNative", t, "Disable native", panel.DisableNative);
        Btn("BtnDestroyNative", t, "Destroy native", panel.DestroyNative);

        // The native template points to its own object as nativeTemplate and has a headline text,
        // an icon and one image.
        UnifiedNativeAdSample sample = Add<UnifiedNativeAdSample>("NativeTemplate", t);
        sample.nativeTemplate = sample.gameObject;
        sample.tmpHeadline = Add<TMPro.TextMeshProUGUI>("Headline", sample.transform);
        sample.icon = Add<MeshRenderer>("Icon", sample.transform);
        sample.images = new List<GameObject> { Node("Image", sample.transform, typeof(MeshRenderer)) };

        // DebugUnityAd is added to the panel's own object so that its two show methods can be
        // bound below.
        DebugUnityAd unityAd = t.gameObject.AddComponent<DebugUnityAd>();
        Btn("BtnUnityDefault", t, "Unity default", unityAd.ShowDefaultAd);
        Btn("BtnUnityRewarded", t, "Unity rewarded", unityAd.ShowRewardedAd);
        // These buttons use runtime listeners, which work here because the panel is a scene object
        // and is never copied. The interstitial button first reports the Show state to
        // AdController and then opens the dialog.
        Btn("BtnDebugInters", t, "Inters dialog").onClick.AddListener(() =>
        {
            AdController.OnAdState(AdStates.Show);
            UIDebugInters.Show();
        });
        Btn("BtnRateDialog", t, "Rate dialog").onClick.AddListener(UIRate.Show);
        Btn("BtnComingSoon", t, "Coming soon").onClick.AddListener(UIComingSoon.Show);
        Btn("BtnMenu", t, "Menu").onClick.AddListener(DebugMenu.Show);
        // Bound to Test on the TutorialsManager root made in Build.
        Btn("BtnTutorialDone", t, "Tutorial done", tutorials.Test);
    }
}

/// <summary>The host's debug use of the UnityAd base: its default and rewarded shows on the debug panel.</summary>
public class DebugUnityAd : UnityAd { }

/// <summary>The host's debug menu, a SimpleMenu opened and closed through MenuManager.</summary>
public class DebugMenu : SimpleMenu<DebugMenu>
{
    /// <summary>
    /// Builds the menu template by hand under the given holder, so it is inactive along with it;
    /// its close button has a Button but no Image or label.
    /// </summary>
    public static DebugMenu Prefab(Transform holder)
    {
        var go = new GameObject("DebugMenu");
        go.transform.SetParent(holder, false);
        DebugMenu menu = go.AddComponent<DebugMenu>();
        var close = new GameObject("BtnCloseMenu");
        close.transform.SetParent(go.transform, false);
        // The persistent listener targets this template's CloseMenu, so it is copied along with
        // the prefab.
        UnityEventTools.AddPersistentListener(close.AddComponent<Button>().onClick, menu.CloseMenu);
        return menu;
    }

    /// <summary>
    /// Closing goes through the base menu's Hide.
    /// </summary>
    public void CloseMenu() => Hide();
    /// <summary>
    /// Both visibility hooks do nothing.
    /// </summary>
    public override void OnMenuBecameVisible() { }
    public override void OnMenuBecameInvisible() { }
}
