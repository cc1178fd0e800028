// The minigame and result scenes (3 NumberSmash, 4 Infiltrate, 5 Loose) and the EasyTouch
// examples, built in code.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;
using static Make;

static partial class Scenes
{
    /// <summary>
    /// Holds the objects MinigameResults builds, so both minigames can wire the same fields from
    /// it.
    /// </summary>
    class Results
    {
        public GameObject revive, complete, manager, great, more, rateUs;
    }

    /// <summary>
    /// Does the same ButtonActions setup that EasyLevel and Menu do inline.
    /// </summary>
    static ButtonActions Actions(GameObject on, GameObject cam)
    {
        var actions = on.Add<ButtonActions>();
        actions.uiButtonSounds = Clip("ButtonClick");
        actions.cameraObj = cam;
        return actions;
    }

    /// <summary>The revive screen, the level complete canvas with its LevelComplete, and the banners.</summary>
    static Results MinigameResults(ButtonActions actions)
    {
        // Both screens start hidden. MiniRevive and MiniLoose live under the revive screen.
        var r = new Results { revive = Obj("ReviveScreen", null, false), complete = Obj("LevelCompleteCanvas", null, false) };
        Button("MiniRevive", r.revive.transform, actions.MiniGameRevive);
        Button("MiniLoose", r.revive.transform, actions.MiniGameLoose);
        // The LevelComplete component sits on an active LevelManager object but is disabled right
        // after it is made. Its texts and its Retry and MainMenu buttons are children of the
        // hidden complete canvas.
        r.manager = Obj("LevelManager");
        var level = LevelComplete(r.manager, r.complete.transform, actions);
        level.enabled = false;
        // The rate-us panel made by LevelComplete is passed back so the minigame can reach it too.
        r.rateUs = level.rateUsPanel;
        var next = Button("Next", r.complete.transform, actions.Nextlevel);
        // Next gets a disabled Animator and a TurnAnimatorOn with delay 1.
        next.gameObject.Add<Animator>().enabled = false;
        next.gameObject.Add<TurnAnimatorOn>().delay = 1;
        Button("LevelSelect", r.complete.transform, actions._GotoLevelSelect);
        r.great = Obj("GreatJob", null, false);
        // The GreatJob banner starts hidden, and its GREAT JOB text carries ShowTextSlowly.
        Tmp("GreatJobText", r.great.transform, "GREAT JOB").gameObject.Add<ShowTextSlowly>();
        r.more = Obj("MoreLevels", null, false);
        Button("MoreLevelsMenu", r.more.transform, actions.MainMenu);
        return r;
    }

    /// <summary>
    /// Puts LevelComplete on the given object, with its three texts and the Retry and MainMenu
    /// buttons under texts. When texts is null they are top-level. The rate-us panel is always
    /// top-level and hidden, and its Yes button calls _RateUsFromPopUp before hiding it.
    /// </summary>
    static LevelComplete LevelComplete(GameObject on, Transform texts, ButtonActions actions)
    {
        var level = on.Add<LevelComplete>();
        level.scoreText = Tmp("Score", texts);
        level.creditText = Tmp("CreditsEarned", texts);
        level.movesText = Tmp("TotalMoves", texts);
        Button("Retry", texts, actions.Restart);
        Button("MainMenu", texts, actions.MainMenu);
        var rateUs = Obj("RateUsPanel", null, false);
        Button("RateUsYes", rateUs.transform, () => { actions._RateUsFromPopUp(); rateUs.SetActive(false); });
        Button("RateUsNo", rateUs.transform, () => rateUs.SetActive(false));
        level.rateUsPanel = rateUs;
        return level;
    }

