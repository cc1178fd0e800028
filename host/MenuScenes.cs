// The start scenes, built in code as the engine would load them: Splash (0) and Menu (1).
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Make;

static partial class Scenes
{
    /// <summary>
    /// Sets the page order of the map and the prefix of each page's sprite names. The index here is
    /// the continent number given to MapBehavior and to the unlock panels.
    /// </summary>
    static string[] continents = { "NorthAmerica", "SouthAmerica", "Europe", "Asia", "Africa" };

    /// <summary>
    /// The splash scene has the camera, plus SplashScreen and Fading on one object.
    /// </summary>
    public static void Splash()
    {
        MainCamera();
        var splash = Obj("SplashScreen");
        splash.Add<SplashScreen>();
        Fader(splash);
    }

    /// <summary>
    /// Builds scene 1. Everything except the main menu and the background starts inactive, and
    /// buttons under a hidden panel cannot be reached by Host.Find until the panel is shown.
    /// </summary>
    public static void Menu()
    {
        var cam = MainCamera();
        var root = Obj("MenuManager");
        var menu = root.Add<MenuManagerScript>();
        Fader(root);
        var actions = root.Add<ButtonActions>();
        actions.uiButtonSounds = Clip("ButtonClick");
        actions.cameraObj = cam;
        root.Add<Purchaser>();
        root.Add<AdsManager>();
        root.Add<AdMobManager>();
        root.Add<LocalisationTexts>();
        root.Add<ConfigPlayerPrefs>();
        var promotion = root.Add<MyCrossPromotion>();
        menu.buttonClickSound = Clip("ButtonClick");

        var background = Obj("Background");
        // Six background tiles, BgTile0 to BgTile5, are made as children of Background.
        menu.animationsimages = Enumerable.Range(0, 6).Select(i => Obj("BgTile" + i, background.transform).GetComponent<RectTransform>()).ToArray();

        // The main menu panel.
        var main = Obj("Menu");
        // The same main panel object is stored as Menu and as mainMenuPanel, and later as the map
        // manager's CanvasMenu.
        menu.Menu = main;
        menu.mainMenuPanel = main;
        // Label adds a child named PlayLabel that shows PLAY and carries the localisation key
        // Play.
        Label(Button("Play", main.transform, menu.OnPlayButtonClick).gameObject, "Play", "PLAY");
        var reward = Button("Reward", main.transform, menu.RewardButtonClicked);
        // RewardMarker is a hidden child of the Reward button.
        menu.rewardImage = Obj("RewardMarker", reward.transform, false);
        Button("Shop", main.transform, menu.ShopButton);
        // The panel is made before the Options button so that the button's lambda can show it
        // after calling OptionsButton.
        var options = Obj("OptionsPanel", null, false);
        Label(Button("Options", main.transform, () => { menu.OptionsButton(); options.SetActive(true); }).gameObject, "Options", "OPTIONS");
        Button("Facebook", main.transform, menu.FBShareButton);
        Button("Twitter", main.transform, menu.TwitterShareButton);
        Button("RateUs", main.transform, actions._RateUs);
        Button("MoreGames", main.transform, actions._MoreGame);
        Button("Leaderboard", main.transform, actions.ShowLeaderboard);

        // Options.
        var behavior = options.Add<OptionsBehavior>();
        // The four toggles read behavior's fields when clicked, and by then all four are assigned.
        // Clicking MusicOn turns music off and swaps to MusicOff, and clicking MusicOff does the
        // reverse. Sound works the same way.
        behavior.musicOn = Button("MusicOn", options.transform, () => { actions._MusicOff(); Swap(behavior.musicOn, behavior.musicOff); }).gameObject;
        behavior.musicOff = Button("MusicOff", options.transform, () => { actions._MusicOn(); Swap(behavior.musicOff, behavior.musicOn); }).gameObject;
        behavior.soundOn = Button("SoundOn", options.transform, () => { actions._SoundOff(); Swap(behavior.soundOn, behavior.soundOff); }).gameObject;
        behavior.soundOff = Button("SoundOff", options.transform, () => { actions._SoundOn(); Swap(behavior.soundOff, behavior.soundOn); }).gameObject;
        // Purchaser.instance is read at click time, not when the scene is built.
        Button("RestorePurchases", options.transform, () => Purchaser.instance.RestorePurchases());
        Button("OptionsClose", options.transform, () => options.SetActive(false));

        // The credits bar shown with the map.
        menu.credits = Obj("CreditsBar", null, false);
        // The credits text starts as CR: 0.
        menu.creditsText = Tmp("CreditsText", menu.credits.transform, "CR: 0");
        Button("CreditButton", menu.credits.transform, menu.CreditButton);

        // The daily reward.
        var rewardPanel = Obj("RewardPanel", null, false);
        menu.rewardPanel = rewardPanel;
        menu.dailyRewardText = Tmp("RewardText", rewardPanel.transform);
        // Day1 to Day5 are made under the reward panel. Each day gets three inactive children, for
        // example Day3Simple, Day3Current and Day3Collected. The three arrays share the same
        // order, with index 0 being Day1. Only the Current child is a button, and all five call
        // _CollectTodaysReward.
        var days = Enumerable.Range(1, 5).Select(i => Obj("Day" + i, rewardPanel.transform)).ToArray();
        menu.rewardDaysSimple = days.Select(d => Obj(d.name + "Simple", d.transform, false)).ToArray();
        menu.rewardDaysCurrent = days.Select(d => Button(d.name + "Current", d.transform, menu._CollectTodaysReward, false).gameObject).ToArray();
        menu.rewardDaysCollected = days.Select(d => Obj(d.name + "Collected", d.transform, false)).ToArray();
        // The reward panel's credit text carries SetCredits.
        Tmp("RewardCredits", rewardPanel.transform).gameObject.Add<SetCredits>();
        Button("RewardClose", rewardPanel.transform, menu.RewardMenuCloseButton);

        // The store.
        var store = Obj("Store", null, false);
        menu.Store = store;
        // The store's credit text carries DisplayCredits.
        Tmp("StoreCredits", store.transform).gameObject.Add<DisplayCredits>();
        Button("SmallCredit", store.transform, menu.SmallCreditButton);
        Button("MediumCredit", store.transform, menu.MediumCreditButton);
        Button("BigCredit", store.transform, menu.BigCreditButton);
        Button("HugeCredit", store.transform, menu.HugeCreditButton);
        Button("NoAds", store.transform, actions.NoAds);
        Button("StoreClose", store.transform, menu.StoreCloseButton);

        // The continent map: a strip of five pages, each with its lock overlay and level buttons.
        var maps = Obj("Maps", null, false);
        menu.Maps = maps;
        // MapManager gets both canvases, the four background frames MapBG0 to MapBG3, and the
        // image that shows them.
        var mapManager = maps.Add<MapManager>();
        mapManager.CanvasMenu = main;
        mapManager.CanvasMap = maps;
        mapManager.BgAnimation = Sprites("MapBG", 4);
        mapManager.ImageBG = Obj("MapBG", maps.transform).Add<Image>();
        menu.Maps1 = Obj("Maps1", maps.transform);
        menu.NextButton = Button("Next", maps.transform, menu.OnNextButtonClick).gameObject;
        menu.PreviousButton = Button("Previous", maps.transform, menu.OnPreviousButtonClick).gameObject;
        menu.maps = new GameObject[5];
        menu.UnlockContinent = new GameObject[5];
        // Each pass builds one continent's page, its lock button, its ten level buttons and its
        // unlock panel.
        for (int c = 0; c < 5; c++)
        {
            // The for variable c is one variable shared by all passes, so lambdas that captured it
            // would all see 5 once the loop ends. The copy i gives each continent's lock and
            // unlock buttons their own number.
            int i = c;
            // Pages lie side by side 1080 units apart under Maps1, at x 0, 1080, 2160, 3240 and
            // 4320.
            var page = At(continents[c], menu.Maps1.transform, 1080 * c, 0);
            page.Add<Image>().sprite = Sprite(continents[c]);
            page.Add<Animator>().enabled = false;
            var map = page.Add<MapBehavior>();
            map.continentNumber = c;
            map.lockedSprite = Sprite(continents[c] + "Locked");
            map.unLockedSprite = Sprite(continents[c]);
            // The lock button starts hidden.
            Button("Lock" + c, page.transform, () => menu._LockedContinentPressed(i), false);
            // Continent c holds levels 10c+1 to 10c+10. That is levels 1 to 10 for c 0 and levels
            // 41 to 50 for c 4.
            for (int n = 10 * c + 1; n <= 10 * c + 10; n++) LevelButton(menu, page.transform, n);
            menu.maps[c] = page;

            // The unlock panel is top-level and hidden. It is declared inside the loop body, so
            // each Yes and No button closes its own continent's panel.
            var panel = Obj("UnlockPanel" + c, null, false);
            Tmp("UnlockPrice" + c, panel.transform).gameObject.Add<CreditToUnlockContinent>().continentNumber = c;
            Button("UnlockYes" + c, panel.transform, () => { menu._UnlockContinent(i); panel.SetActive(false); });
            Button("UnlockNo" + c, panel.transform, () => panel.SetActive(false));
            menu.UnlockContinent[c] = panel;
        }
        // Both error panels start hidden, and their Okay buttons only hide them again.
        // InsufficientStore hides its panel before calling _TakeToStoreButton.
        menu.lockingError = Obj("LockingError", null, false);
        Tmp("LockingErrorText", menu.lockingError.transform);
        Button("LockingErrorOkay", menu.lockingError.transform, () => menu.lockingError.SetActive(false));
        menu.insufficientCredits = Obj("InsufficientCredits", null, false);
        Button("InsufficientOkay", menu.insufficientCredits.transform, () => menu.insufficientCredits.SetActive(false));
        Button("InsufficientStore", menu.insufficientCredits.transform, () => { menu.insufficientCredits.SetActive(false); menu._TakeToStoreButton(); });

        // The cross promotion banner, shown by MyCrossPromotion from the second session on.
        var promo = Obj("CrossPromotion", null, false);
        // The banner is hidden in two ways: its object is inactive and its Canvas is disabled. Its
        // Open and Close buttons call the CrossPromotion on the same object.
        promo.Add<Canvas>().enabled = false;
        var cross = promo.Add<CrossPromotion>();
        Obj("PromoImage", promo.transform).Add<RawImage>();
        Button("PromoOpen", promo.transform, cross.OpenURL);
        Button("PromoClose", promo.transform, cross.ClosePromo);
        promotion.crossPromotion = promo;
    }

