// The scenes of the game as the host builds them: the objects each Unity scene holds, their scripts,
// the prefabs the scripts instantiate, and the buttons wired to the methods the code offers.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The Android leaderboard id that the scenes' LeaderBoardManager holds, as the inspector sets it.
    const string LeaderboardId = "kelimegezmece_puan";

    /// <summary>
    /// Program.Main looks up the requested scene by these names.
    /// </summary>
    public static void Register()
    {
        Host.SceneBuilders["Loader"] = LoaderScene;
        Host.SceneBuilders["Main"] = MainScene;
        RegisterTools();
    }

    /// <summary>
    /// Builds four roots between BeginBuild and EndBuild. In the text given to SceneBuilder.Build,
    /// each line is an object, two more spaces of indent make it a child of the line above, the
    /// names after ':' are its components, and a quoted string is its text.
    /// </summary>
    static void LoaderScene()
    {
        Host.BeginBuild();
        var roots = new[]
        {
            SceneBuilder.Build("Loader :Loader"),
            SceneBuilder.Build("ImageDownloader :ImageDownloader"),
            SceneBuilder.Build("LeaderBoardManager :LeaderBoardManager"),
            SceneBuilder.Build(@"
Canvas :Canvas
  Title :Text ""KELİME GEZMECE""
  slider :Slider"),
        };
        // roots[2] is the LeaderBoardManager root only by its place in the array, so adding or
        // reordering roots must keep this index in step.
        roots[2].GetComponent<LeaderBoardManager>().LeaderboardIdForAndroid = LeaderboardId;
        SceneBuilder.Wire(roots);
        Host.EndBuild();
    }

    // The prefabs the Main scene's scripts instantiate, out of the scene.
    static GameObject[] Prefabs()
    {
        // Every prefab is built as a child of one Prefabs root, and only the children are
        // returned, not the root. Indented lines build a prefab's own children, such as the Text
        // under GridCell that MainScene later disables.
        var prefabs = SceneBuilder.Build(@"
Prefabs
  GridCell :Image,GridCellController
    Text :Text
  CoinImage :Image
  CoinImageWidth :Image
  AnimateletterPrefab :Text
  highlightImage :Image
  PuzzleButtonPrefab :Image,Button,PuzzleButton
    lockImage :Image -
      Lock :Image
    radialLayout :RadialLayout -
  letterPrefab :Text
  LetterPrefab :Image,LetterButtonController !
    Text :Text
  WordButtonPrefab :Button
  PlaneImage :Image
  CalendarItemPrefab :CalendarItem
    Shield :Image
    Star1 :Image
    Star2 :Image
    Star3 :Image
    EnabledDayofMonthText :Text
    DisabledDayofMonthText :Text");
        // Children are taken in declaration order, so the array follows the order of the text
        // above.
        var list = Enumerable.Range(0, prefabs.transform.childCount).Select(i => prefabs.transform.GetChild(i).gameObject).ToList();
        // Each sub-level also gets a background object holding a blank sprite. It is registered in
        // Host.Prefabs under Prefabs/<level> and left out of the returned list.
        foreach (var level in Levels())
        {
            var bg = new GameObject(level);
            bg.AddComponent<SpriteRenderer>().sprite = Blank(level);
            Host.Prefabs["Prefabs/" + level] = bg;
        }
        // The calendar item prefab draws enabled days and stars in white and disabled ones in
        // gray, with blank sprites for its colored and white states.
        var item = list.First(p => p.name == "CalendarItemPrefab").GetComponent<CalendarItem>();
        item.EnabledColor = item.EnabledStarColor = Color.white;
        item.DisabledColor = item.DisabledStarColor = Color.gray;
        item.ColoredSprite = Blank("colored");
        item.WhiteSprite = Blank("white");
        return list.ToArray();
    }

    /// <summary>
    /// A 1×1 texture with the pivot at its corner; only the name tells two blanks apart.
    /// </summary>
    static Sprite Blank(string name)
    {
        var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    // The sub-levels of the shipped puzzles, in the game's order.
    static string[] Levels()
    {
        // GameData puzzles are sorted by name length and then by name, so numeric names run in
        // number order: 1, 2, 10 rather than 1, 10, 2. Daily puzzles follow unsorted, and Distinct
        // drops any sub-level already listed.
        return Resources.LoadAll<WordGame.Puzzle>("GameData").OrderBy(p => p.name.Length).ThenBy(p => p.name)
            .Concat(Resources.LoadAll<WordGame.Puzzle>("DailyPuzzles")).Select(p => p.puzzleLevel).Distinct().ToArray();
    }

    /// <summary>
    /// Order matters here. Prefabs exist before the scene text, the passport and level buttons are
    /// added before wiring, fields are set by hand, then prefabs and scene are wired, and the
    /// prefabs become assets only after that.
    /// </summary>
    static void MainScene()
    {
        Host.BeginBuild();
        var prefabs = Prefabs();
        var managers = SceneBuilder.Build(@"
Managers
  GameDataController :GameDataController
  TimerController :TimerController
  FirebaseDatabaseController :FirebaseDatabaseController
  SoundManager :SoundManager
  ImageDownloader :ImageDownloader
  LeaderBoardManager :LeaderBoardManager
  GameManager :GameManager
  LevelManager :LevelManager
  TraceManager :TraceManager
  UILetterController :UILetterController
  GridCellClickController :GridCellClickController
  WatchButtonController :WatchButtonController
  RandomHintController :RandomHintController
  MultiHintController :MultiHintController
  PickUpHintController :PickUpHintController
  DictionaryController :DictionaryController
  DictionaryTutorial :DictionaryTutorial
  ShopController :ShopController
  AdsController :AdsController
  SettingsController :SettingsController
  RateController :RateController
  DailyPuzzleFinishController :DailyPuzzleFinishController
  DailyPuzzleController :DailyPuzzleController
  BlockUIController :BlockUIController
  EventSystem :EventSystem
  MainCamera :Camera");
        var tutorial = SceneBuilder.Build(@"
TutorialController :TutorialController
  TutorialPanel
    TutorialText :Text
    Hand :Image");
        // After '>' come the methods each button is wired to. The object names must match the
        // paths that Find uses further down.
        var canvas = SceneBuilder.Build(@"
Canvas :Canvas
  welcomepanel
    WellcomeScreen
      BackgroundImage :Image
      Parilti :PariltiController
        glows
          glow1 :Image -
          glow2 :Image -
          glow3 :Image -
      ScoreTextInMainScreen :Text
      ShopButtonInWelcomeScreen :Button > ShopController.OpenShopPanel
      SettingsButtonInMainScreen :Button ""AYARLAR"" > SettingsController.OpenSettingsPanel
      LeaderBoardInMainScreen :Button ""LİDERLİK"" > GameManager.OpenLeaderBoard
      FacebookConnectButtonOnMainmenu :Button ""FACEBOOK'A BAĞLAN"" > FacebookController.LoginButtonOnSettingsScreen
      FaceBookInviteButtonInWelcomeScreen :Button ""DAVET ET"" > FacebookController.OpenFacebookPanel
        FreeCoinImageInWelcomeScreen :Image
      PassportButton :Button ""PASAPORT"" > PassportController.OpenPassPortPanel
      PlayButtonInMainScreen :Button ""OYNA"" > GameManager.Play
      DailyPuzzleButtonInMainScreen :Button ""GÜNLÜK BULMACA"" > GameManager.PlayDailyPuzzle
      CrossBannerAds :Button - > AdsController.OnCrossBannerClicked
        CrossBannerImage :RawImage
        CrossBannerCloseButton :Button ""X"" > AdsController.CloseCrossBannerAds
      BlockPanel :Image -
        BlockInformText :Text
  gameplaypanel
    GamePlayBackground -
      gamePlayBG :Image
      gameplaybgRawImage :RawImage
    TopBar
      BackButton :Button ""GERİ"" > GameManager.Back
      LevelButton :Button ""BÖLÜMLER"" > GameManager.OpenMainLevelPanel
      LevelNameText :Text
      ScoreBox
        ScoreText :Text
      ShopButton :Button > ShopController.OpenShopPanel
        coinposofshop
      SettingsButton :Button ""AYARLAR"" > SettingsController.OpenSettingsPanel
      DailyPuzzlesliderContainer -
        StampSlider :Slider
        StampCountText :Text
    glg :GridLayoutGroup
    pool :BoardObjectPool
    hintText :Text -
    CollectedStringPanel :Image -
      Text :Text
    CollectedStringObjectsPanel
    CelebrationPanel :CanvasGroup -
      Text :Text
    ControlsPanel
      LetterContainerBG :Image
      LetterContainer :RadialLayout,CanvasGroup
    ShuffleButton :Button ""KARIŞTIR"" > UILetterController.Shuffle
    WordBagButton :Button > LevelManager.ShowExtraWordsPanel
    extraWordPanel :Image,CanvasGroup > LevelManager.HideExtraWordsPanel
      extraWordText :Text
    RandomHintButton :Button > LevelManager.ShowHint
    MultiHintButton :Button > MultiHintController.ShowMultiHint
    PickUpHintButton :Button > PickUpHintController.PickUpHint
    PickUpInfoPanel - ""Harfini açmak istediğin kareye dokun.""
    WatchButtonInGame :Button > LevelManager.WatchvideoInGame, ShopController.WatchRevardedVideo
      Image :Image
    dictionarybutton :Button ""SÖZLÜK"" > DictionaryController.OpenDictionaryPanel
    WarningPanel
      warningText :Text
    FinishLevelPanel -
      FinishLevelPanelUpplerlevel :Text
      FinishLevelPanelLevelText :Text
      FinishLevelEpisodeText :Text ""TAMAMLANDI""
      cityFinishInfoPanel -
        Text :Text
      cityFinishCollectButton :Button > LevelManager.OnCityFinishCollectButtonClicked
      cityFinishWatch2XButton :Button > LevelManager.OnCityFinishWatch2XButtonClicked
      nextButton :Button ""SONRAKİ"" > LevelManager.Next
      FinishDictionaryButton :Button ""SÖZLÜK"" > DictionaryController.OpenDictionaryPanel
      shareWithFacebookButton :Button > FacebookController.OpenFacebookPanel
        FacebookIconOnShareButton :Image
        FacebookTextOnShareButton :Text ""PAYLAŞ""
        FacebookInfoTextOnShareButton :Text -
  MainMenuPanel -
    levelpanel
      headerText :Text
      MainLevel
        scrollRect :ScrollRect
          MainLevelContent
      SubLevel
        GridLayoutBG :Image
        GridLayoutBGCDN :RawImage
        GridLayout :GridLayoutGroup
      MainMenuBackButton :Button ""GERİ"" > GameManager.BackButtonOnMainMenuPanel
      MainMenuPassportButton :Button ""PASAPORT"" > PassportController.OpenPassPortPanel
  settingandshoppanel
    SettingsPanel :Image -
      BG
        NotificationToggle :Toggle ""BİLDİRİMLER""
        FacebookLoginButtonOnSettingsScreen :Button > FacebookController.LoginButtonOnSettingsScreen
          Text :Text ""Giriş Yap""
        SettingsCloseButton :Button ""KAPAT"" > SettingsController.CloseSettingsPanel
    ShopPanel :Image -
      BG
        ShopCreditText :Text
        ShopMessageText :Text
        NoAdsButton :Button ""REKLAMLARI KALDIR"" > ShopController.BuyNoAds
        FreeCoinButton :Button ""BEDAVA ALTIN"" > ShopController.OpenVideoPanel
        ShopCloseButton :Button ""KAPAT"" > ShopController.CloseShopPanel
    VideoPanel :Image -
      BG
        WatchVideoButton :Button ""İZLE"" > ShopController.WatchVideoInPanel
        VideoFacebookButton :Button ""DAVET ET"" > FacebookController.OpenFacebookPanel
        VideoCloseButton :Button ""KAPAT"" > ShopController.CloseVideoPanel
    BayramPanel :Image -
      BG
        BayramText :Text
        BayramCollectButton :Button ""TOPLA"" > ShopController.CollectBayramGift
        BayramCloseButton :Button ""KAPAT"" > ShopController.CloseBayramPanel
    DontLikeAdsPanel :Image -
      BG
        DontLikeAdsMessageText :Text
        DontLikeAdsBuyButton :Button ""REKLAMLARI KALDIR"" > ShopController.BuyNoAds
        DontLikeAdsCloseButton :Button ""KAPAT"" > ShopController.CloseDontLikeAdsPanel
    RatePanel :Image -
      BG
        RateText :Text ""Oyunu beğendin mi? Bizi değerlendir!""
        RateButton :Button ""DEĞERLENDİR"" > RateController.Rate
        RateNeverButton :Button ""BİR DAHA SORMA"" > RateController.DontAskAgain
        RateLaterButton :Button ""SONRA"" > RateController.CloseRatePanel
  tutulinespanel
  BonusWordInformPanel :Image -
    BG
      Text :Text ""Bonus kelimeyi bul, altınları kazan!""
      BonusWordInformCloseButton :Button ""TAMAM"" > GameManager.CloseBonusWordInformPanel
  ExtraWordInformPanel :Image -
    BG
      Text :Text ""Bulmacada olmayan kelimeler kelime torbasına girer.""
      ExtraWordInformCloseButton :Button ""TAMAM"" > GameManager.CloseExtraWordInformPanel
  SecondLevelInfoPanel :Image -
    BG
      Text :Text ""Tebrikler! Yeni bölüm seni bekliyor.""
      SecondLevelInfoCloseButton :Button ""TAMAM"" > GameManager.CloseSecondLevelInformPanel
  DictionaryInformPanel :Image -
    DictionaryInformText :Text
    DictionaryInformCloseButton :Button ""TAMAM"" > DictionaryTutorial.CloseDictionaryPanelInGame
  DictionaryPanel :Image -
    WordListPage
      WordListContent
    DefinitionPage
      DefinitionWordText :Text
      DefinitionText :Text
    DictionaryBackButton :Button ""GERİ"" > DictionaryController.Back
    DictionaryCloseButton :Button ""KAPAT"" > DictionaryController.CloseDictionaryPanel
  DailyGiftController :DailyGiftController
    DailyGiftPanel :Image -
      BG
        picktext :Text
        Buttons
          Gift1 :Button > DailyGiftController.SelectDailyGift(0)
            kapak :Image
          Gift2 :Button > DailyGiftController.SelectDailyGift(1)
            kapak :Image
          Gift3 :Button > DailyGiftController.SelectDailyGift(2)
            kapak :Image
        CoinImagBig :Image -
          isik :Image
        CongText :Text
        coincountText :Text
        DoublecoincountText :Text
        CollectButton :Button ""TOPLA"" > DailyGiftController.Collect
        DoubleCollectButton :Button ""2X TOPLA"" > DailyGiftController.OnDailyGiftWatch2XButtonClicked
  DailyPuzzleFinishPanel :Image -
    BG
      MonthText :Text
      DailyPuzzleInfoText :Text
      CalendarContent :GridLayoutGroup
      DailyPuzzleFinishCloseButton :Button ""KAPAT"" > DailyPuzzleFinishController.CloseDailyGiftFinishPanel
  FacebookController :FacebookController
    FacebookInvitePanel :Image -
      BG
        InformText :Text ""Arkadaşlarını Kelime Gezmece'ye davet et!""
        InformTextAfterInvite :Text
        FacebookInviteButton :Button ""DAVET ET"" > FacebookController.AppRequest
        CollectButton :Button ""TOPLA"" > FacebookController.CloseFacebookPanel
        FacebookCloseButton :Button ""KAPAT"" > FacebookController.CloseFacebookPanel
  PassportController :PassportController
    PassportPanel -
      passport
        LeftPageCover
        LeftPage1
        LeftPage2
      NextButton :Button "">"" > PassportController.TurnPageNext
      PreButton :Button ""<"" > PassportController.TurnPagePre
      closebutton :Button ""KAPAT"" > PassportController.ClosePassPortPanel
    gameoverpanel :Image -
      finishDateText :Text
      okbutton :Button ""TAMAM"" > PassportController.CloseGameoverPanel
  DialogAdsPanel :Image -
    DialogMainImage :RawImage
    DialogYesButton :RawImage,Button > AdsController.OnDialogYesClicked
    DialogCancelButton :RawImage,Button > AdsController.CloseDialogAdsPanel
  PositionTester :PositionTester");
        // Both helpers add objects under paths taken from the text above. A renamed node makes
        // Find return null, and the call then throws.
        Passport(canvas.transform.Find("PassportController/PassportPanel/passport"));
        MainMenuButtons(canvas.transform.Find("MainMenuPanel/levelpanel/MainLevel/scrollRect/MainLevelContent"));

        // Same Android leaderboard id as in the Loader scene.
        managers.GetComponentInChildren<LeaderBoardManager>().LeaderboardIdForAndroid = LeaderboardId;
        var lm = managers.GetComponentInChildren<LevelManager>();
        // LevelManager gets, by path, the finish panel's dictionary button and the letter
        // container's CanvasGroup, plus its colors.
        lm.dictionarybutton = canvas.transform.Find("gameplaypanel/FinishLevelPanel/FinishDictionaryButton").gameObject;
        lm.LetterContainerCanvasGroup = canvas.transform.Find("gameplaypanel/ControlsPanel/LetterContainer").GetComponent<CanvasGroup>();
        lm.LevelColor = Color.white;
        lm.darkCellcolor = new Color(0.2f, 0.2f, 0.3f);
        // FinishPanel is set first because the share button is found beneath it.
        var fb = canvas.GetComponentInChildren<FacebookController>();
        fb.FinishPanel = canvas.transform.Find("gameplaypanel/FinishLevelPanel");
        fb.FacebookShareButton = fb.FinishPanel.Find("shareWithFacebookButton").GetComponent<Button>();
        canvas.GetComponentInChildren<PositionTester>().shopButton = canvas.transform.Find("gameplaypanel/TopBar/ShopButton").gameObject;
        // Gives the shop button a fixed size of 120 by 120, placed at (420, 860) from its anchor.
        var shopRect = (RectTransform)canvas.transform.Find("gameplaypanel/TopBar/ShopButton");
        shopRect.sizeDelta = new Vector2(120, 120);
        shopRect.anchoredPosition = new Vector2(420, 860);
        ((RectTransform)canvas.transform.Find("PositionTester")).sizeDelta = new Vector2(100, 100);
        // These three start at zero scale, so Program's click command reports nothing to click on
        // them until game code scales them up.
        canvas.transform.Find("gameplaypanel/extraWordPanel").localScale = Vector3.zero;
        canvas.transform.Find("gameplaypanel/WatchButtonInGame").localScale = Vector3.zero;
        canvas.transform.Find("gameplaypanel/dictionarybutton").localScale = Vector3.zero;
        // The grid cell prefab's letter text starts disabled.
        prefabs.First(p => p.name == "GridCell").GetComponentInChildren<Text>().enabled = false;
        // The board pool builds its cells from the GridCell prefab, with white as default color.
        var pool = canvas.GetComponentInChildren<BoardObjectPool>();
        pool.prefab = prefabs.First(p => p.name == "GridCell");
        pool.defautlColor = Color.white;
        // The puzzle button prefab keeps a reference to its own Button and an orange color, RGB
        // (1, 0.6, 0).
        var puzzleButton = prefabs.First(p => p.name == "PuzzleButtonPrefab").GetComponent<PuzzleButton>();
        puzzleButton.buttonComponent = puzzleButton.GetComponent<Button>();
        puzzleButton.lastPuzzleBg = new Color(1f, 0.6f, 0f);
        // Each prefab is wired on its own with the prefab list. Then the list is wired together
        // with the three scene roots.
        foreach (var p in prefabs)
            SceneBuilder.Wire(prefabs, p);
        SceneBuilder.Wire(prefabs, managers, tutorial, canvas);
        // fb.CollectButton is read only after wiring. Only its Button component is disabled, so
        // the object stays in place.
        fb.CollectButton.enabled = false;
        // lm.glg is likewise read after wiring; the grid area gets 1000 by 800.
        var glg = lm.glg.GetComponent<RectTransform>();
        glg.sizeDelta = new Vector2(1000, 800);
        // The canvas matches the current screen size.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        // Prefabs become assets last, after every field on them has been set.
        foreach (var p in prefabs)
            Host.MakeAsset(p);
        Host.EndBuild();
    }

    // The passport's pages, a stamp (with its date text) for each city of the game, hidden until setCitiesStamps shows the cities reached.
    static void Passport(Transform passport)
    {
        // Cities are the distinct upper levels of the GameData puzzles, in load order. Page i
        // takes cities 5i to 5i+4, so page1 holds the first five and page2 the next five; with 12
        // cities, the last two get no stamp.
        var cities = Resources.LoadAll<WordGame.Puzzle>("GameData").Select(p => p.puzzleUpperLevel).Distinct().ToList();
        var pages = new Transform[2];
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i] = SceneBuilder.Build("page" + (i + 1), passport).transform;
            foreach (var city in cities.Skip(i * 5).Take(5))
                SceneBuilder.Build(city + " :Image\n  Text :Text", pages[i]).transform.localScale = Vector3.zero;
        }
        // passport sits under PassportPanel, which sits under PassportController, so two steps up
        // reach the controller that receives the pages array.
        passport.parent.parent.GetComponent<PassportController>().pages = pages;
    }

    // One MainMenuButton a sub-level, as the scene lists them.
    static void MainMenuButtons(Transform content)
    {
        // Uses the same order as Levels but only GameData, so daily puzzles get no button. Each
        // button is named after its sub-level and shows it in its text, with a lock image and a
        // percentage text.
        foreach (var level in Resources.LoadAll<WordGame.Puzzle>("GameData").OrderBy(p => p.name.Length).ThenBy(p => p.name).Select(p => p.puzzleLevel).Distinct())
        {
            var button = SceneBuilder.Build(level + " :Button,MainMenuButton\n  bgImage :Image\n    Text :Text \"" + level + "\"\n  lockImage :Image -\n  percentageText :Text", content);
            var mmb = button.GetComponent<MainMenuButton>();
            mmb.buttonComponent = button.GetComponent<Button>();
            mmb.puzzleLevelName = level;
        }
    }
}