    /// <summary>
    /// Builds scene 3 with the game on its own root and the result screens from MinigameResults
    /// wired onto it.
    /// </summary>
    public static void NumberSmash()
    {
        var cam = MainCamera();
        var root = Obj("NumberSmash");
        var game = root.Add<NumberSmash>();
        Fader(root);
        var actions = Actions(root, cam);
        root.Add<AdsManager>();
        root.Add<AdMobManager>();
        game.buttonPressSound = Clip("ButtonPress");
        var canvas = Obj("GameCanvas");
        game.gameCanvas = canvas;
        game.TM_Question = Tmp("Question", canvas.transform);
        game.TimeBar = Obj("TimeBar", canvas.transform).Add<Image>();
        // Makes nine answer buttons, Answer0 to Answer8. Here i is the Select lambda's own
        // parameter, so each button reports its own index. Each button object also gets a
        // TextMeshProUGUI, and AllAnswers holds those texts, not the buttons.
        game.AllAnswers = Enumerable.Range(0, 9).Select(i =>
        {
            var b = Button("Answer" + i, canvas.transform, () => game.OnAnswerButtonClick(i));
            return b.gameObject.Add<TextMeshProUGUI>();
        }).ToArray();
        game.levelMovesText = Tmp("LevelMoves", canvas.transform);
        game.tutorial1 = Obj("Tutorial1", canvas.transform, false);
        game.tutorial2 = Obj("Tutorial2", canvas.transform, false);
        var r = MinigameResults(actions);
        game.ReviveScreen = r.revive;
        game.levelCompleteCavas = r.complete;
        game.manager = r.manager;
        game.greatJobBanner = r.great;
        game.moreLevels = r.more;
        game.rateUsPanel = r.rateUs;
    }

    /// <summary>
    /// Builds scene 4. The game component, Fading and the box all sit on the Player object itself,
    /// at the canvas origin.
    /// </summary>
    public static void Infiltrate()
    {
        var cam = MainCamera();
        var root = Obj("MiniGame");
        var actions = Actions(root, cam);
        root.Add<AdsManager>();
        root.Add<AdMobManager>();
        var canvas = Obj("GameCanvas");
        var player = At("Player", canvas.transform, 0, 0);
        var game = player.Add<Infalater>();
        Fader(player);
        // Sizes here are in canvas units: the player is 80 by 80, and the finish is 750 above it.
        player.Box(80, 80);
        // Unlike the animators in the other scenes, this one is left enabled.
        player.Add<Animator>();
        game.Player = player.GetComponent<RectTransform>();
        game.gameCanvas = canvas;
        game.deathSound = Clip("Death");
        game.jumpSound = Clip("Jump");
        game.levelCompleteSound = Clip("LevelComplete");
        game.finish = At("Finish", canvas.transform, 0, 750).GetComponent<RectTransform>();
        game.TimeText = Tmp("TimeText", canvas.transform);
        game.TimeText2 = Text("TimeText2", canvas.transform);
        game.levelMovesText = Tmp("LevelMoves", canvas.transform);
        game.tutorial1 = Obj("Tutorial1", canvas.transform, false);
        game.tutorial2 = Obj("Tutorial2", canvas.transform, false);
        game.playerParticleSystem = Obj("PlayerParticles", player.transform);
        game.obstacleParticleSystem = Obj("ObstacleParticles", canvas.transform);
        // Two tall side walls, 100 wide and 2000 high, centred at x -450 and 450 with y 400.
        At("leftcollider", canvas.transform, -450, 400).Box(100, 2000);
        At("rightcollider", canvas.transform, 450, 400).Box(100, 2000);
        // Obstacles go at (-200, 250) and (200, 500), with opposite values of f.
        Obstacle(canvas.transform, "obstacle1", -200, 250, 5);
        Obstacle(canvas.transform, "obstacle2", 200, 500, -5);
        var r = MinigameResults(actions);
        game.ReviveScreen = r.revive;
        game.levelCompleteCavas = r.complete;
        game.manager = r.manager;
        game.greatJobBanner = r.great;
        game.moreLevels = r.more;
        game.rateUsPanel = r.rateUs;
    }

