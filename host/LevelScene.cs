// The level scene (2, EasyLevel), built in code. The 50 level designs are not in the project, so
// every level shows one placeholder layout on its board size, its root named after the level.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Make;

static partial class Scenes
{
    /// <summary>
    /// Builds scene 2 in a fixed order: the camera, the GameManager root with its sounds, sprites
    /// and panels, the controls, the revive, finish and store screens, then the board, and last the
    /// one level the player chose. Most panels start inactive, and Host.Find with its default only
    /// reaches active objects, so their buttons cannot be clicked until game code shows the panel.
    /// </summary>
    public static void EasyLevel()
    {
        var cam = MainCamera();
        // MainCamera puts the camera at x 0. Moving it to x 2 centres it on the middle column of a
        // 5 by 5 board, whose objects sit at local x 0 through 4.
        cam.transform.position = new Vector3(2, 0, -10);
        var root = Obj("GameManager");
        var gm = root.Add<GameManager>();
        // Fading goes on the same root as GameManager, while its full-screen image lives on a
        // separate top-level object named Fade.
        Fader(root);
        root.Add<AdsManager>();
        var actions = root.Add<ButtonActions>();
        actions.uiButtonSounds = Clip("ButtonClick");
        actions.cameraObj = cam;
        Obj("Purchaser").Add<Purchaser>();
        Obj("Localisation").Add<LocalisationTexts>();

        gm.doorOpeningSound = Clip("DoorOpening");
        gm.creditCollectSound = Clip("CreditCollect");
        gm.alarmSound = Clip("Alarm");
        gm.buttonSound = Clip("ButtonClick");
        gm.safeOpeningSound = Clip("SafeOpening");
        gm.tranquilizerSound = Clip("Tranquilizer");
        // Sprites gives Character0 and Character1.
        gm.CharactarsPrites = Sprites("Character", 2);
        gm.BulletPrefab = Dart();
        gm.alarmPanel = Obj("Alarm", null, false);
        // Twelve inactive top-level panels, Tutorial0 through Tutorial11, counted from 0.
        gm.tutorials = Panels("Tutorial", null, 12);
        // The guard and safe tutorials get no numbered children. The camera vision tutorial gets
        // CameraVisionTutorial0 and CameraVisionTutorial1, each with art of the same name.
        gm.guardTutorial = Tutorial("GuardTutorial", 0);
        gm.safeTutorial = Tutorial("SafeTutorial", 0);
        gm.cameraVisionTutorial = Tutorial("CameraVisionTutorial", 2);

        // Controls, in the order GameManager indexes them.
        var controls = Obj("Controls");
        gm.controls = controls;
        // Array positions are 0 Up, 1 Down, 2 Right, 3 Left, 4 Wait, 5 HideMe and 6 Gun. The two
        // counters below are parented by index, so reordering this list moves them onto other
        // buttons.
        gm.buttons = new Button[]
        {
            Button("Up", controls.transform, gm.OnUpButtonClick), Button("Down", controls.transform, gm.OnDownButtonClick),
            Button("Right", controls.transform, gm.OnRightButtonClick), Button("Left", controls.transform, gm.OnLeftButtonClick),
            Button("Wait", controls.transform, gm.OnWaitButtonClick), Button("HideMe", controls.transform, gm.OnHideMeButtonClick),
            Button("Gun", controls.transform, gm.OnGunButtonClick),
        };
        // Every control carries an Animator that starts disabled. Only the first four entries, the
        // direction buttons, also get PlayButtonAnimation.
        foreach (var b in gm.buttons) b.gameObject.Add<Animator>().enabled = false;
        foreach (var b in gm.buttons.Take(4)) b.gameObject.Add<PlayButtonAnimation>();
        // The invisibility counter is a child of HideMe at index 5, and the bullet counter a child
        // of Gun at index 6.
        gm.InvisibleCounter = Tmp("InvisibleCounter", gm.buttons[5].transform);
        gm.BulletCounter = Tmp("BulletCounter", gm.buttons[6].transform);
        gm.Text_Moves = Text("MovesText", null);
        gm.Text_Level = Text("LevelText", null);
        gm.Text_Status = Text("StatusText", null);
        // Menu and Restart are not stored on GameManager and act only through their listeners. The
        // revive screen reuses the same two handlers.
        Button("Menu", null, gm.OnMenuButtonClick);
        Button("Restart", null, gm.OnRestartButtonClick);

        // The revive screen starts hidden, so Revive, ReviveMenu and ReviveRestart under it are
        // inactive in the hierarchy until the screen is shown.
        gm.GameOverScreen = Obj("ReviveScreen", null, false);
        Button("Revive", gm.GameOverScreen.transform, gm.OnReviveButtonClick);
        Button("ReviveMenu", gm.GameOverScreen.transform, gm.OnMenuButtonClick);
        Button("ReviveRestart", gm.GameOverScreen.transform, gm.OnRestartButtonClick);
        gm.GameFinishScreen = Obj("FinishScreen", null, false);

        // The power-up store.
        gm.store = Obj("LevelStore", null, false);
        // Inside the hidden store, FreePack and Packs start active and PackMid starts inactive, so
        // opening the store shows the free pack and the seven paid packs but not PackMid.
        gm.storeFreePack = Obj("FreePack", gm.store.transform);
        Button("FreeHeistPack", gm.storeFreePack.transform, gm.StoreFreeHeistPack);
        gm.powerupPackMid = Obj("PackMid", gm.store.transform, false);
        gm.powerupPack = Obj("Packs", gm.store.transform);
        Button("Tranq1", gm.powerupPack.transform, gm.StoreTranq1);
        Button("Tranq2", gm.powerupPack.transform, gm.StoreTranq2);
        Button("Tranq3", gm.powerupPack.transform, gm.StoreTranq3);
        Button("Invisibility1", gm.powerupPack.transform, gm.StoreInvisibility1);
        Button("Invisibility2", gm.powerupPack.transform, gm.StoreInvisibility2);
        Button("Invisibility3", gm.powerupPack.transform, gm.StoreInvisibility3);
        Button("UltimateHeist", gm.powerupPack.transform, gm.StoreUltimateHeist);
        Button("StoreBack", gm.store.transform, gm.StoreBackButton);

        // The board: tiles from GridMaker, and one border set per board size.
        var board = Obj("Board");
        var grid = board.Add<GridMaker>();
        // GridMaker's tile prefab is a GridBox object carrying GridBlobkScript and a Tile sprite.
        grid.GridPrefab = Engine.Prefab(Obj("GridBox"));
        grid.GridPrefab.Add<GridBlobkScript>();
        grid.GridPrefab.Art("Tile");
        // Three collider prefabs in the order Easy, Medium, Hard.
        grid.LevelColliders = new[] { "EasyColliders", "MediumColliders", "HardColliders" }.Select(n => Engine.Prefab(Obj(n))).ToArray();
        // Border5, Border6 and Border8 are children of Board, and all three are handed to
        // whichever grid component the layout adds.
        var borders = new[] { Obj("Border5", board.transform), Obj("Border6", board.transform), Obj("Border8", board.transform) };

        int level = GameValues.Instance.CurrentLevelNum;
        // Builds 51 entries, indices 0 to 50, so an entry's index equals its level number. Only
        // the entry for CurrentLevelNum gets a real layout, and every other entry is an empty
        // inactive object named by its number. For level 23 the array holds a 6 by 6 layout named
        // 23 at index 23 and fifty empty objects. A level number outside 0 to 50 gets no layout at
        // all.
        gm.EasyLevels = Enumerable.Range(0, 51).Select(i => i == level ? Layout(i, borders) : Obj(i.ToString(), null, false)).ToArray();
    }