    /// <summary>
    /// Each level button is named by its number, and its handler captures the parameter n, so each
    /// button passes its own level. Levels 1 to 20 call OnEasyButtonClick, 21 to 40 call
    /// OnMediumButtonClick, and 41 and above call OnExpertButtonClick. These are the same bands
    /// Layout uses for boards of 5, 6 and 8.
    /// </summary>
    static void LevelButton(MenuManagerScript menu, Transform page, int n)
    {
        var button = Button(n.ToString(), page, () =>
        {
            if (n <= 20) menu.OnEasyButtonClick(n);
            else if (n <= 40) menu.OnMediumButtonClick(n);
            else menu.OnExpertButtonClick(n);
        });
        var level = button.gameObject.Add<LevelButtonBehavior>();
        // Index 0 is the locked sprite and index 1 the open one.
        level.LevelSprites = new[] { Sprite("LevelLocked"), Sprite("LevelOpen") };
        level.Text_LevelNum = Tmp("L" + n, button.transform);
        Obj("Dot" + n, button.transform).Add<Image>().sprite = Sprite("Dot");
        // The children are ordered L(n) text at 0, Dot(n) at 1 and Star(n) at 2, so GetChild(1) is
        // the dot. Adding a child before the dot would put DotsBehavior on the wrong object.
        button.transform.GetChild(1).gameObject.Add<DotsBehavior>().LevelClearedDot = Sprite("DotCleared");
        level.ImageStar = Obj("Star" + n, button.transform).Add<Image>();
    }

    /// <summary>
    /// Adds a child named after the button plus Label, holding the shown text and the LocalisedText
    /// key.
    /// </summary>
    static void Label(GameObject button, string key, string text) =>
        Tmp(button.name + "Label", button.transform, text).gameObject.Add<LocalisedText>().key = key;

    /// <summary>
    /// Hides the first object, then shows the second.
    /// </summary>
    static void Swap(GameObject from, GameObject to)
    {
        from.SetActive(false);
        to.SetActive(true);
    }
}