    /// <summary>
    /// Each obstacle gets a Rigidbody2D of mass 0.1, a solid 100 by 60 box and InflaterObstacle.
    /// </summary>
    static void Obstacle(Transform canvas, string name, float x, float y, int f)
    {
        var o = At(name, canvas, x, y);
        o.Add<Rigidbody2D>().mass = 0.1f;
        o.Box(100, 60);
        o.Add<InflaterObstacle>().f = f;
    }

    /// <summary>
    /// Builds scene 5. LevelComplete goes on the root itself and stays enabled, its texts are
    /// top-level, and there is no Next button or banner.
    /// </summary>
    public static void Loose()
    {
        var cam = MainCamera();
        var root = Obj("Loose");
        root.Add<LooseMenuScript>();
        Fader(root);
        var actions = Actions(root, cam);
        root.Add<AdMobManager>();
        LevelComplete(root, null, actions);
    }

    public static void Examples()
    {
        var cam = MainCamera();
        var cube = Obj("Cube");
        // The colour channels are 0 to 255 values divided by 255, and both cubes use the same
        // colour.
        cube.Add<Renderer>().material.color = new Color(60f / 255f, 143f / 255f, 201f / 255f, 1);
        cube.Add<CubeSelect>();
        cube.Add<DoubleTapMe>();
        // The second cube is also named Cube, so Host.Find reaches it as Cube#2. Only the first
        // cube has CubeSelect.
        var other = At("Cube", null, 2, 0);
        other.Add<Renderer>().material.color = new Color(60f / 255f, 143f / 255f, 201f / 255f, 1);
        other.Add<DoubleTapMe>();
        // Layer8, Layer9 and Layer10 go at x -4, -3 and -2 with y 2, each on the layer of its own
        // number.
        for (int layer = 8; layer <= 10; layer++) At("Layer" + layer, null, layer - 12, 2).layer = layer;

        // A finger marker prefab with FingerTouch and a sprite is handed to
        // MutliFingersScreenTouch.
        var marker = Engine.Prefab(Obj("FingerMarker"));
        marker.Add<FingerTouch>();
        marker.Art("FingerMarker");
        Obj("MultiFingers").Add<MutliFingersScreenTouch>().touchGameObject = marker;

        var cameras = Obj("MultiCamera").Add<MultiCameraUI>();
        cameras.cam2 = Obj("Camera2").Add<Camera>();
        cameras.cam3 = Obj("Camera3").Add<Camera>();
        // Each pair of buttons passes true or false to one setter on MultiCameraUI or
        // MultiLayerUI.
        Button("Camera2On", null, () => cameras.AddCamera2(true));
        Button("Camera2Off", null, () => cameras.AddCamera2(false));
        Button("Camera3On", null, () => cameras.AddCamera3(true));
        Button("Camera3Off", null, () => cameras.AddCamera3(false));

        var layers = Obj("MultiLayer").Add<MultiLayerUI>();
        Button("AutoSelectOn", null, () => layers.SetAutoSelect(true));
        Button("AutoSelectOff", null, () => layers.SetAutoSelect(false));
        Button("AutoUpdateOn", null, () => layers.SetAutoUpdate(true));
        Button("AutoUpdateOff", null, () => layers.SetAutoUpdate(false));
        Button("Layer1On", null, () => layers.Layer1(true));
        Button("Layer1Off", null, () => layers.Layer1(false));
        Button("Layer2On", null, () => layers.Layer2(true));
        Button("Layer2Off", null, () => layers.Layer2(false));
        Button("Layer3On", null, () => layers.Layer3(true));
        Button("Layer3Off", null, () => layers.Layer3(false));

        var loader = Obj("LoadExamples").Add<LoadExamples>();
        // Loads by scene name, not by index.
        Button("LoadMenu", null, () => loader.LoadExample("Menu"));
        Button("LoadExamplesScene", null, () => loader.LoadExample("Examples"));
    }
}
