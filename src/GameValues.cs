/*
 * Holds the game's shared state in one lazily created object: board size, level layout positions,
 * per-level tables, currency, power-ups, settings and platform achievement ids. Instance builds it
 * on first access, and the constructor sets board defaults before calling Awake to assign the
 * achievement and leaderboard ids. LoadValues fills the fields from PlayerPrefs, keeping the
 * built-in array and field defaults wherever a key is absent. StoreValues writes back only
 * credits, completed levels, unlocked continents, score and power-up counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameValues
{
    /// <summary>
    /// Set only by the Instance getter, so one object serves every caller.
    /// </summary>
    private static GameValues instance;
    /// <summary>
    /// Static, so it is read as GameValues.gameMoves without going through Instance.
    /// </summary>
    public static int gameMoves;
    public int maxX, maxY;
    public Vector3 PlayerStartPosition, CameraVisionPosition, GameFinishPosition;
    public List<Vector3> AllCameraVisionPositions;
    public List<Vector3> AllWallPositions;
    public List<Vector3> AllCreditPositions;
    public List<Vector3> AllDoorPositions;
    public List<Vector3> AllButtonPositions;
    public List<Vector4> AllGuardPositions;
    public string Currentlevel;
    public int CurrentLevelNum;
    public int PowerUp_Invisible = 5, PowerUp_Gun = 5;
    /// <summary>
    /// One entry per continent, with only the first open at start; its five slots line up with the
    /// five costs in creditsToUnlockContinent, whose first cost is 0.
    /// </summary>
    public int[] continentsUnlocked = { 1, 0, 0, 0, 0 };
    public int allTimeScore;
    public bool adsRemoved;
    public int interstitialFrequency = 2;
    public int reviveOptionFrequency = 1;
    public int inGameCredits = 50;
    public int[] dailyCreditReward = { 200, 300, 500, 800, 1000 };
    /// <summary>
    /// Fifty entries, one per level. LoadValues replaces an entry only when a saved key exists, so
    /// unsaved levels keep these numbers.
    /// </summary>
    public int[] levelAverageMoves = { 8, 9, 12, 18, 12, 10, 6, 11, 15, 14, 17, 10, 17, 16, 23, 17, 35, 18, 39, 28, 10, 10, 24, 15, 14, 25, 22, 24, 20, 50, 7, 20, 14, 21, 43, 31, 29, 54, 43, 44, 30, 17, 30, 24, 60, 49, 80, 69, 70, 59 };
    public int[] levelCreditsReward = { 300, 300, 300, 300, 300, 300, 300, 300, 400, 400, 350, 350, 400, 400, 400, 450, 450, 400, 450, 450, 300, 300, 300, 400, 450, 400, 400, 400, 450, 500, 300, 300, 400, 400, 400, 400, 400, 500, 500, 500, 400, 400, 400, 400, 500, 500, 500, 500, 500, 500 };
    /// <summary>
    /// Fifty entries, all 0 at start. LoadValues overwrites every one, and a missing key reads back
    /// as 0.
    /// </summary>
    public int[] levelCompleted = new int[50];
    public int currentCredits;
    public int[] creditsToUnlockContinent = { 0, 2000, 2700, 3000, 3500 };
    public string moreGames = "https://links.games.example/more-games";
    public string rateUs = "https://links.games.example/rate-us";

    public static string achievement_the_serial_flyer = "The_Serial_Flyer";
    public static string achievement_smashed = "Smashed";
    public static string leaderboard_levels_completed = "Levels_Completed";
    public static string achievement_the_tourist = "The_Tourist";
    public static string achievement_the_frequent_flyer = "The_Frequent_Flyer";
    public static string achievement_the_silent_killer = "The_Silent_Killer";
    public static string achievement_penny_pincher = "Penny_Pincher";
    public static string achievement_the_traveller = "The_Traveller";
    public static string achievement_the_greatest_thief = "The_Greatest_Thief";
    public static string achievement_hacked = "Hacked";
    public static string achievement_globetrotter = "Globetrotter";

    public bool soundOn = true;
    public bool musicOn = true;


    /// <summary>
    /// Awake is private and the class is not a MonoBehaviour, so it runs only from the constructor.
    /// Code that reads these statics before the first Instance access sees the names declared
    /// above, and code that reads them afterwards sees the values set here.
    /// </summary>
    private void Awake()
    {
        achievement_the_serial_flyer = "YOUR_ACHIEVEMENT_ID_THE_SERIAL_FLYER";
        achievement_smashed = "YOUR_ACHIEVEMENT_ID_SMASHED";
        leaderboard_levels_completed = "YOUR_LEADERBOARD_ID_LEVELS_COMPLETED";
        achievement_the_tourist = "YOUR_ACHIEVEMENT_ID_THE_TOURIST";
        achievement_the_frequent_flyer = "YOUR_ACHIEVEMENT_ID_THE_FREQUENT_FLYER";
        achievement_the_silent_killer = "YOUR_ACHIEVEMENT_ID_THE_SILENT_KILLER";
        achievement_penny_pincher = "YOUR_ACHIEVEMENT_ID_PENNY_PINCHER";
        achievement_the_traveller = "YOUR_ACHIEVEMENT_ID_THE_TRAVELLER";
        achievement_the_greatest_thief = "YOUR_ACHIEVEMENT_ID_THE_GREATEST_THIEF";
        achievement_hacked = "YOUR_ACHIEVEMENT_ID_HACKED";
        achievement_globetrotter = "YOUR_ACHIEVEMENT_ID_GLOBETROTTER";
    }

    /// <summary>
    /// Private, so the Instance getter is the only creator. The default 6 by 6 board and
    /// "EasyLevel" match a case in GridMaker's switch.
    /// </summary>
    private GameValues()
    {
        maxX = 6;
        maxY = 6;
        PowerUp_Invisible = 5;
        PowerUp_Gun = 5;
        Currentlevel = "EasyLevel";
        PlayerStartPosition = new Vector3(0, 0, 0);
        CameraVisionPosition = new Vector3(2, 2, 0);
        GameFinishPosition = new Vector3(4, 4, 0);
        AllCameraVisionPositions = new List<Vector3>();
        AllWallPositions = new List<Vector3>();
        AllGuardPositions = new List<Vector4>();
        AllCreditPositions = new List<Vector3>();
        AllDoorPositions = new List<Vector3>();
        AllButtonPositions = new List<Vector3>();
        Awake();
    }


    /// <summary>
    /// On first access this constructs the object, which also runs Awake. Later calls return the
    /// same object.
    /// </summary>
    public static GameValues Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameValues();
            }
            return instance;
        }
    }

    /// <summary>
    /// The board is always square, so one size sets both axes.
    /// </summary>
    public void SetMaxValues(int size)
    {
        maxX = size;
        maxY = size;
    }

    /// <summary>
    /// Must run before the saved values are used. It reads keys named after fields, and arrays add
    /// their index to the key.
    /// </summary>
    public void LoadValues()
    {
        // GetInt returns 0 for a missing key, so on a fresh install credits and score start at 0.
        currentCredits = PlayerPrefs.GetInt("currentCredits");
        allTimeScore = PlayerPrefs.GetInt("allTimeScore");
        for (int i = 0; i < levelCompleted.Length; i++)
        {
            // Keys run from "levelCompleted0" to "levelCompleted49".
            string key = "levelCompleted" + i;
            levelCompleted[i] = PlayerPrefs.GetInt(key);
        }
        for (int i = 0; i < levelAverageMoves.Length; i++)
        {
            string key = "levelAverageMoves" + i;
            // A missing key leaves the built-in value in place, so saved data can override single
            // entries.
            if (PlayerPrefs.HasKey(key))
            {
                levelAverageMoves[i] = PlayerPrefs.GetInt(key);
            }
        }
        for (int i = 0; i < creditsToUnlockContinent.Length; i++)
        {
            string key = "creditsToUnlockContinent" + i;
            if (PlayerPrefs.HasKey(key))
            {
                creditsToUnlockContinent[i] = PlayerPrefs.GetInt(key);
            }
        }
        for (int i = 0; i < levelCreditsReward.Length; i++)
        {
            string key = "levelCreditsReward" + i;
            if (PlayerPrefs.HasKey(key))
            {
                levelCreditsReward[i] = PlayerPrefs.GetInt(key);
            }
        }

        for (int i = 0; i < continentsUnlocked.Length; i++)
        {
            string key = "continentsUnlocked" + i;
            if (PlayerPrefs.HasKey(key))
            {
                continentsUnlocked[i] = PlayerPrefs.GetInt(key);
            }
        }

        if (PlayerPrefs.HasKey("interstitialFrequency"))
        {
            interstitialFrequency = PlayerPrefs.GetInt("interstitialFrequency");
        }
        if (PlayerPrefs.HasKey("reviveOptionFrequency"))
        {
            reviveOptionFrequency = PlayerPrefs.GetInt("reviveOptionFrequency");
        }
        if (PlayerPrefs.HasKey("PowerUp_Gun"))
        {
            PowerUp_Gun = PlayerPrefs.GetInt("PowerUp_Gun");
        }
        if (PlayerPrefs.HasKey("PowerUp_Invisible"))
        {
            PowerUp_Invisible = PlayerPrefs.GetInt("PowerUp_Invisible");
        }
        // The presence of the key alone turns ads off, whatever its stored value, and nothing here
        // ever sets adsRemoved back to false.
        if (PlayerPrefs.HasKey("adsRemoved"))
        {
            adsRemoved = true;
        }
        if (PlayerPrefs.HasKey("soundOn"))
        {
            // Only a stored 1 means on, and any other number turns sound off.
            if (PlayerPrefs.GetInt("soundOn") == 1)
            {
                soundOn = true;
            }
            else
            {
                soundOn = false;
            }
        }
        else
        {
            // On first run the key is written as 1, and soundOn keeps its default of true.
            PlayerPrefs.SetInt("soundOn", 1);
        }
        if (PlayerPrefs.HasKey("musicOn"))
        {
            if (PlayerPrefs.GetInt("musicOn") == 1)
            {
                musicOn = true;
                Debug.Log("Music is On");
            }
            else
            {
                musicOn = false;
                Debug.Log("Music is Off");
            }
        }
        else
        {
            PlayerPrefs.SetInt("musicOn", 1);
        }

    }

    /// <summary>
    /// The keys LoadValues reads for average moves, unlock costs, rewards, frequencies, ads and
    /// sound are not written here.
    /// </summary>
    public void StoreValues()
    {
        PlayerPrefs.SetInt("currentCredits", currentCredits);
        for (int i = 0; i < levelCompleted.Length; i++)
        {
            string key = "levelCompleted" + i;
            PlayerPrefs.SetInt(key, levelCompleted[i]);
        }
        for (int i = 0; i < continentsUnlocked.Length; i++)
        {
            string key = "continentsUnlocked" + i;
            PlayerPrefs.SetInt(key, continentsUnlocked[i]);
        }
        PlayerPrefs.SetInt("allTimeScore", allTimeScore);
        PlayerPrefs.SetInt("PowerUp_Invisible", PowerUp_Invisible);
        PlayerPrefs.SetInt("PowerUp_Gun", PowerUp_Gun);
    }
}