    /// <summary>
    /// Builds an active tutorial object with a disabled Animator and a sprite named after it. It
    /// also adds children name0 to name(children-1), each with its own sprite of the same name.
    /// </summary>
    static GameObject Tutorial(string name, int children)
    {
        var g = Obj(name);
        g.Add<Animator>().enabled = false;
        g.Art(name);
        for (int i = 0; i < children; i++) Obj(name + i, g.transform).Art(name + i);
        return g;
    }

    /// <summary>
    /// The dart prefab has a light Rigidbody2D of mass 0.05, a solid 0.2 by 0.2 box and
    /// BulletScript.
    /// </summary>
    static GameObject Dart()
    {
        var dart = Engine.Prefab(Obj("Dart"));
        dart.Add<Rigidbody2D>().mass = 0.05f;
        dart.Box(0.2f, 0.2f);
        dart.Add<BulletScript>();
        dart.Art("Dart");
        return dart;
    }

    /// <summary>
    /// The placeholder level on an n by n board: the safe in the far corner behind a wall and a door,
    /// the door's button at the end of the bottom row, a camera at (2, 2), a slow camera, a credit
    /// on the bottom row and a guard patrolling the top row. Bigger boards sit half a tile lower,
    /// where their cameras and guards cast from.
    /// </summary>
    static GameObject Layout(int level, GameObject[] borders)
    {
        // Board size follows the level: 1 to 20 give 5, 21 to 40 give 6, and 41 and above give 8.
        // Level 0 and negative numbers also fall to 5. The menu's level buttons split easy, medium
        // and expert along the same bands.
        int n = level <= 20 ? 5 : level <= 40 ? 6 : 8;
        // The root is created inactive, so nothing in the level runs until something activates it.
        // Every position below is local to this root, and boards of 6 and 8 sit half a tile lower.
        var root = At(level.ToString(), null, 0, n == 5 ? 0 : -0.5f, false);
        var t = root.transform;
        // Exactly one of the three grid components is added, matching n, and it gets all three
        // border sets.
        if (n == 5) root.Add<GridFive>().Coliders = borders;
        else if (n == 6) root.Add<GridSix>().Coliders = borders;
        else root.Add<GridEeight>().Coliders = borders;
        var v = GameValues.Instance;

        // The player's start comes from GameValues, not from n, so it is the same on every board
        // size.
        var player = At("Player", t, v.PlayerStartPosition.x, v.PlayerStartPosition.y);
        player.tag = "Player";
        player.Art("Character0");
        player.Add<Animator>().enabled = false;
        player.Box(0.7f, 0.7f);
        var controller = player.Add<PlayerController>();
        controller.sprits = Sprites("Character", 4);
        controller.invisibleSprites = Sprites("Invisible", 4);

        // The safe takes the top right corner (n-1, n-1), which is (4, 4) for n 5. Its SafeDoor
        // child sits on the same spot with its own sprite.
        var safe = At("finish", t, n - 1, n - 1);
        var finish = safe.Add<FinishPointScript>();
        finish.spriteRenderer = safe.Art("Safe0");
        // The safe sprites are Safe0 to Safe6.
        finish.sprites = Sprites("Safe", 7);
        Obj("SafeDoor", safe.transform).Art("SafeDoor");

        // The first camera's position comes from GameValues. The slow camera is fixed at (1, 3) on
        // every board size.
        SecurityCamera(t, "Camera1", v.CameraVisionPosition.x, v.CameraVisionPosition.y, false);
        SecurityCamera(t, "SlowCamera", 1, 3, true);

        // The wall at (n-2, n-1) closes the safe from the left, and the door at (n-1, n-2) closes
        // it from below. For n 5 these are (3, 4) and (4, 3).
        var wall = At("Wall", t, n - 2, n - 1);
        wall.Add<WallScript>();
        wall.Box(0.9f, 0.9f);
        wall.Art("Wall");

        var doorObject = At("Door", t, n - 1, n - 2);
        var door = doorObject.Add<DoorScript>();
        // The door's only still sprite is Door0. Its opening frames are DoorOpening0 to
        // DoorOpening3.
        door.sprites = Sprites("Door", 1);
        door.DoorOpeningAnimation = Sprites("DoorOpening", 4);
        doorObject.Box(0.9f, 0.9f);
        doorObject.Art("Door0");

        // The door button sits in the bottom right corner and is linked straight to the door.
        // Unlike the wall and the door, its box and the credit's box are triggers.
        var buttonObject = At("DoorButton", t, n - 1, 0);
        var button = buttonObject.Add<ButtonScript>();
        button.sprites = Sprites("DoorButton", 2);
        button.door = door;
        buttonObject.Box(0.5f, 0.5f, true);
        buttonObject.Art("DoorButton0");

        var credit = At("Credit", t, 2, 0);
        credit.Add<CreditScript>();
        credit.Box(0.5f, 0.5f, true);
        credit.Art("Credit");

        // The guard starts in the top left corner, turned 180 degrees about the y axis.
        var guardObject = At("Guard", t, 0, n - 1);
        guardObject.tag = "Gaurd";
        guardObject.transform.eulerAngles = new Vector3(0, 180, 0);
        guardObject.Art("Guard3");
        guardObject.Add<Animator>().enabled = false;
        guardObject.Box(0.7f, 0.7f);
        var guard = guardObject.Add<GuardVision>();
        guard.isMovingHorizontal = true;
        guard.guardDirection = true;
        guard.guardMinX = 0;
        // The horizontal limits 0 and n-3 stop one column short of the wall's column n-2. For n 5
        // they span 0 to 2 with the wall at 3, and for n 8 they span 0 to 5 with the wall at 6.
        guard.guardMaxX = n - 3;
        guard.GaurdSprites = Sprites("Guard", 4);
        return root;
    }

    /// <summary>
    /// Every security camera is tagged Camera and has a solid 0.7 by 0.7 box. Cameras differ only
    /// by position and the isSlowCamera flag.
    /// </summary>
    static void SecurityCamera(Transform level, string name, float x, float y, bool slow)
    {
        var cam = At(name, level, x, y);
        cam.tag = "Camera";
        cam.Art("SecurityCamera");
        cam.Box(0.7f, 0.7f);
        cam.Add<CameraVisionController>().isSlowCamera = slow;
    }
}
