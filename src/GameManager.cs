/*
 * Runs one turn-based level scene. Start sets up the level object, the HUD and the tutorial popups
 * from GameValues.Instance.CurrentLevelNum. Each arrow or wait press locks the buttons, tries to
 * move the player through PlayerController, starts staggered camera rotations, flags every guard
 * to move, and schedules ActivateButtons to unlock the controls. Update watches isCaught and
 * isFinish and uses OneTimeFlag to run the capture or finish sequence once. Those sequences use
 * Invoke delays to show the game-over screen, play the safe animation and load the next scene.
 * Static fields such as timeDelay, MiniGameTurn and lastUsedRevive keep their values across scene
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Empties the shared camera-vision and wall position lists in GameValues so this scene starts
	/// with none recorded. Awake runs before any Start in the scene.
	/// </summary>
	void Awake()
	{
		GameValues.Instance.AllCameraVisionPositions.Clear ();
		GameValues.Instance.AllWallPositions.Clear ();
	}

    /// <summary>
    /// Static handle to this scene's instance, assigned in Start. It is null before that.
    /// </summary>
    public static GameManager gm;

	/// <summary>
	/// Start resets this to true and Update sets it false on the first capture. Being static, its
	/// value is still readable after the next scene loads.
	/// </summary>
	public static bool clearedWithoutGettingSpotted = true;

	/// <summary>
	/// Level number at which a revive was last used, read by IsCaughtStuff. As a static int it
	/// starts at 0, not -1, until OnReviveButtonClick sets it.
	/// </summary>
	public static int lastUsedRevive;

    public static int adCount;

    public GameObject alarmPanel;

	public AudioClip doorOpeningSound;

	public AudioClip creditCollectSound;

	public AudioClip alarmSound;

	public AudioClip buttonSound;

	public AudioClip safeOpeningSound;

	public AudioClip tranquilizerSound;

	public GameObject guardTutorial;
	public GameObject safeTutorial;
	public GameObject cameraVisionTutorial;

	/// <summary>
	/// Indices 0 to 11 are used in this class, so the array needs at least 12 entries.
	/// </summary>
	public GameObject[] tutorials;

	public GameObject controls;
	public GameObject BulletPrefab;

	/// <summary>
	/// Set in Start from the object named "finish". On finish its first child is detached and eased
	/// toward newSafePos and finishSafeLargeScale.
	/// </summary>
	GameObject finishSafe;
	GameObject finishSafeChild;
	Vector3 newSafePos;
	Vector3 finishSafeLargeScale;

	public GameObject Player;

	public GameObject GameOverScreen;
	public GameObject GameFinishScreen;

	public bool activateControlButtons = true;

	public Vector2[] WallPositions;
	/// <summary>
	/// When this is true and OneTimeFlag is still set, Update starts the capture sequence.
	/// </summary>
	public bool isCaught;
	public bool isFinish;
	/// <summary>
	/// Lets the capture and finish sequences in Update run only once. Start and OnReviveButtonClick
	/// set it again.
	/// </summary>
	private bool OneTimeFlag = false;

	/// <summary>
	/// Every non-null camera here gets a rotateCamera coroutine each turn, with its start delay
	/// growing by 0.1 s per camera.
	/// </summary>
	public List<CameraVisionController> AllCams;

	public Transform gaurdParent;

	/// <summary>
	/// Indices 0 to 6 are used: the first four get the flashing arrow animation, and 4, 5 and 6 are
	/// singled out by tutorial steps.
	/// </summary>
	public UnityEngine.UI.Button[] buttons;
	public Text Text_Moves, Text_Level, Text_Status;
	public int Moves = 0;
	public bool IamInvisble = false;

	public Sprite[] CharactarsPrites;

	float screenHeight, screenWidth;


	bool movePlayer = false;
	bool fireGun = false;

	bool firstTouch = false;

	/*0: Up
	1: Down
	2: Right
	3: Left*/
	public int PlayerDirection;


	/// <summary>
	/// Start delay for the first camera after a normal step. A gun shot uses 0.5 s instead.
	/// </summary>
	float timeDelayForPlayerToMove = 0.1f;
	/// <summary>
	/// Running delay shared by the turn handlers. Example: a normal step with three cameras starts
	/// them at 0.1, 0.2 and 0.3 s and leaves 0.4, so ActivateButtons runs at 0.45 s.
	/// </summary>
	public static float timeDelay = 0.1f;
	/// <summary>
	/// Indexed directly by CurrentLevelNum, so it needs more entries than the highest level number.
	/// </summary>
	public GameObject[] EasyLevels;

	/// <summary>
	/// Show the power-up counts from GameValues. They are refreshed after each spend and in
	/// StoreInactivateFreePack.
	/// </summary>
	public TMPro.TextMeshProUGUI InvisibleCounter, BulletCounter;

	//store
	public GameObject storeFreePack;
	public GameObject powerupPackMid;
	public GameObject powerupPack;
	public GameObject store;

    /// <summary>
    /// Static and flipped on each win, so finished levels alternate between build scene 3 and build
    /// scene 4.
    /// </summary>
    public static bool MiniGameTurn;

    /// <summary>
    /// Moves value recorded when a tutorial step appears, so a later step can wait a set number of
    /// moves. Zero means no step is waiting.
    /// </summary>
    int tutorialMoves = 0;

    /// <summary>
    /// Main camera's local position, captured once and used as the spot where sounds play.
    /// </summary>
    Vector3 cameraPos;



	/// <summary>
	/// Makes the level 4 and level 16 popups (tutorials 8 and 9) appear only once per scene.
	/// </summary>
	bool tutorialShown = false;


    // Use this for initialization
    void Start ()
	{
		gm = gameObject.GetComponent<GameManager> ();

		clearedWithoutGettingSpotted = true;

		// Level 1 shows the first hint and sets the first four buttons flashing. Levels 3 and 4
		// show their opening hints.
		if (GameValues.Instance.CurrentLevelNum == 1)
		{
			tutorials [0].SetActive (true);

			//flash buttons for first level
			for (int i = 0; i < 4; i++) 
			{
				buttons [i].gameObject.GetComponent<Animator> ().enabled = true;
			}
		} 
		else if (GameValues.Instance.CurrentLevelNum == 3) 
		{
			tutorials [3].SetActive (true);	
		}
		else if(GameValues.Instance.CurrentLevelNum == 4)
		{
			tutorials [6].SetActive (true);
		}

		PlayerDirection = 0;
		Text_Status.text = string.Empty;
		Moves = 0;
		Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();
		Text_Level.text = "Level: " + (GameValues.Instance.CurrentLevelNum).ToString ();
		// Invoke delays run on scaled time, so a time scale left at 0 would stop every scheduled
		// step in this class.
		Time.timeScale = 1f;
		isCaught = false;
		isFinish = false;
		OneTimeFlag = true;
		IamInvisble = false;
		GameOverScreen.SetActive (false);
		GameFinishScreen.SetActive (false);

		EasyLevels [GameValues.Instance.CurrentLevelNum].gameObject.SetActive (true);

		// Found by name, so the scene needs an object named "Player". Otherwise the next line
		// throws.
		Player = GameObject.Find ("Player");

		Player.GetComponentInChildren<SpriteRenderer> ().sprite = CharactarsPrites [1];//Captain

		InvisibleCounter.text = GameValues.Instance.PowerUp_Invisible.ToString ();
		BulletCounter.text = GameValues.Instance.PowerUp_Gun.ToString ();

		finishSafe = GameObject.Find ("finish");
		finishSafeChild = finishSafe.transform.GetChild(0).gameObject;
		newSafePos = finishSafe.transform.position;

		finishSafeLargeScale = new Vector3(1,1,1);

		// Resets the shared last-press timestamp for the new level.
		PlayButtonAnimation.lastPressedTime = Time.time;

		cameraPos = Camera.main.gameObject.transform.localPosition;

		tutorialShown = false;

        // The logged level number is CurrentLevelNum plus one.
        Analytics.CustomEvent("MainGameplay_LevelStart", new Dictionary<string, object>{ {"Level Number: ",GameValues.Instance.CurrentLevelNum + 1} });
    }

	// Update is called once per frame
	void Update () 
	{
		// Capture path: shows the alarm, plays the alarm sound, locks every button and after 3 s
		// hands over to IsCaughtStuff. The buttons stay locked.
		if (isCaught && OneTimeFlag) 
		{
			clearedWithoutGettingSpotted = false;
			alarmPanel.SetActive (true);
			if (GameValues.Instance.soundOn) 
			{
				AudioSource.PlayClipAtPoint (alarmSound, cameraPos);
			}
			OneTimeFlag = false;

			foreach (Button btn in buttons)
			{
				btn.interactable = false;
			}

			Invoke ("IsCaughtStuff", 3f);


		}

		if (isFinish) 
		{
			
			// First finish frame only. It stores the move count, plays the lowered-pitch safe
			// sound, hides the controls and player, and schedules the safe animation at 0.6 s and
			// GameFinishThings at 1.6 s.
			if (OneTimeFlag) 
			{

				OneTimeFlag = false;

				GameValues.gameMoves = Moves;

				// Returns the player to PlayerController's Previousposition before it is hidden.
				Player.transform.position = Player.GetComponent<PlayerController> ().Previousposition;

				if (GameValues.Instance.soundOn) 
				{
					AudioSource safeOpeningSFX = PlayClipAt (safeOpeningSound, cameraPos);
					safeOpeningSFX.pitch = 0.4f;
				}
				controls.SetActive(false);
				Player.SetActive(false);
				// Screen centre converted to world space. z is forced to 0 so the sprite stays on
				// the 2D plane.
				newSafePos = Camera.main.ScreenToWorldPoint (new Vector3(Screen.width / 2 ,Screen.height / 2 ,0));
				newSafePos.z = 0;

				Invoke ("PlaySafeAnimation", 0.6f);

				// Detached so it moves in world space apart from its parent. Sorting order 10
				// draws it above the level.
				finishSafeChild.transform.parent = null;
				finishSafeChild.GetComponent<SpriteRenderer> ().sortingOrder = 10;
                

				Invoke ("GameFinishThings", 1.6f);

				foreach (GameObject go in tutorials) 
				{
					go.SetActive (false);
				}

			}

			// Each frame covers 5% of the remaining distance, so the speed depends on frame rate.
			// After 20 frames about 64% is covered, since 1 − 0.95^20 ≈ 0.64.
			finishSafeChild.transform.position = Vector3.Lerp (finishSafeChild.transform.position, newSafePos, 0.05f);
			finishSafeChild.transform.localScale = Vector3.Lerp (finishSafeChild.transform.localScale, finishSafeLargeScale, 0.05f);

		}

		// Runs every frame while Moves stays at 2 on level 1. At move 3, tutorialChecks hides
		// tutorial 1.
		if (GameValues.Instance.CurrentLevelNum == 1 && Moves == 2) 
		{
			tutorials [0].SetActive (false);
			tutorials [1].SetActive (true);
			cameraVisionTutorial.GetComponent<Animator> ().enabled = true;

			for (int i = 0; i < 4; i++) 
			{
				buttons [i].gameObject.GetComponent<Animator> ().enabled = false;
				buttons [i].image.color = Color.white;
			}
		}
	}

	/// <summary>
	/// Decides between the game-over screen and the loss scene. Example with reviveOptionFrequency
	/// 3 and lastUsedRevive 5: caught on level 7 gives 7−5=2, which fades to "Loose"; caught on
	/// level 8 gives 3, which shows GameOverScreen.
	/// </summary>
	void IsCaughtStuff()
	{
		
		alarmPanel.SetActive (false);
		if (lastUsedRevive == -1 || GameValues.Instance.CurrentLevelNum - lastUsedRevive >= GameValues.Instance.reviveOptionFrequency) 
		{
			GameOverScreen.SetActive (true);
		} 
		else 
		{
            Analytics.CustomEvent("MainGameplay_LevelLose", new Dictionary<string, object> { { "Level Number: ", GameValues.Instance.CurrentLevelNum + 1 } });
            // BeginFade returns how long the fade lasts, and the scene loads only after that.
            float waitTime = GetComponent<Fading>().BeginFade(1);
            Invoke("LoadLooseSceneAfterFading", waitTime);
		}
	}

	void LoadLooseSceneAfterFading()
	{
		SceneManager.LoadScene ("Loose");
	}

	void PlaySafeAnimation()
	{
		finishSafe.GetComponent<FinishPointScript> ().anim ();
	}
		
	/// <summary>
	/// Runs 1.6 s after the finish. It logs the win, unlocks the next level and fades to the scene
	/// picked by MiniGameTurn.
	/// </summary>
	void GameFinishThings()
	{
        Analytics.CustomEvent("MainGameplay_LevelWin", new Dictionary<string, object>{ {"Level Number: ",GameValues.Instance.CurrentLevelNum + 1} });

        // "EasyLevel" defaults to 1. It only goes up when the finished level equals it: finishing
        // level 5 with EasyLevel 5 stores 6, while replaying level 3 leaves it unchanged.
        int easyLevel = PlayerPrefs.GetInt ("EasyLevel", 1);
		//unlock next level
		if (easyLevel == GameValues.Instance.CurrentLevelNum) 
		{
			PlayerPrefs.SetInt ("EasyLevel", easyLevel + 1);
		}

        if (MiniGameTurn)
        {
            MiniGameTurn = false;
            float waitTime = GetComponent<Fading>().BeginFade(1);
            Invoke("LoadNumberSmashAfterFading", waitTime);
        }
        else
        {
            MiniGameTurn = true;
            float waitTime = GetComponent<Fading>().BeginFade(1);
            Invoke("LoadInfiltrateAfterFading", waitTime);
        }
        
	}

    /// <summary>
    /// These loaders run by Invoke after a fade, and the numbers are build indices in the scene
    /// list.
    /// </summary>
    void LoadMenuAfterFading()
    {
        SceneManager.LoadScene(1);
    }

    void LoadLevelAfterFading()
    {
        SceneManager.LoadScene(2);
    }

    void LoadNumberSmashAfterFading()
    {
        SceneManager.LoadScene(3);
    }

    void LoadInfiltrateAfterFading()
    {
        SceneManager.LoadScene(4);
    }

	/// <summary>
	/// Passes a turn without moving. timeDelay starts at 0, so the first camera rotates at once,
	/// and the buttons unlock 0.3 s after the last camera starts.
	/// </summary>
	public void OnWaitButtonClick()
	{
		
		if (GameValues.Instance.soundOn) 
		{
			PlayClipAt (buttonSound, cameraPos);
		}

		PlayButtonAnimation.lastPressedTime = Time.time;

		foreach (Button btn in buttons)
		{
			btn.interactable = false;
		}

		timeDelay = 0f;
		Moves += 1;
		GameValues.gameMoves = Moves;
		Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();

		// Vector3 == in Unity compares with a small tolerance, so this matches when the player
		// already stands on the finish.
		if ( GameValues.Instance.GameFinishPosition == Player.transform.position)
		{
			isFinish = true;
			return;
				}

			foreach (CameraVisionController cam in AllCams)
			{
				if (cam != null)
				{
					StartCoroutine(cam.rotateCamera (timeDelay));
					timeDelay += 0.1f;
					}
			}

			// Sets every entry of the static moveGuard array, which the guards read to take their
			// step.
			for (int i = 0; i < GuardVision.moveGuard.Length; i++) 
			{
				GuardVision.moveGuard [i] = true;
				}
			Invoke("ActivateButtons", timeDelay + 0.3f);

		tutorialChecks ();
	}

	/// <summary>
	/// PlayerDirection is set first so that an armed gun fires upward. With the gun armed, the
	/// short-circuit skips MoveUp and the shot alone uses the turn.
	/// </summary>
	public void OnUpButtonClick()
	{
		if (GameValues.Instance.soundOn) 
		{
			PlayClipAt (buttonSound, cameraPos);
		}

		PlayButtonAnimation.lastPressedTime = Time.time;

		PlayerDirection = 0;

		if (fireGun) 
		{
			fireGunAfterArrow ();

			if (tutorials [11].activeSelf) 
			{
				tutorials [11].SetActive (false);
			}
		}

		foreach (Button btn in buttons)
		{
			btn.interactable = false;
		}

		// The finish check comes before any move. Stepping onto the finish counts the move and
		// sets isFinish, and no ActivateButtons is scheduled because Update takes over.
		if (GameValues.Instance.GameFinishPosition == Player.transform.position + new Vector3 (0, 1, 0)) 
		{
			Moves += 1;
			Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();
			isFinish = true;
			tutorialChecks ();
			return;
		}

		// If MoveUp returns false, no turn passes: cameras and guards stay still, Moves is
		// unchanged and the buttons unlock using the timeDelay left from the last turn.
		if (fireGun || Player.GetComponent<PlayerController> ().MoveUp ()) 
		{
			if (fireGun) 
			{
				// A shot holds the cameras back to 0.5 s instead of the normal step delay.
				timeDelay = 0.5f;
			} 
			else 
			{
				timeDelay = timeDelayForPlayerToMove;
			}

			fireGun = false;

			foreach (CameraVisionController cam in AllCams) {
				if (cam != null) {
					StartCoroutine (cam.rotateCamera (timeDelay));
					timeDelay += 0.1f;
				}
			}

			for (int i = 0; i < GuardVision.moveGuard.Length; i++) {
				GuardVision.moveGuard [i] = true;
			}

			Moves += 1;
			Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();


		}
		Invoke("ActivateButtons", timeDelay + 0.05f);
	}

	/// <summary>
	/// Same flow as OnUpButtonClick with direction 1 and a one-unit step down.
	/// </summary>
	public void OnDownButtonClick()
	{
		if (GameValues.Instance.soundOn) 
		{
			PlayClipAt (buttonSound, cameraPos);
		}

		PlayButtonAnimation.lastPressedTime = Time.time;

		PlayerDirection = 1;

		if (fireGun) 
		{
			fireGunAfterArrow ();

			if (tutorials [11].activeSelf) 
			{
				tutorials [11].SetActive (false);
			}

		}

		foreach (Button btn in buttons)
		{
			btn.interactable = false;
		}

		if (GameValues.Instance.GameFinishPosition == Player.transform.position + new Vector3 (0, -1, 0)) 
		{
			Moves += 1;
			Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();
			isFinish = true;
			tutorialChecks ();
			return;
		}

		if (fireGun || Player.GetComponent<PlayerController> ().MoveDown ()) 
		{
			if (fireGun) 
			{
				timeDelay = 0.5f;
			} 
			else 
			{
				timeDelay = timeDelayForPlayerToMove;
			}
			fireGun = false;

			foreach (CameraVisionController cam in AllCams) {
				if (cam != null) {
					StartCoroutine (cam.rotateCamera (timeDelay));
					timeDelay += 0.1f;
				}
			}

			for (int i = 0; i < GuardVision.moveGuard.Length; i++) {
				GuardVision.moveGuard [i] = true;
			}
			Moves += 1;
			Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();

		}

		Invoke("ActivateButtons", timeDelay + 0.05f);
	}

	/// <summary>
	/// Same flow as OnUpButtonClick with direction 2 and a one-unit step right.
	/// </summary>
	public void OnRightButtonClick()
	{
		if (GameValues.Instance.soundOn) 
		{
			PlayClipAt (buttonSound, cameraPos);
		}

		PlayButtonAnimation.lastPressedTime = Time.time;

		PlayerDirection = 2;

		if (fireGun) 
		{
			fireGunAfterArrow ();

			if (tutorials [11].activeSelf) 
			{
				tutorials [11].SetActive (false);
			}

		}

		foreach (Button btn in buttons)
		{
			btn.interactable = false;
		}

		if (GameValues.Instance.GameFinishPosition == Player.transform.position + new Vector3 (1, 0, 0)) 
		{
			Moves += 1;
			Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();
			isFinish = true;
			return;
		}

		if (fireGun || Player.GetComponent<PlayerController> ().MoveRight ()) 
		{
			movePlayer = false;

			if (fireGun) 
			{
				timeDelay = 0.5f;
			} 
			else 
			{
				timeDelay = timeDelayForPlayerToMove;
			}
			fireGun = false;

			foreach (CameraVisionController cam in AllCams) {
				if (cam != null) {
					StartCoroutine (cam.rotateCamera (timeDelay));
					timeDelay += 0.1f;
				}
			}

			for (int i = 0; i < GuardVision.moveGuard.Length; i++) {
				GuardVision.moveGuard [i] = true;
			}
			Moves += 1;
			Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();

		}

		Invoke("ActivateButtons", timeDelay + 0.05f);
	}

	/// <summary>
	/// Same flow as OnUpButtonClick with direction 3 and a one-unit step left.
	/// </summary>
	public void OnLeftButtonClick()
	{
		if (GameValues.Instance.soundOn) 
		{
			PlayClipAt (buttonSound, cameraPos);
		}

		PlayButtonAnimation.lastPressedTime = Time.time;

		PlayerDirection = 3;

		if (fireGun) 
		{
			fireGunAfterArrow ();

			if (tutorials [11].activeSelf) 
			{
				tutorials [11].SetActive (false);
			}

		}

		foreach (Button btn in buttons)
		{
			btn.interactable = false;
		}


		if (GameValues.Instance.GameFinishPosition == Player.transform.position + new Vector3 (-1, 0, 0)) 
		{
			isFinish = true;
			tutorialChecks ();
			Moves += 1;
			Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();
			return;
		}
	

		if (fireGun || Player.GetComponent<PlayerController> ().MoveLeft ()) 
		{
			if (fireGun) 
			{
				timeDelay = 0.5f;
			} 
			else 
			{
				timeDelay = timeDelayForPlayerToMove;
			}
			fireGun = false;

			foreach (CameraVisionController cam in AllCams) {
				if (cam != null) {
					StartCoroutine (cam.rotateCamera (timeDelay));
					timeDelay += 0.1f;
				}
			}

			for (int i = 0; i < GuardVision.moveGuard.Length; i++) {
				GuardVision.moveGuard [i] = true;
			}
			Moves += 1;
			Text_Moves.text = LocalisationTexts.instance.GetLocalisedText("Moves") + ": " + Moves.ToString ();

		}

		Invoke("ActivateButtons", timeDelay + 0.05f);

	}

    /// <summary>
    /// Invoke can only call a method, so this starts the coroutine that does the waiting.
    /// </summary>
    void ActivateButtons()
    {		
		StartCoroutine (ActivateButtonsAfterSignal ());
    }

	/// <summary>
	/// Waits frame by frame until activateControlButtons is true. It then unlocks every button, or
	/// during tutorial lock-outs only the highlighted one.
	/// </summary>
	IEnumerator ActivateButtonsAfterSignal()
	{

		while (!activateControlButtons) 
		{
			yield return null;
		}

		if (!isCaught && PlayButtonAnimation.animate) 
		{
			foreach (Button btn in buttons) {
				btn.interactable = true;
			}
		} 
		else if (tutorials [7].activeSelf) //tutorial stage => 5
		{
			// Level 4 stage from tutorialChecks: only button 4 is usable.
			buttons [4].GetComponent<Button> ().interactable = true;
		} 
		else if (tutorials [8].activeSelf) //tutorial stage => 5
		{
			// Later level 4 stage: only button 0 is usable.
			buttons [0].GetComponent<Button> ().interactable = true;
		} 
	}

	public void OnMenuButtonClick()
	{
		float waitTime = GetComponent<Fading>().BeginFade(1);
		Invoke("LoadMenuAfterFading", waitTime);
	}

	public void OnRestartButtonClick()
	{
		float waitTime = GetComponent<Fading>().BeginFade(1);
		Invoke("LoadLevelAfterFading", waitTime);
	}

	/// <summary>
	/// Records the level for the frequency check in IsCaughtStuff, shows an ad unless ads are
	/// removed, and resets the player, cameras and guards.
	/// </summary>
	public void OnReviveButtonClick()
	{
		lastUsedRevive = GameValues.Instance.CurrentLevelNum;
        if (!GameValues.Instance.adsRemoved)
        {
            GetComponent<AdsManager>().ShowAd(string.Empty);
        }

		foreach (Button btn in buttons)
		{
			btn.interactable = true;
		}

		isCaught = false;
		isFinish = false;
		OneTimeFlag = true;

		GameOverScreen.SetActive (false);
		GameFinishScreen.SetActive (false);

		// The collider stays off until enablePlayer. Example with two cameras: they revive at 0
		// and 0.2 s, timeDelay ends at 0.6, and enablePlayer runs at 0.7 s.
		Player.GetComponent<BoxCollider2D> ().enabled = false;
		Player.GetComponent<PlayerController> ().RevivePlayer ();
		timeDelay = 0f;

		foreach (CameraVisionController cam in AllCams)
		{
				StartCoroutine (cam.ReviveCamera (timeDelay));
				timeDelay += 0.2f;
		}
		timeDelay += 0.2f;

		for (int i = 0; i < GuardVision.moveGuard.Length; i++) 
		{
			GuardVision.ReviveGuard [i] = true;
		}
		Invoke ("enablePlayer", timeDelay + 0.1f);
	}

	void enablePlayer()
	{
		Player.GetComponent<BoxCollider2D> ().enabled = true;

		foreach (Button btn in buttons)
		{
			btn.interactable = true;
		}
	}

	/// <summary>
	/// With no invisibility charges, the store opens. Otherwise one charge is spent, the counter is
	/// updated, the player is made invisible and the tutorials are advanced.
	/// </summary>
	public void OnHideMeButtonClick()
	{
		if (GameValues.Instance.soundOn) 
		{
			PlayClipAt (buttonSound, cameraPos);
		}

		if (GameValues.Instance.PowerUp_Invisible <= 0) {
			store.SetActive(true);
		} 
		else 
		{
			GameValues.Instance.PowerUp_Invisible -= 1;
			InvisibleCounter.text = GameValues.Instance.PowerUp_Invisible.ToString ();
			Player.GetComponent<PlayerController> ().MakePlayerInvisible ();
			IamInvisble = true;
			tutorialChecks ();
		}
	}

	public void OnGunButtonClick()
	{
		// An already armed gun returns here, so a second press spends nothing.
		if (fireGun) 
		{
			return;
		}

		// The "FirstFire" key is kept in PlayerPrefs, so tutorial 11 appears only on the first
		// shot ever.
		if (!PlayerPrefs.HasKey ("FirstFire")) 
		{
			tutorials [11].SetActive (true);
			PlayerPrefs.SetInt ("FirstFire", 1);
		}

		if (GameValues.Instance.soundOn) 
		{
			PlayClipAt (buttonSound, cameraPos);
		}

		for (int i = 0; i < 4; i++) 
		{
			print ("Enable Animation");
			buttons [i].gameObject.GetComponent<Animator> ().enabled = true;
			// Backdates the shared press time by five seconds while the arrow buttons flash to
			// prompt a direction.
			PlayButtonAnimation.lastPressedTime = Time.time - 5;
		}

		// With no ammo, the store opens with the free pack and full pack panels shown and the mid
		// pack hidden.
		if (GameValues.Instance.PowerUp_Gun <= 0 || fireGun) 
		{
			storeFreePack.SetActive (true);
			powerupPackMid.SetActive(false);
			powerupPack.SetActive(true);	
			store.SetActive(true);
		} 
		else 
		{
			GameValues.Instance.PowerUp_Gun -= 1;
			BulletCounter.text = GameValues.Instance.PowerUp_Gun.ToString ();
			// The shot happens on the next arrow press, through fireGunAfterArrow.
			fireGun = true;

		}
	}

	/// <summary>
	/// Stops the arrow flashing and spawns a bullet half a unit from the player in PlayerDirection.
	/// It pushes the bullet with force 15 along that axis and rotates it to face the way it
	/// travels.
	/// </summary>
	void fireGunAfterArrow()
	{
		if (GameValues.Instance.soundOn) 
		{
			AudioSource tranquilizerSFX = PlayClipAt (tranquilizerSound, cameraPos);
			tranquilizerSFX.pitch = 0.5f;
		}

		for (int i = 0; i < 4; i++) 
		{
			buttons [i].gameObject.GetComponent<Animator> ().enabled = false;
			buttons [i].image.color = Color.white;
		}

		switch (PlayerDirection) 
		{
		case 0:
			GameObject bullet = Instantiate (BulletPrefab, Player.transform.position + new Vector3 (0f, 0.5f, 0), Quaternion.identity);
			bullet.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * 15, ForceMode2D.Force);
			bullet.transform.eulerAngles = new Vector3 (0, 0, 90f);
			break;

		case 1:
			bullet = Instantiate (BulletPrefab, Player.transform.position - new Vector3 (0, 0.5f, 0), Quaternion.identity);
			bullet.GetComponent<Rigidbody2D> ().AddForce (-Vector2.up * 15);
			bullet.transform.eulerAngles = new Vector3 (0, 0, -90f);
			break;

		case 2:
			bullet = Instantiate (BulletPrefab, Player.transform.position + new Vector3 (0.5f, 0, 0), Quaternion.identity);
			bullet.GetComponent<Rigidbody2D> ().AddForce (Vector2.right * 15);
			bullet.transform.eulerAngles = new Vector3 (0, 0, 0f);
			break;

		case 3:
			bullet = Instantiate (BulletPrefab, Player.transform.position - new Vector3 (0.5f, 0, 0), Quaternion.identity);
			bullet.GetComponent<Rigidbody2D> ().AddForce (-Vector2.right * 15);
			bullet.transform.eulerAngles = new Vector3 (0, 0, 180f);
			break;
		}
	}

	/// <summary>
	/// Called after turns and power-up use. On finish it hides every tutorial. Otherwise only
	/// levels 1, 3, 4 and 16 have steps to advance.
	/// </summary>
	public void tutorialChecks()
	{
        if (isFinish)
        {
            print("==============================> Turning off Tutorials");
            foreach (GameObject go in tutorials)
            {
                go.SetActive(false);
            }
            return;
        }

		if (GameValues.Instance.CurrentLevelNum != 1 && GameValues.Instance.CurrentLevelNum != 3 && 
		    GameValues.Instance.CurrentLevelNum != 4 && GameValues.Instance.CurrentLevelNum != 16) 

		{
			return;
		}

		// Level 1, third move: hides the camera hint and turns off its animator, then resets both
		// child sprites to white so they keep no colour from the animation.
		if (GameValues.Instance.CurrentLevelNum == 1 && Moves == 3) 
		{
			tutorials [1].SetActive (false);
			cameraVisionTutorial.GetComponent<Animator> ().enabled = false;
			cameraVisionTutorial.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().color = Color.white;
			cameraVisionTutorial.transform.GetChild (1).gameObject.GetComponent<SpriteRenderer> ().color = Color.white;
		} 
		else if(GameValues.Instance.CurrentLevelNum == 1 && !tutorials[2].activeSelf &&  (Player.transform.position.x == 4 || Player.transform.position.y == 4)) //level 1
		{
			// Shows the safe hint once the player's x or y equals 4. The activeSelf check keeps it
			// from being turned on again.
			tutorials [2].SetActive (true);
			safeTutorial.GetComponent<Animator> ().enabled = true;
		}

		else if (GameValues.Instance.CurrentLevelNum == 1 &&  isFinish) 
		{
			tutorials [2].SetActive (false);
			safeTutorial.GetComponent<Animator> ().enabled = false;
			safeTutorial.GetComponent<SpriteRenderer> ().color = Color.white;
		}
		else if( GameValues.Instance.CurrentLevelNum == 3 && (Player.transform.position.x == 1 && Player.transform.position.y == 4))
		{
			// Level 3 at (1,4): swaps hint 3 for the guard hint and records Moves to count from.
			tutorials [3].SetActive (false);
			tutorials [4].SetActive (true);
			guardTutorial.GetComponent<Animator> ().enabled = true;
			guardTutorial.GetComponent<Animator> ().Play ("SafeAnimation");
			tutorialMoves = Moves;

		} 
		else if ( GameValues.Instance.CurrentLevelNum == 3 &&  tutorialMoves != 0 && Moves >= tutorialMoves + 2) 
		{
			// Two moves after that, shows tutorial 5 and flashes buttons 5 and 6, then clears them
			// 3 s later.
			tutorialMoves = 0;
			tutorials [4].SetActive (false);
			tutorials [5].SetActive (true);
			guardTutorial.GetComponent<Animator> ().enabled = false;
			guardTutorial.GetComponent<SpriteRenderer> ().color = Color.white;

			for (int i = 5; i < 7; i++) 
			{
				buttons [i].gameObject.GetComponent<Animator> ().enabled = true;
			}

			Invoke ("DisableTutorialPowerUpButtons", 3f);
		} 

		else if (GameValues.Instance.CurrentLevelNum == 4) 
		{
			// Level 4: the opening hint disappears on the first turn.
			if (tutorials [6].activeSelf) //tutorial stage => 4
			{
				tutorials [6].SetActive (false);

			} 
		else if (!tutorials [7].activeSelf && Player.transform.position.x == 3 && Player.transform.position.y == 2) 
			{
				// At (3,2), locks every button but 4 and flashes it. Turning animate off makes
				// ActivateButtonsAfterSignal unlock only button 4.
				tutorials [7].SetActive (true);
				tutorialMoves = Moves;
				print ("disabling buttons");
				for (int i = 0; i < 4; i++) 
				{
					buttons [i].GetComponent<Button> ().interactable = false;
				}
				buttons [4].GetComponent<Animator> ().enabled = true;

				for (int i = 5; i < buttons.Length; i++) 
				{
					buttons [i].GetComponent<Button> ().interactable = false;
				}
				PlayButtonAnimation.animate = false;
			} 
			else if (tutorials [7].activeSelf && Player.transform.position.x == 3 && Player.transform.position.y == 2 && Moves >= tutorialMoves + 3) 
			{
				// After three more moves while still at (3,2), the lock ends and normal unlocking
				// resumes.
				tutorialMoves = 0;
				tutorials [7].SetActive (false);
				buttons [4].GetComponent<Animator> ().enabled = false;
				buttons [4].GetComponent<Button> ().image.color = Color.white;
				PlayButtonAnimation.animate = true;
					
			} 

		else if (!tutorialShown && (Player.transform.position.x == 2 && Player.transform.position.y == 3)) 
			{
				// At (2,3), once per scene, only button 0 is left usable until the next check.
				tutorialShown = true;
				tutorials [8].SetActive (true);
				for (int i = 0; i < buttons.Length; i++) 
				{
					buttons [i].GetComponent<Button> ().interactable = false;
				}
				buttons [0].GetComponent<Button> ().interactable = true;
				buttons [0].gameObject.GetComponent<Animator> ().enabled = true;
				PlayButtonAnimation.animate = false;
			} 
			else if (tutorials [8].activeSelf) //tutorial stage => 5
			{
				tutorials [8].SetActive (false);
				buttons [0].GetComponent<Animator> ().enabled = false;
				buttons [0].GetComponent<Button> ().image.color = Color.white;
				PlayButtonAnimation.animate = true;

			} 
		} 

		else if (GameValues.Instance.CurrentLevelNum == 16) 
		{
			// Level 16: at (3,2), only button 6 is usable. Every later check hides hint 9, shows
			// hint 10 and unlocks all buttons.
			if (!tutorialShown && (Player.transform.position.x == 3 && Player.transform.position.y == 2)) 
			{
				tutorialShown = true;
				tutorials [9].SetActive (true);
				for (int i = 0; i < buttons.Length; i++) 
				{
					buttons [i].GetComponent<Button> ().interactable = false;
				}

				buttons [6].GetComponent<Button> ().interactable = true;
				buttons [6].gameObject.GetComponent<Animator> ().enabled = true;
				PlayButtonAnimation.animate = false;
			} 
			else if (tutorialShown) //tutorial stage => 5
			{
				tutorials [9].SetActive (false);
				tutorials [10].SetActive (true);

				PlayButtonAnimation.animate = true;

				for (int i = 0; i < buttons.Length; i++) 
				{
					buttons [i].GetComponent<Button> ().interactable = true;
				}
				buttons [6].GetComponent<Animator> ().enabled = false;
				buttons [6].GetComponent<Button> ().image.color = Color.white;
			} 

		}
	}




	/// <summary>
	/// Invoked 3 s after the level 3 power-up hint. It hides the hint and stops the flashing on
	/// buttons 5 and 6.
	/// </summary>
	void DisableTutorialPowerUpButtons()
	{
		tutorials [5].SetActive (false);
		for (int i = 5; i < 7; i++) 
		{
			buttons [i].gameObject.GetComponent<Animator> ().enabled = false;
			buttons [i].image.color = Color.white;
		}
	}

	// Play a one-shot clip at a point
	public AudioSource PlayClipAt(AudioClip clip, Vector3 pos)
	{
			GameObject tempGO = new GameObject("TempAudio"); // create the temp object
			tempGO.transform.position = pos; // set its position
			// Returning the source lets callers adjust it after it starts, as Update and
			// fireGunAfterArrow do by lowering the pitch.
			AudioSource aSource = tempGO.AddComponent<AudioSource>(); // add an audio source
			aSource.clip = clip; // define the clip
			aSource.Play(); // start the sound
			Destroy(tempGO, 5f); // destroy object after 5 seconds

			return aSource; // return the AudioSource reference

	}



	// --------------- Store

	public void StoreTranq1()
	{
		// Each store button forwards to the matching purchase on the Purchaser singleton.
		Purchaser.instance.BuyPackof10Tranquilizers();
	}
	public void StoreTranq2()
	{
		Purchaser.instance.BuyPackof20Tranquilizers();
	}
	public void StoreTranq3()
	{
		Purchaser.instance.BuyPackof50Tranquilizers();
	}

	public void StoreInvisibility1()
	{
		Purchaser.instance.BuyPackof10Invisibility();
	}
	public void StoreInvisibility2()
	{
		Purchaser.instance.BuyPackof20Invisibility();
	}
	public void StoreInvisibility3()
	{
		Purchaser.instance.BuyPackof50Invisibility();
	}
	public void StoreUltimateHeist()
	{
		Purchaser.instance.BuyUltimateHeistPack();
	}
	public void StoreFreeHeistPack()
	{

		// The static reward flag is set before the ad is shown.
		AdsManager.rewardPowerUps = true;
		print ("***********" + AdsManager.rewardPowerUps);
		AdsManager.instance.ShowAd(string.Empty);
	}
	/// <summary>
	/// Refreshes both counters from GameValues and swaps the pack panels back from the layout
	/// OnGunButtonClick sets.
	/// </summary>
	public void StoreInactivateFreePack()
	{
		InvisibleCounter.text = GameValues.Instance.PowerUp_Invisible.ToString ();
		BulletCounter.text = GameValues.Instance.PowerUp_Gun.ToString ();

		storeFreePack.SetActive(false);
		powerupPackMid.SetActive(true);
		powerupPack.SetActive(false);	
	}
	public void StoreBackButton()
	{
		store.SetActive(false);
	}
}
