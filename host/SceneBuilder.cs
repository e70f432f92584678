/*
 * Builds the game's object tree in code. Managers holds the singletons, Canvas holds Screens with
 * its four screens, PopupRoot and the overlays, and Prefabs holds templates kept outside the
 * canvas. Components are wired by private field name through Set, while Managers and Canvas stay
 * inactive. BuildAll then activates Managers, then Canvas, then a new Main object, and the dev
 * panel last. BuildManagers must run before the screens and overlays, because it creates gsm,
 * whose callbacks and fields they use.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using GarmeRen;
using HutongGames.PlayMaker.Actions;
using NewCrossPromotion;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static SceneUtil;

// Builds in code what the game's Unity scene holds: managers, the canvas with its four screens, popups and overlays.
public class SceneBuilder
{
    /// <summary>
    /// Game reads Canvas and PopupRoot to decide what is shown and tappable.
    /// </summary>
    public GameObject Canvas, Managers, Main, DevPanel;
    public Transform PopupRoot;
    public SceneBase TitleScene, StageSelectScene, InGameScene, BookMarkScene;

    /// <summary>
    /// Templates live here, outside Canvas, so Game never lists or prints them.
    /// </summary>
    Transform prefabs;
    /// <summary>
    /// Set by BuildManagers. BuildStarArea, BuildAll and BuildOverlays all use it afterwards.
    /// </summary>
    GameSceneManager gsm;

    public static SceneBuilder Build(bool dev)
    {
        var b = new SceneBuilder();
        b.BuildAll(dev);
        return b;
    }

    void BuildAll(bool dev)
    {
        // The three roots start inactive. Managers and Canvas are activated only after all their
        // fields are set, and Prefabs never is.
        Managers = Go("Managers", null, false);
        Canvas = Go("Canvas", null, false);
        Canvas.AddComponent<CanvasScaler>();
        prefabs = Go("Prefabs", null, false).transform;

        BuildManagers();
        var screens = Go("Screens", Canvas.transform).transform;
        TitleScene = BuildTitle(screens);
        StageSelectScene = BuildStageSelect(screens);
        InGameScene = BuildInGame(screens);
        BookMarkScene = BuildBookmark(screens);
        // The four screens are handed to GameSceneManager by field name once all are built.
        Set(gsm, "titleScene", TitleScene);
        Set(gsm, "stageSelectScene", StageSelectScene);
        Set(gsm, "inGameScene", InGameScene);
        Set(gsm, "bookMarkScene", BookMarkScene);
        BuildPopups();
        BuildOverlays();
        if (dev) BuildDevPanel();

        // Managers come up before Canvas, and Main is created and activated only after both, with
        // DevPanel last.
        Managers.SetActive(true);
        Canvas.SetActive(true);
        Main = Go("Main", null, false);
        // Main is added while its object is inactive, so it becomes live only with the SetActive
        // call that follows.
        Main.AddComponent<Main>();
        Main.SetActive(true);
        if (DevPanel != null) DevPanel.SetActive(true);
    }

    void BuildManagers()
    {
        var m = Managers.transform;
        // IncludeFields lets public fields be filled, and the enum converter reads enum values
        // written as their names.
        var opts = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
        var constData = JsonSerializer.Deserialize<ConstData>(Resources.Load<TextAsset>("ConstData").text, opts);
        // The deserialized object gets the name ConstData before GlobalValue holds it.
        constData.name = "ConstData";
        Add<GlobalValue>("GlobalValue", m).constDataAsset = constData;

        var country = Add<CountryManager>("CountryManager", m);
        // The fonts carry only a name. No glyph data is loaded here.
        country.koreanFont = new Font { name = "KoreanFont" };
        country.englishFont = new Font { name = "EnglishFont" };
        country.japaneaseFont = new Font { name = "JapaneseFont" };

        Add<PlayerPrefsManager>("PlayerPrefsManager", m);
        var quiz = Add<QuizDataManager>("QuizDataManager", m);
        Set(quiz, "quizAsset", Resources.Load<TextAsset>("QuizData"));
        Set(quiz, "samilJeolQuizAsset", Resources.Load<TextAsset>("SamilJeolQuizData"));

        var iap = Add<InAppPurchaser>("InAppPurchaser", m);
        // Three consumable product IDs and an empty non-consumable list.
        iap.consumableProductsID = new[] { "star_small", "star_medium", "star_large" };
        iap.nonConsumableProductsID = new string[0];
        // The buy listener is a component on the purchaser's own object.
        iap.buyListenerGameObj = iap.gameObject.AddComponent<BuyReciever>();

        var ad = Add<AdManager>("AdManager", m);
        var rec = ad.gameObject.AddComponent<AdReciever>();
        ad.isShowVideo = ad.isShowInter = ad.isShowBanner = true;
        ad.ironAndAppId = "iron_android_app";
        ad.ironIosAppId = "iron_ios_app";
        ad.admobAndInfo = new AdMobInfo { appID = "admob_android_app", interID = "admob_android_inter", bannerID = "admob_android_banner" };
        ad.admobIosInfo = new AdMobInfo { appID = "admob_ios_app", interID = "admob_ios_inter", bannerID = "admob_ios_banner" };
        ad.adCountMax = 3;
        ad.adCoolTimeHour = 1;
        // Start, end and reward events of the ads are all routed to the AdReciever on the same
        // object.
        ad.startAdEvnets.AddListener(rec.OnStartAd);
        ad.endAdEvents.AddListener(rec.OnEndAd);
        ad.rewardVideoEvent.AddListener(rec.OnRewardedVideo);

        var review = Add<NativeReviewManager>("NativeReviewManager", m);
        review.email = "support@example.com";
        review.andLink = "https://example.com/store/android";
        review.iosLink = "https://example.com/store/ios";

        var sound = Add<SoundManager>("SoundManager", m);
        // The three sources are children named BGM, Effect and Repeat. Game.SoundState reads these
        // same fields back.
        Set(sound, "bgmSource", Add<AudioSource>("BGM", sound.transform));
        Set(sound, "effectSource", Add<AudioSource>("Effect", sound.transform));
        Set(sound, "repeatSource", Add<AudioSource>("Repeat", sound.transform));
        Set(sound, "bgmClip", new AudioClip { name = "BGM" });
        // One clip per EffectSound name, in the order Enum.GetNames returns, which is by value, so
        // clip i is named after the i-th value.
        Set(sound, "effectClips", Array.ConvertAll(Enum.GetNames(typeof(EffectSound)), n => new AudioClip { name = n }));

        gsm = Add<GameSceneManager>("GameSceneManager", m);
        gsm.transitionTime = 0.3f;
    }

    StarArea BuildStarArea(Transform parent)
    {
        // The whole star area is a button that calls GameSceneManager, which is why gsm must exist
        // before any screen is built.
        var go = Btn("StarArea", parent, gsm.OnPressedCoinArea).gameObject;
        var area = go.AddComponent<StarArea>();
        var icon = Img("StarIcon", go.transform);
        Set(area, "starIcon", icon);
        Set(area, "starIconShadow", Img("StarIconShadow", icon.transform));
        Set(area, "starText", Txt("StarText", go.transform));
        Set(area, "plusCircleBg", Img("PlusCircleBg", go.transform));
        return area;
    }

    /// <summary>
    /// Every screen gets the same frame: a BG image, an Objects container returned through objects,
    /// and a star area.
    /// </summary>
    T BuildScreen<T>(string name, Transform parent, out Transform objects) where T : SceneBase
    {
        var s = Add<T>(name, parent);
        s.bg = Img("BG", s.transform);
        objects = Go("Objects", s.transform).transform;
        s.starArea = BuildStarArea(s.transform);
        return s;
    }

    SceneBase BuildTitle(Transform parent)
    {
        var title = BuildScreen<TitleScene>("TitleScene", parent, out var objs);
        var ani = title.gameObject.AddComponent<Animator>();
        // A 2-second Intro clip whose events call OnShowPlayButton at 1.2 s and OnShowAnimationEnd
        // at 2 s by function name.
        ani.AddClip("Intro", 2f, new AnimationEvent { time = 1.2f, functionName = "OnShowPlayButton" },
            new AnimationEvent { time = 2f, functionName = "OnShowAnimationEnd" });
        Set(title, "titleAni", ani);

        var env = Add<EnvironmentAnimation>("Environment", objs);
        // Two fogs, two lights and one moon light.
        env.fogs = new[] { Img("Fog1", env.transform).transform, Img("Fog2", env.transform).transform };
        env.lights = new[] { Img("Light1", env.transform).transform, Img("Light2", env.transform).transform };
        env.moonLights = new[] { Img("MoonLight", env.transform).transform };
        Set(title, "enviAni", env);

        Set(title, "titleText", Label("TitleText", objs, "title"));

        // The PlayButton component sits on the same object as the button that calls the title's
        // OnPressedPlayButton.
        var play = Btn("PlayButton", objs, title.OnPressedPlayButton).gameObject.AddComponent<PlayButton>();
        Set(play, "shadows", new[] { Img("Shadow1", play.transform), Img("Shadow2", play.transform), Img("Shadow3", play.transform) });
        Set(play, "playText", Txt("PlayText", play.transform));
        Set(title, "playButton", play);

        Btn("BookmarkButton", objs, title.OnPressedBookmarkButton, "bookmarkTitle");
        Btn("SettingButton", objs, title.OnPressedSettingButton, "settingTitle");
        return title;
    }

    SceneBase BuildStageSelect(Transform parent)
    {
        var scene = BuildScreen<StageSelectScene>("StageSelectScene", parent, out var objs);
        Set(scene, "titleText", Txt("TitleText", objs));

        var view = Add<StageScrollView2>("StageScrollView", objs);
        // The scroll view is 720 wide and 1000 high.
        Rect(view.gameObject, 720, 1000);
        var scroll = Add<ScrollRect>("ScrollRect", view.transform);
        // Horizontal scrolling is turned off.
        scroll.horizontal = false;
        var content = (RectTransform)Go("Content", scroll.transform).transform;
        scroll.content = content;
        // The stage card template is built under prefabs and handed to the grid together with the
        // content and the scroll rect.
        view.gridParams = new StageGridParams { cellPrefab = BuildStageCard(), content = content, scrollRect = scroll };
        Set(view, "_boxR40", Sprite(""));
        Set(view, "_samiljeolSprite", Sprite("삼일절"));
        Set(scene, "stageScrollView", view);
        return scene;
    }

    RectTransform BuildStageCard()
    {
        // The card's button gets no click listener here.
        var card = Btn("StageCard", prefabs, null).gameObject;
        var views = Go("Views", card.transform).transform;
        Img("Shadow", views);
        var bg = Img("BG", views);
        Img("Smile", bg.transform, "smile");
        Txt("StageNumText", bg.transform);
        Img("LockImage", bg.transform, "lock");
        Txt("ClearedStageNum", bg.transform);
        Txt("ComingSoon", bg.transform);
        Set(card.AddComponent<StageButton2>(), "cardImage", bg);
        // Cards are 200 by 200.
        return Rect(card, 200, 200);
    }

    SceneBase BuildInGame(Transform parent)
    {
        var scene = BuildScreen<InGameScene>("InGameScene", parent, out var objs);
        // InGameManager sits directly under the screen, not under Objects.
        var mgr = Add<InGameManager>("InGameManager", scene.transform);

        Set(mgr, "stageText", Txt("StageText", objs));
        Set(mgr, "quizBoard", BuildQuizBoard(objs));

        var timer = Add<GameTimer>("GameTimer", objs);
        Set(timer, "timeGaugeBg", Img("TimeGaugeBg", timer.transform));
        Set(timer, "timeGauge", Img("TimeGauge", timer.transform));
        Set(timer, "timeText", Txt("TimeText", timer.transform));
        Set(mgr, "gameTimer", timer);

        Set(mgr, "solvingArea", BuildSolvingArea(objs));
        // Btn received no callback, so the back handler is attached by hand on the next line.
        var back = Btn("BackButton", objs, null).gameObject.AddComponent<BackButton>();
        back.GetComponent<Button>().onClick.AddListener(back.OnPressedBackButton);
        Set(mgr, "backButton", back);
        // The same BackButton is given to both InGameManager and ResultArea.
        Set(mgr, "resultArea", BuildResultArea(objs, back));

        var circle = Add<StageInfoCircle>("StageInfoCircle", scene.transform);
        Set(circle, "circleImage", circle.gameObject.AddComponent<Image>());
        Set(circle, "stageInfoText", Txt("StageInfoText", circle.transform));
        Set(mgr, "stageInfoCircle", circle);

        var eff = Add<IncorrectEffect>("IncorrectEffect", scene.transform);
        Set(eff, "effectImage", Img("EffectImage", eff.transform, "red flash", false));
        Set(mgr, "incorrectEff", eff);

        // Six states make up the quiz loop. A right answer runs EnterQuiz, Solving, Correct,
        // Feedback, then NextQuiz or RetryQuiz back to EnterQuiz. A wrong answer goes from Solving
        // to Incorrect, then to Fail, which has the same two ways back.
        var fsm = mgr.gameObject.AddComponent<PlayMakerFSM>();
        // The machine is added disabled. Nothing in this builder enables it.
        fsm.enabled = false;
        fsm.AddState("EnterQuiz", new EnterQuizAction());
        // Solving has no action, so it stays until a Correct or Incorrect event arrives.
        fsm.AddState("Solving");
        fsm.AddState("Correct", new CorrectEffectAction());
        fsm.AddState("Incorrect", new IncorrectEffectAction());
        fsm.AddState("Feedback", new FeedbackAction());
        fsm.AddState("Fail", new FailPopupAction());
        fsm.AddTransition("EnterQuiz", "FINISHED", "Solving");
        fsm.AddTransition("Solving", "Correct", "Correct");
        fsm.AddTransition("Solving", "Incorrect", "Incorrect");
        fsm.AddTransition("Correct", "FINISHED", "Feedback");
        fsm.AddTransition("Incorrect", "FINISHED", "Fail");
        foreach (var s in new[] { "Feedback", "Fail" })
        {
            fsm.AddTransition(s, "NextQuiz", "EnterQuiz");
            fsm.AddTransition(s, "RetryQuiz", "EnterQuiz");
        }
        Set(mgr, "logicFSM", fsm);
        return scene;
    }

    QuizBoard BuildQuizBoard(Transform parent)
    {
        var board = Add<QuizBoard>("QuizBoard", parent);
        Set(board, "boardImage", board.gameObject.AddComponent<Image>());
        Set(board, "quizNumText", Txt("QuizNumText", board.transform));
        Set(board, "descText", Txt("DescText", board.transform));
        var tip = Go("TipGroup", board.transform);
        // The tip title and text sit under tipGroup, so switching that one object shows or hides
        // both.
        Set(board, "tipGroup", tip);
        Set(board, "tipTitleText", Txt("TipTitleText", tip.transform));
        Set(board, "tipText", Txt("TipText", tip.transform));
        Set(board, "bookmarkToggle", BuildBookmarkToggle<BookmarkToggle>("BookmarkToggle", board.transform));
        return board;
    }

    /// <summary>
    /// Shared by BookmarkToggle and BookmarkBigToggle. Every value change of the Toggle calls
    /// OnPressedBookmarkButton with the new value.
    /// </summary>
    T BuildBookmarkToggle<T>(string name, Transform parent) where T : BookmarkToggle
    {
        var go = Go(name, parent);
        var toggle = go.AddComponent<Toggle>();
        var bt = go.AddComponent<T>();
        toggle.onValueChanged.AddListener(bt.OnPressedBookmarkButton);
        var bg = Img("BookmarkBG", go.transform);
        bg.gameObject.AddComponent<Shadow>();
        Set(bt, "toggle", toggle);
        Set(bt, "bookmarkBG", bg);
        Set(bt, "bookmarkIcon", Img("BookmarkIcon", bg.transform));
        return bt;
    }

    SolvingArea BuildSolvingArea(Transform parent)
    {
        var area = Add<SolvingArea>("SolvingArea", parent);
        Rect(area.gameObject, 600, 800);
        // These numbers are handed to SolvingArea as they are.
        area.oxButtonLocalPos = new Vector2(-160, 0);
        area.fourButtonInterval = 150;
        Set(area, "ansButtonParent", Go("AnswerButtons", area.transform).transform);

        // The answer button template lives under prefabs, outside the canvas.
        var go = Btn("AnswerButton", prefabs, null).gameObject;
        var ans = go.AddComponent<AnswerButton>();
        go.GetComponent<Button>().onClick.AddListener(ans.OnPressedAnswerButton);
        Set(ans, "roundBG", Img("RoundBG", go.transform));
        Set(ans, "fillImage", Img("FillImage", go.transform));
        Set(ans, "answerText", Txt("AnswerText", go.transform));
        Set(ans, "oxImage", Img("OXImage", go.transform));
        Set(ans, "checkMark", Img("CheckMark", go.transform));
        // Three OX sprites named O, X and check, then two check-mark sprites named correct and
        // wrong, in that order.
        Set(ans, "oxSprites", new[] { Sprite("O"), Sprite("X"), Sprite("check") });
        Set(ans, "checkMarkSprites", new[] { Sprite("correct"), Sprite("wrong") });
        Set(area, "ansButtonPrefab", ans);
        return area;
    }

    ResultArea BuildResultArea(Transform parent, BackButton back)
    {
        var ra = Add<ResultArea>("ResultArea", parent);

        var gauge = Add<RewardGaugeBar>("RewardGaugeBar", ra.transform);
        Set(gauge, "gaugeGroup", gauge.gameObject.AddComponent<CanvasGroup>());
        Set(gauge, "rewardTitleText", Txt("RewardTitleText", gauge.transform));
        Set(gauge, "gaugeShadow", Img("GaugeShadow", gauge.transform));
        Set(gauge, "gauge", Img("Gauge", gauge.transform));
        Set(gauge, "gaugeText", Txt("GaugeText", gauge.transform));
        Set(gauge, "starIcon", Img("StarIcon", gauge.transform).transform);
        Set(gauge, "animationStar", Img("AnimationStar", gauge.transform, "reward star", false).transform);
        Set(gauge, "rewardParticle", Go("RewardParticle", gauge.transform, false));
        Set(ra, "rewardGaugeBar", gauge);

        var video = Add<BannerVideo>("BannerVideo", ra.transform);
        // With alpha 0, Game's Shown treats the video and everything under it as hidden until the
        // alpha rises above 0.01.
        var group = video.gameObject.AddComponent<CanvasGroup>();
        group.alpha = 0f;
        Set(video, "_group", group);
        Set(video, "_rawImage", video.gameObject.AddComponent<RawImage>());
        Set(video, "_videoPlayer", video.gameObject.AddComponent<VideoPlayer>());
        Set(ra, "bannerVideo", video);

        Set(ra, "bookmarkBigToggle", BuildBookmarkToggle<BookmarkBigToggle>("BookmarkBigToggle", ra.transform));
        Set(ra, "bookmarkText", Txt("BookmarkText", ra.transform));
        Set(ra, "retryButton", BuildTextButton("RetryButton", ra.transform, "retry", ra.OnPressedRetryButton));
        Set(ra, "nextButton", BuildTextButton("NextButton", ra.transform, "next", ra.OnPressedNextButton));
        // Shares the in-game BackButton built in BuildInGame.
        Set(ra, "backButton", back);
        return ra;
    }

    /// <summary>
    /// The button's own Image becomes bg, and its text key is stored. The CanvasGroup lets its
    /// alpha decide whether Game shows the button.
    /// </summary>
    TextCommonButton BuildTextButton(string name, Transform parent, string key, UnityEngine.Events.UnityAction onClick)
    {
        var b = Btn(name, parent, onClick);
        var tb = b.gameObject.AddComponent<TextCommonButton>();
        Set(tb, "bg", b.GetComponent<Image>());
        Set(tb, "buttonText", Txt("ButtonText", b.transform));
        Set(tb, "buttonTextKey", key);
        Set(tb, "canvasGroup", b.gameObject.AddComponent<CanvasGroup>());
        return tb;
    }

    SceneBase BuildBookmark(Transform parent)
    {
        var scene = BuildScreen<BookMarkScene>("BookMarkScene", parent, out var objs);
        Set(scene, "titleText", Txt("TitleText", objs));
        Set(scene, "listItemParent", Go("List", objs).transform);

        var go = Btn("BookmarkListItem", prefabs, null).gameObject;
        var item = go.AddComponent<BookmarkListItem>();
        Set(item, "button", go.GetComponent<Button>());
        Set(item, "numText", Txt("NumText", go.transform));
        Set(item, "descText", Txt("DescText", go.transform));
        Set(scene, "listItemPrefab", item);

        // This back button is not stored in any field.
        var back = Btn("BackButton", objs, null).gameObject.AddComponent<BackButton>();
        back.GetComponent<Button>().onClick.AddListener(back.OnPressedBackButton);
        return scene;
    }

    void BuildPopups()
    {
        // The manager sits under Managers, popup templates under prefabs, and live popups go under
        // PopupRoot, which Game treats as the popup layer.
        var pm = Add<PopupManager>("PopupManager", Managers.transform);
        pm.dimmingFadeTime = 0.2f;
        pm.popupAnimationTime = 0.2f;
        // Created after Screens, so it comes later among the canvas children.
        PopupRoot = Go("PopupRoot", Canvas.transform).transform;
        Set(pm, "popupRoot", PopupRoot);
        Set(pm, "dimmingPrefab", Img("Dimming", prefabs));

        var shop = Popup<ShopPopup>("ShopPopup");
        Set(shop, "titleText", Txt("TitleText", shop.transform));
        var items = Go("Products", shop.transform).transform;
        Set(shop, "productItemParent", items);
        // Template row for the shop list: a star icon, a star text, and a buy button holding the
        // price text.
        var row = Add<ShopProductItem>("ProductItem", prefabs);
        Img("StarIcon", row.transform);
        Set(row, "starText", Txt("StarText", row.transform));
        var buy = Btn("BuyButton", row.transform, null);
        Set(row, "priceText", Txt("PriceText", buy.transform));
        Set(row, "buyButton", buy);
        Set(shop, "productItemPrefab", row);
        var adButton = Btn("AdButton", shop.transform, shop.OnPressedAdButton);
        var adIcon = Img("AdIcon", adButton.transform);
        var adText = Txt("AdText", adButton.transform);
        Set(shop, "adText", adText);
        // The cool-time button swaps between the ad icon and text and its own cool-time text,
        // using a grey background of 0.7 and white text.
        var cool = adButton.gameObject.AddComponent<CoolTimeButton>();
        Set(cool, "oriGameObjs", new[] { adIcon.gameObject, adText.gameObject });
        Set(cool, "cooltimeBGColor", new Color(0.7f, 0.7f, 0.7f, 1f));
        Set(cool, "coolTimeTextColor", Color.white);
        Set(cool, "buttonBG", adButton.GetComponent<Image>());
        Set(cool, "coolTimeText", Txt("CoolTimeText", adButton.transform));
        CloseButton(shop);
        Set(pm, "shopPopuprefab", shop);

        var retry = Popup<RetryPopup>("RetryPopup");
        // Each label text is a child of its own button.
        Set(retry, "retryText", Txt("RetryText", Btn("RetryButton", retry.transform, retry.OnPressedRetryButton).transform));
        Set(retry, "exitText", Txt("ExitText", Btn("ExitButton", retry.transform, retry.OnPressedExitButton).transform));
        Set(pm, "retryPopupPrefab", retry);

        var lack = Popup<StarLackPopup>("StarLackPopup");
        Set(lack, "descText", Txt("DescText", lack.transform));
        CloseButton(lack);
        Set(pm, "starLackPopupPrefab", lack);

        var setting = Popup<SettingPopup>("SettingPopup");
        Set(setting, "titleText", Txt("TitleText", setting.transform));
        Set(setting, "soundText", Txt("SoundText", setting.transform));
        // The Toggles are added bare, and each change calls the setting popup's handler with the
        // new value.
        var soundToggle = Add<Toggle>("SoundToggle", setting.transform);
        soundToggle.onValueChanged.AddListener(setting.OnPressedSoundToggle);
        Set(setting, "soundToggle", soundToggle);
        Set(setting, "bgmText", Txt("MusicText", setting.transform));
        var bgmToggle = Add<Toggle>("MusicToggle", setting.transform);
        bgmToggle.onValueChanged.AddListener(setting.OnPressedBGMToggle);
        Set(setting, "bgmToggle", bgmToggle);
        CloseButton(setting);
        Set(pm, "settingPopupPrefab", setting);

        var ev = Popup<StarEventPopup>("StarEventPopup");
        // This description is not stored in any field of the popup.
        Label("DescText", ev.transform, "starEventDesc");
        CloseButton(ev);
        Set(pm, "starEventPopupPrefab", ev);

        var soon = Popup<ComingSoonPopup>("ComingSoonPopup");
        Set(soon, "descText", Txt("DescText", soon.transform));
        CloseButton(soon);
        Set(pm, "comingSoonPopupPrefab", soon);
    }

    /// <summary>
    /// Every popup template gets an Image on itself and lives under prefabs.
    /// </summary>
    T Popup<T>(string name) where T : PopupBase
    {
        var p = Add<T>(name, prefabs);
        p.gameObject.AddComponent<Image>();
        return p;
    }

    void CloseButton(PopupBase popup)
    {
        // Each close button gets the key "close" and calls the popup's own close handler.
        Btn("CloseButton", popup.transform, popup.OnPressedCloseButton, "close");
    }

    void BuildOverlays()
    {
        // EffectCanvas is a direct child of Canvas, neither Screens nor PopupRoot, so Game keeps
        // it tappable even while a popup is open.
        var effect = Add<CanvasScaler>("EffectCanvas", Canvas.transform);
        Set(gsm, "_effectCanvas", effect);

        var tuto = Add<TutorialManager>("TutorialManager", effect.transform);
        var pointer = Img("BookmarkTutoPointer", tuto.transform, "tutorial pointer");
        Set(tuto, "bookmarkTutoPointer", pointer.gameObject);
        Set(tuto, "bookmarkTutoText", Txt("BookmarkTutoText", pointer.transform));

        var star = Add<StarAnimation>("StarAnimation", effect.transform);
        Set(star, "star", Img("Star", star.transform, "shooting star", false).transform);
    }

    // Developer test components (not in the game's scene): TestAdManager's four buttons and NotificationTest.
    void BuildDevPanel()
    {
        // Created inactive and activated at the end of BuildAll, after Main.
        DevPanel = Go("DevPanel", Canvas.transform, false);
        var test = DevPanel.AddComponent<TestAdManager>();
        DevPanel.AddComponent<NotificationTest>();
        // Each test button calls its handler on TestAdManager and takes a fixed English label as
        // its last argument.
        Btn("InterButton", DevPanel.transform, test.OnPressedInter, null, "Inter");
        Btn("RewardButton", DevPanel.transform, test.OnPressedReward, null, "Reward");
        Btn("BannerOffButton", DevPanel.transform, test.OnPressedBannerOff, null, "Banner Off");
        Btn("BannerOnButton", DevPanel.transform, test.OnPressedBannerOn, null, "Banner On");
    }
}
