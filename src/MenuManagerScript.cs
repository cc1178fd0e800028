/*
 * Runs the main menu scene: it switches between the menu, five continent map pages, the store and
 * the daily-reward panel, and pages across the maps by button or swipe. Start loads GameValues and
 * PlayerPrefs, uses the static one-shot flags to pick the opening panel, and starts a background
 * shuffle that reschedules itself. Update slides the map strip toward targetposition, which the
 * Next/Previous handlers set, and turns horizontal swipes into calls to those same handlers. Level
 * buttons store the difficulty and grid size in GameValues, fade, then load the play scene.
 * Continent unlocking and the daily reward read and write GameValues and PlayerPrefs and save
 * through StoreValues.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using HedgehogTeam.EasyTouch;
using GooglePlayGames;
using UnityEngine.Analytics;

public class MenuManagerScript : MonoBehaviour {

	/// <summary>
	/// These are static, so they survive scene reloads: rewardChecked limits the date check to once
	/// per session and oneTimeSocialLogin does the same for sign-in, while Start clears
	/// gotoLevelSelectScreen and unlockContinent as it consumes them.
	/// </summary>
	public static bool rewardChecked;
	public static bool unlockContinent;
	public static bool oneTimeSocialLogin;
	public static bool gotoLevelSelectScreen;

	/// <summary>
	/// Indexed by continent number; _UnlockContinent calls UnlockMap on the matching entry.
	/// </summary>
	public GameObject[] maps;
	/// <summary>
	/// Confirmation panels, one per continent, shown by _LockedContinentPressed once its checks
	/// pass.
	/// </summary>
	public GameObject[] UnlockContinent;
	public GameObject credits;
	public TextMeshProUGUI creditsText;
	public AudioClip buttonClickSound;
	private float menuSoundVolume = 0.6f;
	public TextMeshProUGUI dailyRewardText;
	public GameObject mainMenuPanel, rewardPanel;
	/// <summary>
	/// Three parallel per-day tile arrays for the plain, today's and collected states; index 0 is
	/// day 1.
	/// </summary>
	public GameObject[] rewardDaysSimple, rewardDaysCurrent, rewardDaysCollected;
	public GameObject rewardImage;
	public GameObject lockingError;
	public GameObject insufficientCredits;
	public string[] easylevellogic;

	/// <summary>
	/// Minimum drag in touch pixels along the main axis, and maximum allowed along the cross axis,
	/// for a swipe to count.
	/// </summary>
	public static float swipeLimit = 60f;

	/// <summary>
	/// Static, so the dates read in the first Start are still used by RewardButtonClicked after
	/// later scene loads; currentDate is taken once per session.
	/// </summary>
	private static DateTime currentDate;
	private static DateTime oldDate;
	/// <summary>
	/// Position in the reward streak, loaded from PlayerPrefs in Start and changed in
	/// RewardButtonClicked; it indexes dailyCreditReward and the tile arrays as daysRewarded - 1.
	/// </summary>
	private int daysRewarded;

	public Sprite[] BgAnimation;
	public Image ImageBG;
	private Vector3 cameraPos;
	public GameObject testcanvas;

	public bool allowSwiping = true;
	/// <summary>
	/// Cooldown in seconds after a swipe page change before another swipe is accepted; touchGap
	/// counts down from it.
	/// </summary>
	private float touchGapDifference = 0.8f;

	private Touch touch;
	private Vector2 swipeStart;
	private Vector2 swipeEnd;
	private Vector2 swipeDirection;
	private float swipeDirectionSqrMagnitude;
	private bool touchDetected;
	private float touchGap;
	public static bool rewardCollected;

	public GameObject Maps, Maps1 ,Menu, Store;
	/// <summary>
	/// Anchored x the map strip slides toward, set to 1080 times currentmap, e.g. page -3 gives
	/// -3240.
	/// </summary>
	public float targetposition;

	/// <summary>
	/// Map page index, kept between 0 and -4 by the Next/Previous handlers; Next moves it down and
	/// Previous moves it up.
	/// </summary>
	public int currentmap;

	public RectTransform[] animationsimages;
	public Sprite[] animationimages;



	public GameObject NextButton, PreviousButton;

	/// <summary>
	/// Seconds between background shuffles: 0.2 on the menu and 0.1 after the maps open.
	/// </summary>
	public float animationspeed;



	private void Awake()
	{
	}

	// Use this for initialization
	void Start () {

		// Load the saved values first, because everything below reads credits, unlock flags or
		// sound settings.
		GameValues.Instance.LoadValues ();

		if (Time.time < 2) {
			GameManager.lastUsedRevive = -1;
		}


		// Runs once per session: reads the last reward date and shows the reward marker if that
		// date is not today.
		if (!rewardChecked) {
			currentDate = System.DateTime.Now.AddDays (0);
			long lastDateBinary;
			try {
				// A missing or unparsable saved value throws, and the catch falls back to 0.
				lastDateBinary = Convert.ToInt64 (PlayerPrefs.GetString ("lastDate"));
			} catch {
				lastDateBinary = 0;
			}

			// Binary 0 decodes to a day in year 1, so on a first run the stored date never matches
			// today.
			oldDate = DateTime.FromBinary (lastDateBinary);

			// The marker shows on any other date than the last reward's.
			if (oldDate.Date != currentDate.Date || lastDateBinary == 0) {
				rewardImage.SetActive (true);
			}

			rewardChecked = true;

		}

		animationspeed=0.2f;



		PlayerPrefs.SetInt ("EasyLevel", 50);

		this.creditsText.text = "CR: "+GameValues.Instance.currentCredits;

		if (!oneTimeSocialLogin) {//login to google play
			PlayGamesPlatform.Activate ();
			Social.localUser.Authenticate ((bool success) => {
				print ("------------------> Social Login: " + success);
			});
			oneTimeSocialLogin = true;
		}

		if (PlayerPrefs.HasKey ("daysRewarded")) {
			daysRewarded = PlayerPrefs.GetInt("daysRewarded");
		} else {

			daysRewarded = 0;
		}



		// Picks the opening panel: level select if requested, the plain menu normally, or the maps
		// scrolled forward after an unlock.
		if (gotoLevelSelectScreen) {
			gotoLevelSelectScreen = false;
			credits.SetActive(true);
			Maps.SetActive(true);
			Menu.SetActive(false);
			Store.SetActive(false);

		} else if (!unlockContinent) {

			currentmap = 0;
				targetposition = 0;
			Maps.SetActive(false);
			Menu.SetActive(true);
			credits.SetActive(false);
			Store.SetActive(false);
			// Page 0 has no earlier page.
			PreviousButton.SetActive (false);

		} else if (unlockContinent) {
			unlockContinent = false;
			Maps.SetActive(true);
			credits.SetActive(true);
			Menu.SetActive(false);
			Store.SetActive(false);
			// One call here plus one for each consecutively unlocked continent from index 1; e.g.
			// flags 1,1,1,0 give this call and two more, ending on page -3.
			OnNextButtonClick();

			for(int i=1;i<GameValues.Instance.continentsUnlocked.Length;i++){
				if(GameValues.Instance.continentsUnlocked[i]==1){
					OnNextButtonClick();
				}else{
					break;
				}

			}
		}


		if (!PlayerPrefs.HasKey ("EasyLevel")) {
			PlayerPrefs.SetInt ("EasyLevel", 1);
		}

		GameValues.Instance.AllCameraVisionPositions.Clear ();
		GameValues.Instance.AllWallPositions.Clear ();


		Invoke ("BGAnimation", animationspeed);


		// Subscribed on every Start and removed in OnDestroy, so a scene load leaves no stale handler.
		HedgehogTeam.EasyTouch.EasyTouch.On_TouchStart += On_TouchStart;



		// Click sounds are played at this position, which is captured only once, here.
		cameraPos = Camera.main.gameObject.transform.position;
	}
		

	/// <summary>
	/// Moves one random background image to a random grid cell and re-invokes itself after
	/// animationspeed seconds. The remainder keeps its sign, so x lands in -896..896 and y in
	/// -1408..1408, both in steps of 128; e.g. Range gives -13, and -13 % 8 = -5, so x = -640.
	/// </summary>
	void BGAnimation(){
		animationsimages [UnityEngine.Random.Range(0,animationsimages.Length)].anchoredPosition = new Vector2 (UnityEngine.Random.Range(-512,512)%8*128 ,UnityEngine.Random.Range(-640,768)%12*128);
		Invoke ("BGAnimation", animationspeed);
	}

	// Update is called once per frame
	void Update () {

		// Escape on the maps returns to the menu and restores the slower shuffle; Escape on the
		// menu quits.
		if (Input.GetKeyUp (KeyCode.Escape) && Maps.activeInHierarchy) {
			credits.SetActive (false);
			Maps.SetActive (false);
			Menu.SetActive (true);
			animationspeed = 0.2f;
		} else if (Input.GetKeyUp (KeyCode.Escape) && Menu.activeSelf) {
			print("Quit");
			Application.Quit ();
		}

		// Each frame the strip covers a Time.deltaTime fraction of the remaining gap, so it slows
		// as it nears the target; swiping is re-enabled once it is within 50 units.
		Maps1.GetComponent<RectTransform> ().anchoredPosition = Vector2.Lerp (Maps1.GetComponent<RectTransform> ().anchoredPosition, new Vector2 (targetposition, 0), Time.deltaTime);
		if (!allowSwiping && Vector2.Distance (Maps1.GetComponent<RectTransform> ().anchoredPosition, new Vector2 (targetposition, 0)) < 50) {
			allowSwiping = true;
		}

		Gesture gesture = EasyTouch.current;
		if (gesture.type == EasyTouch.EvtType.On_TouchStart) {
			Debug.LogError ("hjfhf");
		}
		DetectSwipe ();

		this.creditsText.text = "CR: "+GameValues.Instance.currentCredits;
	}

	void DetectSwipe()
	{
		
		// The cooldown counts down every frame, including while no finger is down.
		touchGap -= Time.deltaTime;

		if (Input.touchCount > 0)
		{
			touch = Input.GetTouch(0);

			// Only the first touch is tracked, and its start point anchors the drag vector.
			if (touch.phase == TouchPhase.Began)
			{
				touch = Input.GetTouch(0);
				swipeStart = touch.position;
				swipeDirection = Vector2.zero;
			}

			if (touch.phase == TouchPhase.Moved)
			{
				swipeDirection = touch.position - swipeStart;
				swipeDirectionSqrMagnitude = swipeDirection.sqrMagnitude;
			}
			// The swipe latch opens again only when the finger lifts, and the drag is cleared with
			// it, so one touch triggers at most one page change.
			if (touchDetected && touch.phase == TouchPhase.Ended)
			{
				touchDetected = false;
				swipeDirection = Vector2.zero;
			}
				
		// A new touch clears the old drag, so it is judged only by its own movement.
		if(swipeDirection.x > swipeLimit && swipeDirection.y > -swipeLimit && swipeDirection.y < swipeLimit)
			{
				// A rightward drag past swipeLimit with little vertical movement, e.g. (150, 20),
				// goes to the previous page; it needs the Previous button shown, swiping allowed
				// and the cooldown spent.
				if (!touchDetected && PreviousButton.activeSelf && allowSwiping && touchGap<=0)
				{
					touchDetected = true;
					OnPreviousButtonClick();
					touchGap = touchGapDifference;
				}
			}
			else if(swipeDirection.x < -swipeLimit && swipeDirection.y > -swipeLimit && swipeDirection.y < swipeLimit)
			{
				// A leftward drag, e.g. (-150, 20), goes to the next page under the same
				// conditions, using the Next button.
				if (!touchDetected && NextButton.activeSelf && allowSwiping && touchGap <= 0)
				{
					touchDetected = true;
					OnNextButtonClick();
					touchGap = touchGapDifference;
				}
			}
			else if(swipeDirection.y < -swipeLimit && swipeDirection.x > -swipeLimit && swipeDirection.x < swipeLimit)
			{
				// Vertical swipes are only logged.
				Debug.Log("Down Swipe");
			}
			else if(swipeDirection.y > swipeLimit && swipeDirection.x > -swipeLimit && swipeDirection.x < swipeLimit)
			{
				Debug.Log("Up Swipe");
			}
		}
	}


	/// <summary>
	/// Moves one page further, stopping at -4; e.g. page -1 becomes -2, which sets targetposition
	/// to -2160. Next is hidden on page -4, and Previous is shown because the page is now below 0.
	/// </summary>
	public void OnNextButtonClick(){
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}
		if(currentmap > -4)
		currentmap--;
		targetposition = 1080 * currentmap;

		if (currentmap == -4) {
			NextButton.SetActive (false);
		} else {
			NextButton.SetActive (true);
		}

		PreviousButton.SetActive (true);

	}

	/// <summary>
	/// Mirror of OnNextButtonClick: moves one page back toward 0, hides Previous on page 0 and
	/// shows Next again.
	/// </summary>
	public void OnPreviousButtonClick(){

		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}
		if(currentmap < 0)
		currentmap++;
		targetposition = 1080 * currentmap;


		if (currentmap == 0) {
			PreviousButton.SetActive (false);
		} else {
			PreviousButton.SetActive (true);
		}

		NextButton.SetActive (true);

	}





	/// <summary>
	/// Starts a fade and, after the time BeginFade returns, opens the maps in
	/// SetMenuInactiveAfterFade.
	/// </summary>
	public void OnPlayButtonClick()
	{

		Analytics.CustomEvent("Menu_PlayGame", new Dictionary<string, object>
			{
				
			});

		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		float fadeTime = GetComponent <Fading>().BeginFade(1);		
		Invoke ("SetMenuInactiveAfterFade", fadeTime);

	}



	/// <summary>
	/// Starts the opposite fade, swaps the menu for the maps and speeds up the background. It then
	/// pages forward through consecutively unlocked continents from the current page; e.g. from
	/// page 0 with flags 1,1,0 it sees index 1 set and moves to -1, then stops at index 2.
	/// </summary>
	public void SetMenuInactiveAfterFade()
	{

		float fadeTime = GetComponent <Fading>().BeginFade(-1);
		Maps.SetActive (true);
		credits.SetActive (true);
		Menu.SetActive (false);

		animationspeed=0.1f;



		for(int i=-currentmap;i<GameValues.Instance.continentsUnlocked.Length-1;i++){
			if(GameValues.Instance.continentsUnlocked[i+1]==1){
				OnNextButtonClick();
			}else{
				break;
			}

		}

	}




	/// <summary>
	/// Stores the level number, a 5x5 grid and the level name in GameValues, then loads after the
	/// fade; Medium and Expert do the same with 6x6 and 8x8 and play no click sound.
	/// </summary>
	public void OnEasyButtonClick(int levelnum)
	{


		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		GameValues.Instance.CurrentLevelNum = levelnum;
		GameValues.Instance.maxX = 5;
		GameValues.Instance.maxY = 5;
		GameValues.Instance.Currentlevel ="EasyLevel";



		float fadeTime = GetComponent <Fading>().BeginFade(1);	
		Invoke ("LoadGamePlayAfterFading", fadeTime);



	}

	/// <summary>
	/// Every difficulty loads this same scene; the chosen difficulty travels in GameValues.
	/// </summary>
	public void LoadGamePlayAfterFading()
	{

		SceneManager.LoadScene ("EasyLevel");
	}


	public void OnMediumButtonClick(int levelnum)
	{

		GameValues.Instance.CurrentLevelNum = levelnum;
		GameValues.Instance.maxX = 6;
		GameValues.Instance.maxY = 6;
		GameValues.Instance.Currentlevel ="MediumLevel";


		float fadeTime = GetComponent <Fading>().BeginFade(1);	
		Invoke ("LoadGamePlayAfterFading", fadeTime);

	}

	public void OnExpertButtonClick(int levelnum)
	{

		GameValues.Instance.CurrentLevelNum = levelnum;
		GameValues.Instance.maxX = 8;
		GameValues.Instance.maxY = 8;
		GameValues.Instance.Currentlevel ="HardLevel";


		float fadeTime = GetComponent <Fading>().BeginFade(1);	
		Invoke ("LoadGamePlayAfterFading", fadeTime);

	}


	/// <summary>
	/// Parses one level from a Resources text file with one level per line: fields are split by
	/// '?', position lists by '.', and coordinates by ','. The fields are, in order, player start,
	/// exit, cameras, walls, credits, doors, buttons and guards. A field holding its placeholder
	/// tag (sp, ep, cp, wp, ctp, dp, bp, gp) is skipped, which leaves the earlier value or an empty
	/// list. The six lists are cleared first.
	/// </summary>
	private void LoadLevelData(string levelFileName,int levelnum,int diff){

		GameValues.Instance.AllCameraVisionPositions.Clear ();
		GameValues.Instance.AllCreditPositions.Clear ();
		GameValues.Instance.AllGuardPositions.Clear ();
		GameValues.Instance.AllWallPositions.Clear ();
		GameValues.Instance.AllButtonPositions.Clear ();
		GameValues.Instance.AllDoorPositions.Clear ();

		TextAsset levelFile = Resources.Load(levelFileName) as TextAsset;
		string[] levelstring = levelFile.text.Split(new char[] {'\n'});

		///if total levels are fewer, drop by one level and check again

		if(levelstring.Length<PlayerPrefs.GetInt (levelFileName, 1)-diff){
			int savedLevel = PlayerPrefs.GetInt (levelFileName, 1);
			savedLevel--;
			if (savedLevel < 0) {
				savedLevel = 0;
			}
			PlayerPrefs.SetInt (levelFileName, savedLevel);
			LoadLevelData (levelFileName, levelnum, diff);
			return;
		}

		print(""+((levelnum-diff)-1));
		// The line index is levelnum - diff - 1, so levelnum = diff + 1 reads the first line.
		string levelstr = levelstring[(levelnum-diff)-1];

		levelstring = levelstr.Split (new char[] { '?' });

		if (!levelstring[0].Contains ("sp")) {

			string[] playerpos = levelstring [0].Split (new char[] { ',' });
			GameValues.Instance.PlayerStartPosition = new Vector3 (int.Parse (playerpos [0]),int.Parse (playerpos [1]),0);
		}

		if (!levelstring[1].Contains ("ep")) {

			string[] levelexit = levelstring [1].Split (new char[] { ',' });
			GameValues.Instance.GameFinishPosition = new Vector3 (int.Parse (levelexit [0]),int.Parse (levelexit [1]),0);
		}
		print ("caming");
		if (!levelstring[2].Contains ("cp")) {

			string[] positions = levelstring [2].Split (new char[] { '.' });
			foreach(string s in positions){
				string[] coordinates = s.Split (new char[] { ',' });
				GameValues.Instance.AllCameraVisionPositions.Add (new Vector3 (int.Parse (coordinates [0]),int.Parse (coordinates [1]),0));
			}

		}
		print ("walling");
		if (!levelstring[3].Contains ("wp")) {
			print (levelstring[3]);
			string[] positions = levelstring [3].Split (new char[] { '.' });
			foreach(string s in positions){
				string[] coordinates = s.Split (new char[] { ',' });

				GameValues.Instance.AllWallPositions.Add (new Vector3 (int.Parse (coordinates [0]),int.Parse (coordinates [1]),0));
			}

		}

		print ("crediting");
		if (!levelstring[4].Contains ("ctp")) {

			string[] positions = levelstring [4].Split (new char[] { '.' });
			foreach(string s in positions){
				string[] coordinates = s.Split (new char[] { ',' });
				// Credits, doors and buttons get z = 1, while cameras and walls get z = 0.
				GameValues.Instance.AllCreditPositions.Add (new Vector3 (int.Parse (coordinates [0]),int.Parse (coordinates [1]),1));
			}

		}
		print("dooring");
		if (!levelstring[5].Contains ("dp")) {

			string[] positions = levelstring [5].Split (new char[] { '.' });
			foreach(string s in positions){
				string[] coordinates = s.Split (new char[] { ',' });
				GameValues.Instance.AllDoorPositions.Add (new Vector3 (int.Parse (coordinates [0]),int.Parse (coordinates [1]),1));
			}

		}
		print("buttoning");
		if (!levelstring[6].Contains ("bp")) {

			string[] positions = levelstring [6].Split (new char[] { '.' });
			foreach(string s in positions){
				string[] coordinates = s.Split (new char[] { ',' });
				GameValues.Instance.AllButtonPositions.Add (new Vector3 (int.Parse (coordinates [0]),int.Parse (coordinates [1]),1));
			}

		}

		print("gaurding");
		print (levelstring [7]);
		if (!levelstring[7].Contains ("gp")) {
			print (levelstring [7]);
			string[] positions = levelstring [7].Split (new char[] { '.' });
			foreach(string s in positions){
				string[] coordinates = s.Split (new char[] { ',' });
				print (coordinates);
				// Each guard entry needs four comma-separated integers, stored as a Vector4.
				GameValues.Instance.AllGuardPositions.Add (new Vector4 (int.Parse (coordinates [0]),int.Parse (coordinates [1]),int.Parse (coordinates [2]),int.Parse (coordinates [3])));
			}

		}
		print ("endgaurding");
	}

	public void On_TouchStart(Gesture gesture)
	{
	}

	void OnDestroy()
	{
		HedgehogTeam.EasyTouch.EasyTouch.On_TouchStart -= On_TouchStart;
	}




	/// <summary>
	/// Opens the reward panel and advances the streak against the stored date. The day after that
	/// date moves to the next streak day, and any other different day restarts at 1; in both cases
	/// today becomes the stored date. The same day is treated as already collected.
	/// </summary>
	public void RewardButtonClicked(){

		Analytics.CustomEvent("Menu_DailyBonus", new Dictionary<string, object>
			{
				
			});

		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}
		print ("Current day " + currentDate.Day + " Old Day " + (oldDate.Day + 1) + " daysRewarded " + daysRewarded);
		if (currentDate.Date == oldDate.Date.AddDays (1)) {
			daysRewarded++;
			// A streak that would reach 6 restarts, so it cycles from 1 to 5; e.g. day 5 yesterday
			// becomes 1 today.
			if (daysRewarded >= 6) {
				daysRewarded = 1;
			}
			PlayerPrefs.SetInt ("daysRewarded", daysRewarded);
			// The date is saved when the panel opens, before anything is collected.
			PlayerPrefs.SetString ("lastDate", currentDate.ToBinary ().ToString ());
			oldDate = currentDate;
		} else if (currentDate.Date != oldDate.Date) {
			daysRewarded = 1;
			PlayerPrefs.SetInt ("daysRewarded", daysRewarded);
			PlayerPrefs.SetString ("lastDate", currentDate.ToBinary ().ToString ());
			oldDate = currentDate;
		} else if (currentDate.Date == oldDate.Date) {
			rewardCollected = true;
			daysRewarded = 1;
		} 

		print ("Days Rewarded: "+daysRewarded +"  " + PlayerPrefs.GetInt ("daysRewarded"));


		// The text shows the current day's credits; e.g. day 3 uses dailyCreditReward[2].
		if (daysRewarded > 0) {
			dailyRewardText.text = GameValues.Instance.dailyCreditReward [daysRewarded - 1] + " " + LocalisationTexts.instance.GetLocalisedText ("Credits");
		} else {
			dailyRewardText.text = GameValues.Instance.dailyCreditReward [daysRewarded] + " " + LocalisationTexts.instance.GetLocalisedText ("Credits");
		}

		// Tiles before today show as collected, today shows as current or collected, and later
		// tiles show plain; e.g. day 3 of 5 gives tiles 0-1 collected, 2 current and 3-4 plain.
		for(int i = 0; i < daysRewarded - 1; i++) {
			rewardDaysCollected [i].SetActive (true);
		}

		if (!rewardCollected) {
			rewardDaysCurrent [daysRewarded - 1].SetActive (true);
		} else {
			rewardDaysCollected [daysRewarded - 1].SetActive (true);
		}

		for (int i = daysRewarded; i < rewardDaysSimple.Length; i++) {
			rewardDaysSimple [i].SetActive (true);
		}


		mainMenuPanel.SetActive (false);
		rewardPanel.SetActive (true);

	}

	/// <summary>
	/// Adds today's credits, saves them through StoreValues and flags the collect animation.
	/// </summary>
	public void _CollectTodaysReward(){
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}
		// Today's Current tile is the button that calls this; hiding it stops a second collect.
		GameValues.Instance.currentCredits+=GameValues.Instance.dailyCreditReward[daysRewarded-1];
		GameValues.Instance.StoreValues ();
		SetCredits.playCollectRewardAnimation = true;
		rewardDaysCollected [daysRewarded - 1].SetActive (true);
		rewardDaysCurrent [daysRewarded - 1].SetActive (false);
		rewardCollected = true;
	}

	/// <summary>
	/// Returns to the main menu and hides the reward marker.
	/// </summary>
	public void RewardMenuCloseButton(){
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}
		mainMenuPanel.SetActive (true);
		rewardPanel.SetActive (false);
		rewardImage.SetActive (false);
	}

	/// <summary>
	/// Logs an analytics event, plays the click and opens the social page in a browser; the Twitter
	/// button works the same way.
	/// </summary>
	public void FBShareButton()
	{

		Analytics.CustomEvent("Menu_Tap_Facebook", new Dictionary<string, object>
			{
				
			});


		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		Application.OpenURL ("http://social.example/game_facebook");
	}

	public void TwitterShareButton()
	{

		Analytics.CustomEvent("Menu_Tap_Twitter", new Dictionary<string, object>
			{
				
			});	

		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		Application.OpenURL ("http://social.example/game_twitter");
	}

	/// <summary>
	/// Shows only the store and hides the menu, maps and credits panel.
	/// </summary>
	public void ShopButton(){

		Analytics.CustomEvent("Menu_Tap_General_Store", new Dictionary<string, object>
			{
				
			});
	
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		Menu.SetActive(false);
		Store.SetActive(true);
		Maps.SetActive(false);
		credits.SetActive(false);
	}
	public void OptionsButton(){

		Analytics.CustomEvent("Menu_Tap_Options", new Dictionary<string, object>
			{
				
			});

		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}
	}


	public void CreditButton(){
	

		_TakeToStoreButton ();
	}


	/// <summary>
	/// Each credit button plays the click and hands the purchase to Purchaser; credits are not
	/// changed here.
	/// </summary>
	public void SmallCreditButton()
	{
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		Purchaser.instance.BuySatchelof500Credits ();
	}

	public void MediumCreditButton()
	{
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		Purchaser.instance.BuyBagof1000Credits ();

	}

	public void BigCreditButton()
	{
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		Purchaser.instance.BuyHugeBagof2000Credits ();

	}

	public void HugeCreditButton()
	{
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		Purchaser.instance.BuyGiaganticBagof5000Credits ();

	}

	/// <summary>
	/// Closes the store to the main menu and refreshes the credit text at once.
	/// </summary>
	public void StoreCloseButton()
	{
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		Store.SetActive(false);
		Menu.SetActive(true);
		credits.SetActive(false);
		this.creditsText.text = "CR: "+GameValues.Instance.currentCredits;
	}

	/// <summary>
	/// Checks whether a continent may be offered. unlocked is the highest index flagged 1, the
	/// target may be at most one past it, and the level at checkpoints[unlocked] must be completed;
	/// e.g. unlocked 1 needs levelCompleted[19]. On success it only shows that continent's
	/// confirmation panel.
	/// </summary>
	public void _LockedContinentPressed(int continentNumber){
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}

		int unlocked=0;
		int[] checkpoints = new int[]{ 9, 19, 29, 39 };
		for (int j = 0; j < GameValues.Instance.continentsUnlocked.Length; j++) {
			if (GameValues.Instance.continentsUnlocked[j] == 1) {
				unlocked = j;
			} 
		}
		// E.g. with continents 0 and 1 unlocked, pressing 3 fails here because 3 > 2.
		if (continentNumber > unlocked+1) {
			lockingError.transform.GetChild (0).gameObject.GetComponent<TextMeshProUGUI> ().text = "Unlock Previous Continent";
			lockingError.SetActive (true);
			return;
		} else {
			if (GameValues.Instance.levelCompleted [checkpoints [unlocked]] == 0) {
				lockingError.transform.GetChild (0).gameObject.GetComponent<TextMeshProUGUI> ().text = "Complete all the previous levels";
				lockingError.SetActive (true);
				return;
			}
		}

		//checks for condition, if not matched display panel of not matched,else display proper panel 

		UnlockContinent[continentNumber].SetActive (true);
	}

	/// <summary>
	/// Repeats the checks of _LockedContinentPressed. If the credits cover
	/// creditsToUnlockContinent, it deducts them, sets the flag, saves through StoreValues and
	/// unlocks the map.
	/// </summary>
	public void _UnlockContinent(int continentNumber){
		int unlocked=0;
		int[] checkpoints = new int[]{ 9, 19, 29, 39 };
		for (int j = 0; j < GameValues.Instance.continentsUnlocked.Length; j++) {
			if (GameValues.Instance.continentsUnlocked[j] == 1) {
				unlocked = j;
			} 
		}
		if (continentNumber > unlocked+1) {
			lockingError.transform.GetChild (0).gameObject.GetComponent<TextMeshProUGUI> ().text = "Unlock Previous Continent";
			lockingError.SetActive (true);
			return;
		} else {
			if (GameValues.Instance.levelCompleted [checkpoints [unlocked]] == 0) {
				lockingError.transform.GetChild (0).gameObject.GetComponent<TextMeshProUGUI> ().text = "Complete all the previous levels";
				lockingError.SetActive (true);
				return;
			}
		}
		if (GameValues.Instance.currentCredits < GameValues.Instance.creditsToUnlockContinent[continentNumber]) {
			insufficientCredits.SetActive (true);
			return;
		}

		GameValues.Instance.currentCredits -= GameValues.Instance.creditsToUnlockContinent[continentNumber];
		GameValues.Instance.continentsUnlocked [continentNumber] = 1;
		GameValues.Instance.StoreValues ();
		maps[continentNumber].GetComponent<MapBehavior>().UnlockMap();



	}
	/// <summary>
	/// Opens the store from the maps or the menu and leaves the credits panel as it was.
	/// </summary>
	public void _TakeToStoreButton(){
		if (GameValues.Instance.soundOn) {
			AudioSource.PlayClipAtPoint (buttonClickSound, cameraPos, menuSoundVolume);
		}
		Maps.SetActive (false);
		Menu.SetActive (false);
		Store.SetActive (true);
	}



}
