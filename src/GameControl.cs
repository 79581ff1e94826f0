/*
 * Acts as the game-wide controller that survives scene loads. It holds edition flags, the shared
 * menu and play state, mission progress, unlock arrays, and store and sign-in state. Awake applies
 * platform settings and saved options. Start trims or unlocks content by edition, plays the splash
 * and fades to the title, and startMission resets per-scene references and counters after each
 * load. Update moves between menu and play mode through the shared status and menu fields and runs
 * the clock. When a timed run ends on the ground, it scores the run, sets medals, unlocks the next
 * mission and calls SaveScore. Purchases, ads, rewarded video and achievement callbacks write back
 * into the same fields, and progress is saved through PlayerPrefs directly or through a GamePrefs
 * object found in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GameControl : MonoBehaviour {

	public string version = "290";
	public string platform = "ios";

	public bool device2 = false; //show head tracking option
	public string adNetwork = "AdMob";

	public bool chartboost = true;
	public bool vungle = true;
	
	//toggles for the code
	public bool demo = false;
	public bool pro = true;
	public bool free = true;
	public bool lite = false;

	public int expack1 = 0;
	
	//current status
	public int status = 0; //0 for menus, 1 for game play, 2 for game end
	public string menu = "splash"; //name of current menu
	
	public bool showFPS = true; //to display or not to display the frame per second in game
	
	public AudioClip soundBonus;
	
	//status for current mission
	public int activeMission = 0; //current mission index
	public string missionBrief = "Mission 1"; //mission name
	public int missionScore = 0; //current mission score	
	public int missionPickups = 0; //number of pickups
	public int targetScore = 0; //number of points needed to pass the mission
	public int targetPickups = 0; //number of pickups needed to pass the mission
	
	//status variables for the finish screens
	public float endCounter = 0;
	public string endMessage = "";
	public bool endUnlocked = false;
	/// <summary>
	/// Medal earned by this run only: 1 is gold, 2 silver, 3 bronze and 0 none. It drives the
	/// winMedal step in NextWinMenu.
	/// </summary>
	public int endMedal = 0;
	public string endMedalTip = "";
	public bool endHighest = false;
	
	/// <summary>
	/// Spendable currency. Run scores, daily rewards, purchases and promos add to it, and buyBoard,
	/// buyOutfit and buyGrab subtract item prices from it.
	/// </summary>
	public int tokens = 0;
	
	/// <summary>
	/// One entry per mission. An entry of 0 means locked, and a winning run sets the next mission's
	/// 0 entry to 1.
	/// </summary>
	public int[] missions;
	
	/// <summary>
	/// Board unlock state by board index. Here 1 means owned and 10 marks the single board in use,
	/// and any value above 0 counts as unlocked in AddAchievements.
	/// </summary>
	public int[] boards;
	/// <summary>
	/// Outfit unlock state using the same codes as boards. Start, UnlockPurchase and
	/// UnlockBonusExPack index it in step with boards from index 13 upward.
	/// </summary>
	public int[] outfits;
	/// <summary>
	/// Grab state by grab index. Here 1 means owned, and 10, 20, 30 or 40 mean the grab is equipped
	/// in slot 0, 1, 2 or 3 (see updateGrab and initGrabs).
	/// </summary>
	public int[] grabs;
	
	/// <summary>
	/// Best score per mission, indexed by activeMission. The sum of all entries is totalScore.
	/// </summary>
	public int[] scores;
	/// <summary>
	/// Best medal per mission, from the stored best score: 1 gold, 2 silver, 3 bronze, 0 none. Each
	/// nonzero entry is worth 4 minus its value in stars.
	/// </summary>
	public int[] medals;
	
	public string backMenu = "title"; //menu to return to when a mission starts on the title screen
	
	//currently selected graphic outfit, board, and intro animation
	public int activeOutfit = 0;
	public int activeBoard = 0;
	public int activeIntro = 0;
	/// <summary>
	/// Names of the grabs in the four equip slots. initGrabs rebuilds it from the codes in grabs,
	/// so it needs at least four entries.
	/// </summary>
	public string[] activeGrabs;
	
	public int gameSlot = 0;	
	
	public bool jumpCamOff = true;
	
	public string[] outfitNames;
	public string[] grabNames;
	public string[] missionNames;
	public string[] bonusType;
	public int[] bonusID;
	public string[] introNames;
	public int[] boardPrices;
	public int[] outfitPrices;
	public int[] grabPrices;
	
	public string hintMessage = "";
	/// <summary>
	/// Decremented once per frame in Update. showHint sets it to 60, which gives about one second
	/// at the 60 fps target set in Awake.
	/// </summary>
	public int hintCounter = 0;
	public int bonusStartMultiplier = 1;
	public string bonusGrab = "";
	public string missionWord = "CRAZY";
	public bool showLetters = false;
	public bool allGold = false;
	
	public bool soundfxOff = false;
	public bool musicOff = false;
	public bool accelOff = true;
	
	/// <summary>
	/// Seconds left when clock is true, counting down and held at 0. Otherwise it counts elapsed
	/// seconds upward.
	/// </summary>
	public float gameClock;
	/// <summary>
	/// Selects timed mode. In timed mode, updateScore adds to missionScore and a run ends when
	/// gameClock reaches 0. Otherwise updateScore keeps the highest value reported.
	/// </summary>
	public bool clock;
	
	public bool onlineScoresOn;
	public int totalScore = 0;
	public int totalStars = 0;
	public string rank = "(OFFLINE)";
	public bool noscores = true;
	
	public Texture2D[] bonusTextures;
	
	//iOS specifics
	public bool iPhoneOS3 = true;
	public int iPhoneOS = 2;
	
	//tracking if ads are on or off and player preferences
	private float infoTimer;
	private MenuControl menuControl;
	private Boarder boarder;
	
	public bool adShowing = false;
	public bool adWanted = false;
	
	private bool hideRating = false;
	
	public bool showHintThisSession = true;

	//current setup
	public bool retinaDisplay = false;
	public int bestScore = 0;

	//offline counter
	private int elapsedtime;
	/// <summary>
	/// Realtime stamp from which play time is counted toward elapsedtime. OnApplicationPause shifts
	/// it so that time spent paused is not counted.
	/// </summary>
	private float lastsavetime = 0;
	private float pauseElapsedTime = 0;

	private string appID = "Snowboard";
	private string gamecenterID = "grp.cs_";
	public bool inverted = false;
	private string lastLeaderboard = "1";
	
	//holds current size of game viewport... user can shrink window if desired
	public int myWidth = 480;
	public int myHeight = 320;

	//state timer for mac version
	public RemoteControl remoteControl;
	public bool remoteButtonPressed = false;
	public string returnMenu = "title";
	private float quitTimer;
	private bool unityPaused = false;

	public bool mac = false;
	public bool android = false;
	public bool iAds = false;
	public bool inappPurchase = false;

	//first time loaded flag
	private bool firstTime = true;

	//browser, appleTv, or android TV version
	public bool tvOut;
	public string uisuffix = "";
	
	//timer for chartboost
	private float chartboostTimer;
	
	//graphics setup
	public int graphics = 2;
	
	//show an ad once the next level has loaded
	private bool showWhenLoaded = false;
	
	//showing leaderboards or achievements
	private bool showLeaders = true;
	/// <summary>
	/// 1 hides banners and skips interstitials. The value is saved under the adsRemoved key, and
	/// Start defaults it to 0 for the free edition before reading the saved value.
	/// </summary>
	public int adsRemoved = 0;
	
	//hints
	private string[] hints;
		
	public string controls = "tilt"; //tilt or head tracking
	public float headTrackMultiplier = 7f;

	//store status
	public string[] elvoniaValidProducts;
	public string[] elvoniaPrice;
	/// <summary>
	/// Store state machine: none, contacting, ready or error, with buying while a purchase is
	/// pending. purchaseFailed and purchaseCancelled return buying to ready.
	/// </summary>
	public string storeStatus = "none";

	//social login status
	public string loginState = "none";

	/// <summary>
	/// Runs before Start and applies the platform settings and saved options. It ends by applying
	/// the saved graphics level and control scheme.
	/// </summary>
	public virtual void Awake() {
		Application.targetFrameRate = 60;
		uisuffix = "";
		
		//hide based on platform
		if (lite == true) {
			//show if iAds are available
			iAds = true;
			inappPurchase = false;
		}
		else {
			iAds = false;
		}		
		
		mac = false;
		// These assignments run after the lite check above, so they set the final iAds,
		// inappPurchase and platform flags whatever lite was.
		android = true;
		lite = false;
		iAds = false;
		inappPurchase = false;
		
		print("DEVICE: " + SystemInfo.deviceModel.ToLower());
			
		//set ads
		if (platform == "amazon") {
			chartboost = true;
			inappPurchase = true;
			adNetwork = "Amazon";
		}
		else {
			// Any non-empty network name is replaced by AdMob, while an empty name stays empty.
			if (adNetwork != "") {
				adNetwork = "AdMob";
			}
		}
		
		//resolution
		if (mac && !Application.isEditor) {
			//mac uses different resolutions
			var preferred = false;
			// Of the listed 1024-wide modes, an exact 1024x640 wins. Otherwise the last one with
			// an aspect of at least 1.6 is kept. For example, 1024x768 has an aspect of 1.33 and
			// is skipped.
			var resolutions = Screen.resolutions;
			foreach (var resolution in resolutions) {
				if (resolution.width == 1024) {
					if (resolution.width == 1024 && resolution.height == 640) {
						preferred = true;
					}
					else if (resolution.width * 1f / resolution.height >= 1.6f) {
						myWidth = resolution.width;
						myHeight = resolution.height;
					}
				}
			}
			if (preferred) {
				//16:10 aspect ratio
				myWidth = 1024;
				myHeight = 640;
			}
			else if (myWidth == 480) {
				//default to last resolution on list if the window size was not preset
				var lastResolution = resolutions.Length - 1;
				// Falls back to the final entry of Screen.resolutions when no suitable 1024-wide
				// mode replaced the 480 default.
				myWidth = resolutions[lastResolution].width;
				myHeight = resolutions[lastResolution].height;
			}
			Screen.SetResolution(myWidth, myHeight, true);
		}
		else {
			//set default resolution
			myWidth = Screen.width;
			myHeight = Screen.height;		
		}
		
		iPhoneOS3 = true; 
		iPhoneOS = 4;
		
		// The free check runs second, so it wins when both flags are set. With the defaults
		// pro=true and free=true, appID ends as SnowLite.
		if (pro) {
			appID = "SnowPro";
		}
		if (free) {
			appID = "SnowLite";
		}
		// Screens at least 640 pixels tall are treated as high resolution.
		if (Screen.height >= 640) {
			retinaDisplay = true;
		}
		else {
			retinaDisplay = false;
		}

		loginState = "none";

		InitSocial ();

		//Hidden Options
		soundfxOff = PlayerPrefs.GetString("soundfxOff", "0") != "0";
		// These options are stored as the strings "0" and "1", so anything other than "0" reads as
		// on. ToggleMusic and ToggleSound write them the same way.
		musicOff = PlayerPrefs.GetString("musicOff", "0") != "0";
		accelOff = PlayerPrefs.GetString("accelOff", "0") != "0";

		//Graphics Options
		var defaultGraphics = 2;
		// On the amazon platform, a device model containing any of the listed substrings starts at
		// the lowest graphics level, 0, unless a saved level exists.
		if (platform == "amazon") {
			//looking for a kindle fire
			var deviceName = SystemInfo.deviceModel.ToLower();
			if ((deviceName.IndexOf("kfsowi") != -1) || (deviceName.IndexOf("kfjwa") != -1) || (deviceName.IndexOf("kfjwi") != -1) || (deviceName.IndexOf("kftt") != -1) || (deviceName.IndexOf("kfot") != -1) || (deviceName.IndexOf("kindle fire") != -1)) {
				defaultGraphics = 0;
			}
		}
		graphics = PlayerPrefs.GetInt("graphics", defaultGraphics);
		// A change of 0 writes no new level. It applies the saved level to the engine and wraps it
		// to 0 if it is above what this device supports.
		UpdateGraphics (0);
		
		//Control type
		if (device2) {
			// The saved control choice is used only when the head-tracking option is offered.
			// Otherwise controls are always tilt.
			controls = PlayerPrefs.GetString("controls", "head");
		}
		else {
			controls = "tilt";
		}

	}

	/// <summary>
	/// Stores the scheme immediately, so Awake reads it back on the next launch when device2 is
	/// set.
	/// </summary>
	public virtual void UpdateControls(string newControls) {
		controls = newControls;
		PlayerPrefs.SetString("controls", controls);
	}

	public virtual void ToggleControls() {
		if (controls == "tilt") {
			UpdateControls("head");
		}
		else {
			UpdateControls("tilt");
		}
	}

	/// <summary>
	/// Steps the quality level by howMuch and wraps past the maximum back to 0. The maximum is 2,
	/// or 1 without shadow support. For example, level 2 plus 1 gives 3, which exceeds 2 and
	/// becomes 0. The level is then saved, passed to QualitySettings and mapped to the main
	/// camera's rendering path.
	/// </summary>
	public virtual void UpdateGraphics(int howMuch) {

		graphics += howMuch;
		
		var maxLevel = 2;
		if (!SystemInfo.supportsShadows) {
			maxLevel = 1;
		}
		
		//step though the graphic levels
		if (graphics > maxLevel) {
			graphics = 0;
		}
		PlayerPrefs.SetInt("graphics", graphics);
		
		//set graphics in the engine
		QualitySettings.SetQualityLevel(graphics);
		if (graphics == 0) {
			Camera.main.renderingPath = RenderingPath.VertexLit;
		}
		else if (graphics == 1) {
			Camera.main.renderingPath = RenderingPath.Forward;
		}
		else if (graphics == 2) {
			Camera.main.renderingPath = RenderingPath.Forward;
		}
	}
	
	public virtual void SendEmail() {

	}

	/// <summary>
	/// Runs as a coroutine. It loads saved progress, reshapes the unlock arrays for the edition,
	/// waits for the splash, computes totals and fades to the title before setting up video-ad
	/// callbacks.
	/// </summary>
	public virtual IEnumerator Start() {
		DontDestroyOnLoad(this);
	
		// Total play seconds saved across sessions, added to in startMission and used for the
		// play-time achievements.
		elapsedtime = PlayerPrefs.GetInt("elapsedtime", 0);
		lastsavetime = Time.realtimeSinceStartup;
		
		this.expack1 = PlayerPrefs.GetInt("expack1", 0);
		//free version shows ads unless they were removed
		if (free) {
			adsRemoved = 0;
		}
		else {
			adsRemoved = 1;
		}
		adsRemoved = PlayerPrefs.GetInt ("adsRemoved", adsRemoved);		

		//mac does not have pro configurations
		if (mac) {
			// Copies the first 13 boards and outfits and drops the rest, so these arrays must hold
			// at least 13 entries here.
			var unlockedBoards = new List<int> ();
			for (var q = 0; q < 13; q++) {
				//all base boards and outfits available
				unlockedBoards.Add (this.boards[q]);
			}
			this.boards = unlockedBoards.ToArray ();
			
			var unlockedOutfits = new List<int> ();
			for (var q = 0; q < 13; q++) {
				//all base boards and outfits available
				unlockedOutfits.Add (this.outfits[q]);
			}
			this.outfits = unlockedOutfits.ToArray ();
		}
		else if (lite) {
			// The lite edition keeps only the first 5 missions, 4 boards, 4 outfits and 8 grabs.
			// Later loops must rely on the shortened lengths.
			var newMissions = new List<int> ();
			for (var q = 0; q < 5; q++) {
				newMissions.Add (missions[q]);
			}
			this.missions = newMissions.ToArray ();
			
			var newBoards = new List<int> ();
			for (var q = 0; q < 4; q++) {
				newBoards.Add (boards[q]);
			}
			this.boards = newBoards.ToArray ();
			
			var newOutfits = new List<int> ();
			for (var q = 0; q < 4; q++) {
				newOutfits.Add (outfits[q]);
			}
			this.outfits = newOutfits.ToArray ();
			
			var newGrabs = new List<int> ();
			for (var q = 0; q < 8; q++) {
				newGrabs.Add (grabs[q]);
			}
			this.grabs = newGrabs.ToArray ();
		}
		else {
			//pro version includes the expansion pack
			if (pro) {
				this.expack1 = 1;
			}
			else {
				// Non-pro editions drop the last board and outfit entry.
				var nonProBoards = new List<int> ();
				for (var i = 0; i < this.boards.Length - 1; i++) {
					nonProBoards.Add (this.boards[i]);
				}
				this.boards = nonProBoards.ToArray ();
				
				var nonProOutfits = new List<int> ();
				for (var i = 0; i < this.outfits.Length - 1; i++) {
					nonProOutfits.Add (this.outfits[i]);
				}
				this.outfits = nonProOutfits.ToArray ();
			}
			// Marks every expansion item from index 13 on as owned, but leaves 10, the item in
			// use, unchanged so the current selection survives. It indexes outfits with the boards
			// range, so outfits must be at least as long as boards.
			if (this.expack1 == 1) {
				//unlock all expansion pack items that are not active
				for (var i = 13; i < this.boards.Length; i++) {
					if (this.boards[i] != 10) {
						this.boards[i] = 1;
					}
					if (this.outfits[i] != 10) {
						this.outfits[i] = 1;
					}
				}
			}
		}	

		this.infoTimer = Time.time;
		// These references are found once here, and most later menu logic assumes menuControl is
		// non-null.
		menuControl = FindObjectOfType(typeof(MenuControl)) as MenuControl;
		remoteControl = FindObjectOfType(typeof(RemoteControl)) as RemoteControl;		
		yield return new WaitForSeconds(0.5f);
		
		//splash
		menu = "splash2";
	
		if (pro) {
			PlaySound(Resources.Load("splash_pro") as AudioClip);
		} else {
			PlaySound(Resources.Load("splash_normal") as AudioClip);
		}
		// Same totals as SaveScore. For example, medals {1,3,0} give (4-1)+(4-3) = 4 stars.
		totalScore = 0;
		for (var i = 0; i < scores.Length; i++) {
			totalScore += scores[i];
		}
		totalStars = 0;
		for (var i = 0; i < medals.Length; i++) {
			if (medals[i] != 0) {
				totalStars += (4 - medals[i]);
			}
		}
		yield return new WaitForSeconds(3);

		var fadeControl = FindObjectOfType(typeof(FadeInOut)) as FadeInOut;
		fadeControl.fadeOut("title");

		// Video callbacks are set up last. onVideoSuccess and onVideoFailed only fire after
		// ExtraTime requests a video.
		eAds.Initialize();
		eAds.onVideoSuccess += this.onVideoSuccess;
		eAds.onVideoFailed += this.onVideoFailed;
	}

	public virtual void ExtraTime() {
		eAds.VideoShow(true);
	}
	
	/// <summary>
	/// Rewarded video completed: grants 30 more seconds and returns to play status. Update will not
	/// end the run again until the clock reaches 0 once more.
	/// </summary>
	public virtual void onVideoSuccess() {
		gameClock = 30;
		status = 1;	
		if (this.menuControl) {
			this.menuControl.StartCountdown();
		}
	}

	/// <summary>
	/// Restores normal time, which Update set to 0 when it offered the extra-time video, and shows
	/// the loss screen.
	/// </summary>
	public virtual void onVideoFailed() {
		Time.timeScale = 1;
		menu = "lose";
	}
	
	public virtual void ShowInterstitial() {
		if (adsRemoved != 0) {
			return;
		}
		eAds.InterShow();
	}
	
	public virtual void MoreApps() {
		eAds.MoreGames();
	}	
	
	/// <summary>
	/// When ads have been removed, any banner request becomes a hide request.
	/// </summary>
	public virtual void ShowBanner(bool adOn) {	
		if (this.adsRemoved == 1) {
			eAds.BannerShow(false);
		}
		else {
			eAds.BannerShow(adOn);
		}
	}
	
	/// <summary>
	/// Called every frame from Update. During play it switches to the pause menu whenever the
	/// WifiRemote menu is open. In menus it shows the remote icon only on title, pause, options and
	/// brief, and disables menuControl while the remote menu is open.
	/// </summary>
	public virtual void WifiRemoteGUI() {
		if (status == 1) {
			if (WifiRemote.menu != "none") {
				menu = "pause";
				status = 0;
			}
			else {
				WifiRemote.ShowIcon(false);
			}
		}
		else {
			if (menu == "title" || menu == "pause" || menu == "options" || menu == "brief") {
				WifiRemote.ShowIcon(true);
			}
			else {
				WifiRemote.ShowIcon(false);
			}
			if (WifiRemote.menu == "none") {
				this.menuControl.enabled = true;
			}else {
				this.menuControl.enabled = false;
			}	
		}
	}
		
	/// <summary>
	/// Per-frame driver. A controller-mode remote stops all further work. Otherwise play status
	/// runs the clock and pause input, and other statuses run store and menu input. A timed run
	/// that has run out is then scored.
	/// </summary>
	public virtual void Update() {
		
		//time
		if (remoteControl) {
			// In controller mode this instance only hides its UI and returns, so the clock, hints
			// and end-of-run checks do not run.
			if (remoteControl.status == "controller") {
				menuControl.enabled = false;
				ShowBanner(false);
				WifiRemote.ShowIcon(false);
				return;
			}
			else if (remoteControl.status == "screen") {
				Screen.sleepTimeout = -1;
			}
		}
		
		
		// The menu is disabled on the first play frame after the countdown, and the screen is kept
		// awake during play.
		if (status == 1) {
			if (menu != "countdown") {
				if (menuControl.enabled) {
					adWanted = false; //reset wanted flag in case ad is currently playing
					menuControl.enabled = false;
					Screen.sleepTimeout = -1;
				}
			}
			if (clock) {
				gameClock -= Time.deltaTime;
				if (gameClock < 0) {
					gameClock = 0;
				}
			}
			else {
				//count up the time
				gameClock += Time.deltaTime;
			}
			
			// Pausing switches to menu status. The pause menu is recorded as returnMenu, and
			// mogaReady is cleared before ResetMenu runs.
			if (Input.GetKeyDown("escape") || Input.GetKeyDown(KeyCode.Pause) || eInput.Start) {
				status = 0;
				menu = "pause";
				returnMenu = menu;
				if (!menuControl.enabled) {				
					menuControl.enabled = true;
				}
				menuControl.mogaReady = false;
				StartCoroutine(menuControl.ResetMenu());
			}
		}
		else {
			if (storeStatus == "none") {
				//store not checked
			}
			else if (storeStatus == "contacting") {
				// The contacting state resolves on the next menu frame: an empty product list
				// becomes error, otherwise ready.
				if (elvoniaValidProducts.Length == 0) {
					storeStatus = "error";
				}
				else {
					storeStatus = "ready";
				}
			}
			if (!menuControl.enabled) {
				//re-activate the menu displayer
				menuControl.enabled = true;
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
		
			// Controller buttons open the quit menu from title or pause and close it back to the
			// recorded menu. mogaReady gates this so that one press is not handled on consecutive
			// frames.
			if (eInput.rightPadRight || eInput.Select || eInput.Start) {
				if (menuControl.mogaReady) {
					if (menu == "title") {
						returnMenu = menu;
						menu = "quit";
						StartCoroutine(menuControl.MogaWait());
					}
					else if (menu == "pause") {
						returnMenu = menu;
						menu = "quit";
						StartCoroutine(menuControl.MogaWait());
					}
					else if (menu == "quit") {
						menu = returnMenu;
						StartCoroutine(menuControl.MogaWait());
					}
				}
			}
		}
		
		WifiRemoteGUI();
		
		hintCounter --;
		if (status == 2) {
			endCounter += Time.deltaTime;
		}
		// A timed run ends only once the boarder is no longer in the air, grabbing or grinding, so
		// a trick in progress finishes before results.
		if (clock && gameClock == 0 && status==1 && boarder.myAction != "inair" && boarder.myAction != "grab" && boarder.myAction != "grind") {
			//time's up! show results
			status = 2;
			endCounter = 0;
			menu = "win";
			endMessage = "";
			StartCoroutine(menuControl.GameEnd ());
			// The run starts as a win, and each unmet target switches it to lose and adds a line
			// to endMessage. For example, a target of 5000 with 4200 scored adds "You need to
			// score: 5000 (you scored 4200)".
			if (targetScore > 0) {
				if (missionScore < targetScore) {
					menu = "lose";
					endMessage += "You need to score: " + targetScore + "\n(you scored " + missionScore + ")\n";
				}
			}
			// The scene's MissionControl supplies the pickup name and the medal thresholds used
			// below.
			var missionControl = FindObjectOfType(typeof(MissionControl)) as MissionControl;
			if (targetPickups > 0) {
				if (missionPickups < targetPickups) {
					menu = "lose";
					endMessage += "You need " + targetPickups + " " + missionControl.pickupName + "\n(you had " + missionPickups + ")\n";
				}
			}
			//offer retry
			if (menu == "lose") {
				// A failed run shows the extra-time offer instead of the loss screen when a video
				// is ready. Time stays frozen until ExtraTime's callbacks resolve it.
				if (eAds.VideoIsReady()) {
					menu = "extratime";
					Time.timeScale = 0;
				}
			}
			
			
			//save the updated score
			if (menu == "win") {
				// Only winning runs add their score to tokens and update records.
				tokens += missionScore;
				endMessage = "";
				endMedalTip = "";
				endMedal = 0;
				// Thresholds are checked from gold down. For example, with gold 5000, silver 3000
				// and bronze 1000, a run of 4000 gets endMedal 2 and the tip "Next Star at 5000".
				if (missionScore >= missionControl.goldScore) {
					endMedal = 1;
				}
				else if (missionScore >= missionControl.silverScore) {
					endMedal = 2;
					endMedalTip = "Next Star at " + missionControl.goldScore;
				}
				else if (missionScore >= missionControl.bronzeScore) {
					endMedal = 3;
					endMedalTip = "Next Star at " + missionControl.silverScore;
				}
				endHighest = false;
				// The stored medal follows the best score, not this run. A weaker run that still
				// wins cannot lower the medal.
				if (scores[activeMission] < missionScore) {
					scores[activeMission] = missionScore;
					endHighest = true;
				}
				if (scores[activeMission] >= missionControl.goldScore) {
					medals[activeMission] = 1;
				}
				else if (scores[activeMission] >= missionControl.silverScore) {
					medals[activeMission] = 2;
				}
				else if (scores[activeMission] >= missionControl.bronzeScore) {
					medals[activeMission] = 3;
				}
				
				endUnlocked = false;
				// Unlocks the next mission only if it was still 0. endUnlocked tells NextWinMenu
				// whether to show the unlock step.
				var nextLevel = activeMission + 1;
				if (nextLevel < missions.Length) {
					if (missions[nextLevel] == 0) {
						endUnlocked = true;
						missions[nextLevel] = 1;
					}
				}
				
				StartCoroutine(SaveScore());
				Time.timeScale = 1;
			}
		}
	}

	/// <summary>
	/// Matches product identifiers by substring. An expansion purchase unlocks every board and
	/// outfit from index 13 upward, equips item 13 and removes ads. A points purchase adds 500000
	/// tokens, saves them and also removes ads.
	/// </summary>
	public virtual void UnlockPurchase(string productIdentifier) {
		
		if (productIdentifier.IndexOf("expack1") != -1) {
			//unlock the game item
			this.expack1 = 1;
			PlayerPrefs.SetInt("expack1", this.expack1);
			// Loops over outfits' length but also writes boards, so boards must be at least as
			// long as outfits.
			for (var q = 13; q < this.outfits.Length; q++) {
				this.outfits[q] = 1;
				this.boards[q] = 1;
			}
			updateOutfit(13);
			updateBoard(13);
			var menuControl = FindObjectOfType(typeof(MenuControl)) as MenuControl;
			if (menuControl) {
				menuControl.outfitID = this.activeOutfit;
			}
			
			//alert user
			this.menu = "outfits";		
			
			//celebrate!
			PlaySound(Resources.Load("FANFLUTE") as AudioClip);
			
			RemoveAllAds();
		}
		if (productIdentifier.IndexOf("points500k") != -1) {
			this.tokens += 500000;
			
			//powerup!
			SavePrefs();
			menu = "bonus";
			
			//celebrate!
			PlaySound(Resources.Load("FANFLUTE") as AudioClip);
			
			RemoveAllAds();			
		}
	}

	public virtual void BuyItem(string itemID) {
		if (this.storeStatus == "ready") {
			this.storeStatus = "buying";
		}
	}
	
	/// <summary>
	/// Returns INSTALLED for an owned expansion and LOADING until the store is ready with prices.
	/// Otherwise it returns the price at the index of the first product identifier containing
	/// itemID.
	/// </summary>
	public virtual string GetPrice(string itemID) {
		if (itemID == "expack1" && this.expack1 != 0) {
			return "INSTALLED";
		}
		if (this.storeStatus == "ready") {
			if (this.elvoniaPrice.Length == 0) {
				return "LOADING";
			}
			for (var q = 0; q < this.elvoniaValidProducts.Length; q++) {
				if (elvoniaValidProducts[q].IndexOf(itemID) != -1) {
					return elvoniaPrice[q];
				}
			}
		}
		return "LOADING";
	}

	/// <summary>
	/// A failure during a purchase returns the store to ready. Any other failure marks it as error,
	/// and the specials menu is shown either way.
	/// </summary>
	public virtual void purchaseFailed(string error) {
		if (this.storeStatus == "buying") {
			this.storeStatus = "ready";
		}
		else {
			this.storeStatus = "error";
		}
		this.menu = "specials";
	}
	
	public virtual void purchaseCancelled(string error) {
		if (this.storeStatus == "buying") {
			this.storeStatus = "ready";
		}
		else {
			this.storeStatus = "error";
		}
		this.menu = "specials";		
	}

	/// <summary>
	/// The key includes the version string, so the rating prompt appears once per version value.
	/// </summary>
	public virtual void ShowRating() {

		//only show once per version
		if (PlayerPrefs.GetInt("review" + this.version, 0) == 0) {
			this.menu = "rating";
			PlayerPrefs.SetInt("review"+this.version, 1);
		}
	}	
	
	public virtual void UnlockAwards(int awardID) {
		// Report Progress to Game Center		
		this.AddAchievements ();		

	}
	
	//GameCenter stuff
	public virtual void InitSocial () {
		this.loginState = "none";
		if (this.platform == "ios") {
			Social.localUser.Authenticate (ProcessAuthentication);
		}
		if (this.platform == "google") {
			Prime31.GPGManager.authenticationSucceededEvent += AuthenticationSucceededEvent;
			Prime31.GPGManager.authenticationFailedEvent += AuthenticationFailedEvent;

			Prime31.PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
			Prime31.PlayGameServices.setToastSettings(Prime31.GPGToastPlacement.Bottom);
			Prime31.PlayGameServices.authenticate();
		}
	}

	public virtual void ProcessAuthentication (bool success) {
		if (success) {
			this.loginState = "in";
		}

	}
	
	public virtual void ProcessScore (bool result) {
		print ("GameCenter result: " + result);
	}	
	
	/// <summary>
	/// When signed out it retries sign-in instead of showing anything. When signed in, each call
	/// alternates between the Play Games leaderboards and achievements screens through showLeaders.
	/// </summary>
	public virtual void ShowScoreboard() {
		if (this.loginState == "none") {
			InitSocial ();
		} else if (this.loginState == "in") {
			if (this.platform == "ios") {
				Social.ShowLeaderboardUI ();
			}
			
			//PLAY GAMES
			if (showLeaders) {
				Prime31.PlayGameServices.showLeaderboards();
			}
			else {
				Prime31.PlayGameServices.showAchievements();
			}
			this.showLeaders = !this.showLeaders;
		}
	}
	
	public virtual void CheckGoogleLogin() {
		if (Prime31.PlayGameServices.isSignedIn()) {
			loginState = "in";
		} else {
			loginState = "none";
		}
	}

	#region play games event handlers	
	
	public virtual void AuthenticationSucceededEvent(string param)
	{
		Debug.Log ("GOOGLE: authenticationSucceededEvent: " + param);
		loginState = "in";
		// Achievement data may not be available right after sign-in, so GetAchievements polls
		// every five seconds, starting after five.
		InvokeRepeating("GetAchievements",5,5); //pull the achievements from Google every five seconds until they arrive

	}
	
	
	public virtual void AuthenticationFailedEvent(string error)
	{
		Debug.Log ("GOOGLE authenticationFailedEvent: " + error);
		loginState = "none";
	}

	#endregion
	
	private List<Prime31.GPGAchievementMetadata> _achievements;
	
	/// <summary>
	/// Stops the repeating poll only after a non-empty list arrives. An empty result keeps polling.
	/// </summary>
	public virtual void GetAchievements() {
		_achievements = Prime31.PlayGameServices.getAllAchievementMetadata();
		if (_achievements.Count == 0) {
			return;
		}
		CancelInvoke("GetAchievements");
	}
	
	/// <summary>
	/// Unlocks the matching cached achievement only when its state is 1 and returns its id. It
	/// returns an empty string when there is no cache, no match or a different state.
	/// </summary>
	public virtual string UnlockAchievementID(string whichName) {
		var achievementFound = "";
		if (_achievements != null) {
			var achievementCount = _achievements.Count;
			if (achievementCount > 0) {
				for (var i = 0; i < achievementCount; i++) {
					var id = _achievements[i].achievementId;
					if (whichName == id) {
						print ("GOOGLE: check " + id + " " + _achievements[i].state);
						if (_achievements[i].state == 1) {
							achievementFound = _achievements[i].achievementId;
							Prime31.PlayGameServices.unlockAchievement(achievementFound, true);
						}
					}
				}
			}
		}
		return achievementFound;
	}
	
	/// <summary>
	/// In timed mode it first waits one second. It then recomputes totals, stores a best score per
	/// free-ride level, and when signed in submits the level's leaderboard score plus tokens and
	/// refreshes achievements.
	/// </summary>
	public virtual IEnumerator SaveScore () {
		if (clock) {
			yield return new WaitForSeconds(1.0f);
		}
		totalScore = 0;
		for (var i = 0; i < scores.Length; i++) {
			totalScore += scores[i];
		}
		totalStars = 0;
		for (var i = 0; i < medals.Length; i++) {
			if (medals[i] != 0) {
				totalStars += (4 - medals[i]);
			}
		}
		var slevel = Application.loadedLevelName;
		// These four levels keep their own best under the level name plus Score, which
		// startMission reads back as bestScore.
		if (slevel == "freeroam" || slevel == "freesanta" || slevel == "graveyard" || slevel == "grind") {
			if (missionScore > PlayerPrefs.GetInt(slevel + "Score", 0)) {
				PlayerPrefs.SetInt(slevel + "Score", missionScore);
			}
		}
		if (loginState == "in") {
			if (slevel == "freeroam") {
				lastLeaderboard = "free_original";
				Prime31.PlayGameServices.submitScore("CgkIiqzI3tocEAIQDA", missionScore, "default");
			}
			else if (slevel == "grind") {
				lastLeaderboard = "free_grind";
				Prime31.PlayGameServices.submitScore("CgkIiqzI3tocEAIQDw", missionScore, "default");
			}
			else if (slevel == "graveyard") {
				lastLeaderboard = "free_graveyard";
				Prime31.PlayGameServices.submitScore("CgkIiqzI3tocEAIQDg", missionScore, "default");
			}
			else if (slevel == "freesanta") {
				lastLeaderboard = "free_holidays";
				Prime31.PlayGameServices.submitScore("CgkIiqzI3tocEAIQDQ", missionScore, "default");
			}
			else {
				lastLeaderboard = "1";
				// Mission levels submit the total across all missions, not the single run score.
				Prime31.PlayGameServices.submitScore("CgkIiqzI3tocEAIQCw", totalScore, "default");
			}
			Prime31.PlayGameServices.submitScore("CgkIiqzI3tocEAIQEA", tokens, "default");
			AddAchievements();
		}

	}
	
	public virtual void UnlockAchievementGoogle (string whichID) {
		UnlockAchievementID(whichID);
	}
	
	/// <summary>
	/// Reports progress toward star, play-time, token and unlock goals. ios and amazon report a 0
	/// to 100 percentage through Social. google only unlocks an achievement once progress reaches
	/// 100.
	/// </summary>
	public virtual void AddAchievements () {
		//Game Center stuff
		if (loginState != "in") {
			return;
		}
		var progress = 0;
		float value = totalStars;

		if (platform == "amazon") {
			// Clearing the prefix makes amazon report bare achievement names.
			gamecenterID = "";
		}
		if (lite) {
			//earn 15 stars
			//Lite only achievements
			progress = (int)Mathf.Clamp(value/15f*100f, 0, 100);
			Social.ReportProgress(gamecenterID+"3star10", progress, ProcessScore);
		}
		else {
			//earn 30 stars
			progress = (int)Mathf.Clamp(value/30f*100f, 0, 100);
			if (platform == "ios" || platform == "amazon") {
				Social.ReportProgress(gamecenterID+"3star10", progress, ProcessScore);
			}
			else if (platform == "google" && progress >= 100) {
				UnlockAchievementGoogle("CgkIiqzI3tocEAIQAQ");
			}
			
			//earn 60 stars
			progress = (int)Mathf.Clamp(value/60f*100f, 0, 100);
			if (platform == "ios" || platform == "amazon") {
				Social.ReportProgress(gamecenterID+"3star20", progress, ProcessScore);
			}
			else if (platform == "google" && progress >= 100) {
				UnlockAchievementGoogle("CgkIiqzI3tocEAIQAg");
			}	
			
			//earn 90 stars
			progress = (int)Mathf.Clamp(value/90f*100f, 0, 100);
			if (platform == "ios" || platform == "amazon") {
				Social.ReportProgress(gamecenterID+"3star30", progress, ProcessScore);
			}
			else if (platform == "google" && progress >= 100) {
				UnlockAchievementGoogle("CgkIiqzI3tocEAIQAw");
			}
		}

		//play for 1 hour
		progress = (int)Mathf.Clamp(elapsedtime/3600f*100f, 0, 100);
		if (platform == "ios" || platform == "amazon") {
			Social.ReportProgress(gamecenterID+"time1", progress, ProcessScore);
		}
		else if (platform == "google" && progress >= 100) {
			UnlockAchievementGoogle("CgkIiqzI3tocEAIQCA");
		}

		//play for 5 hours
		progress = (int)Mathf.Clamp(elapsedtime/(5*3600f)*100f, 0, 100);
		if (platform == "ios" || platform == "amazon") {
			Social.ReportProgress(gamecenterID+"time2", progress, ProcessScore);
		}
		else if (platform == "google" && progress >= 100) {
			UnlockAchievementGoogle("CgkIiqzI3tocEAIQCQ");
		}
		
		//play for 10 hours
		progress = (int)Mathf.Clamp(elapsedtime/(10*3600f)*100f, 0, 100);
		if (platform == "ios" || platform == "amazon") {
			Social.ReportProgress(gamecenterID+"time3", progress, ProcessScore);
		}
		else if (platform == "google" && progress >= 100) {
			UnlockAchievementGoogle("CgkIiqzI3tocEAIQCg");
		}

		//1 million saved
		progress = (int)Mathf.Clamp(tokens/1000000f*100f, 0, 100);
		if (platform == "ios" || platform == "amazon") {
			Social.ReportProgress(gamecenterID+"tokenssaved", progress, ProcessScore);
		}
		else if (platform == "google" && progress >= 100) {
			UnlockAchievementGoogle("CgkIiqzI3tocEAIQBw");
		}

		//count the unlocked items
		float totalUnlocked = 0;
		for (var i = 1; i < boards.Length; i++) {
			if (boards[i] > 0) {
				totalUnlocked += 1;
			}
		}
		for (var i = 1; i < outfits.Length; i++) {
			if (outfits[i] > 0) {
				totalUnlocked += 1;
			}
		}
		for (var i = 4; i < grabs.Length; i++) {
			if (grabs[i] > 0) {
				totalUnlocked += 1;
			}
		}

		//unlock 10 items
		progress = (int)Mathf.Clamp(totalUnlocked/10f*100f, 0, 100);
		if (platform == "ios" || platform == "amazon") {
			Social.ReportProgress(gamecenterID+"unlock10", progress, ProcessScore);
		}
		else if (platform == "google" && progress >= 100) {
			UnlockAchievementGoogle("CgkIiqzI3tocEAIQBA");
		}
		if (!lite) {
			//unlock 20 items
			progress = (int)Mathf.Clamp(totalUnlocked/20f*100f, 0, 100);
			if (platform == "ios" || platform == "amazon") {
				Social.ReportProgress(gamecenterID+"unlock20", progress, ProcessScore);
			}
			else if (platform == "google" && progress >= 100) {
				UnlockAchievementGoogle("CgkIiqzI3tocEAIQBQ");
			}
		
			//unlock 30 items
			progress = (int)Mathf.Clamp(totalUnlocked/30f*100f, 0, 100);
			if (platform == "ios" || platform == "amazon") {
				Social.ReportProgress(gamecenterID+"unlock30", progress, ProcessScore);
			}
			else if (platform == "google" && progress >= 100) {
				UnlockAchievementGoogle("CgkIiqzI3tocEAIQBg");
			}
		}
	}

	/// <summary>
	/// Finds the highest unlocked mission, one-based, and picks one tip string at random.
	/// </summary>
	public virtual void UpdateHeroWidget () {
		//get the highest unlocked mission
		var mLevel = 1;
		for (var i = 0; i < missions.Length; i++) {
			if (missions[i] != 0) {
				mLevel = i + 1;
			}
		}
		var SnowNewsString = new string[] {
			"Do lots of jumps and multiple grabs in the air",
			"Hold your grab until you see the jump multiplier increase",
			"Release your grab just before you hit the ground",
			"Use the special items in the purple hint crates",
			"Hold your device like a car steering wheel",
			"Always grab the hint crates -- they are worth points",
			"String jumps together with rail grinds",
			"To use headtracking change the control setting in options",
			"Crouch before a ramp and release right on take off for a massive jump",
			"Replay completed levels and score higher to increase your total score",
			"Practice in the FREE RIDE tracks to improve your trick landing skills"
		};
		//get SnowQuotes
		var currentNews = SnowNewsString[Random.Range(0, SnowNewsString.Length)];
	}
		
	/// <summary>
	/// Time.timeScale is 0 here, so the wait uses realtimeSinceStartup, because scaled waits such
	/// as WaitForSeconds would not advance.
	/// </summary>
	public virtual IEnumerator QuitGame () {
		UpdateHeroWidget ();
		Time.timeScale = 0;
		var goWhen = Time.realtimeSinceStartup + 0.1f;
		while (goWhen > Time.realtimeSinceStartup) {
			yield return null;
		}
		Application.Quit ();
	}

	public virtual string GetQuickStartLevel () {
		var result = "";
		
		print ("QUICKSTART: " + result);
		return result;
	}
	
	public virtual void ClearQuickStart () {
	}
		
	/// <summary>
	/// Keeps paused time out of the play-time count. For example, a pause 60 seconds after the last
	/// save, resumed at realtime 500, sets lastsavetime to 440, so the next save still counts those
	/// 60 seconds. Resuming also restarts music and drops an active run into the pause menu.
	/// </summary>
	public virtual void OnApplicationPause(bool pauseState) {
		unityPaused = pauseState;
		if (pauseState) {
			pauseElapsedTime = Time.realtimeSinceStartup - lastsavetime;
			UpdateHeroWidget ();
		}
		else {
			lastsavetime = Time.realtimeSinceStartup - pauseElapsedTime;
			if (!musicOff && Camera.main.GetComponent<AudioSource>()) {
				Camera.main.GetComponent<AudioSource>().Play ();
			}
			if (status == 1) {
				status = 0;
				menu = "pause";
				returnMenu = menu;
				if (!menuControl.enabled) {				
					menuControl.enabled = true;
				}
			}
			if (device2) {
				var quickStartLevel = GetQuickStartLevel();
				if (quickStartLevel != "") {
					// A non-empty quick-start result is read as a one-based mission number, and 1
					// is subtracted to get the zero-based activeMission.
					activeMission = int.Parse(quickStartLevel) -1;
					nextScene(missionNames[activeMission]);
				}
			}
		}
	}

	public virtual void ToggleMusic() {
		musicOff = !musicOff;
		// Writes "1" when music is now off and "0" when it is on, matching how Awake reads it.
		PlayerPrefs.SetString("musicOff", !musicOff ? "0" : "1");
		if (musicOff) {
			Camera.main.GetComponent<AudioSource>().Stop();
		}
		else {
			Camera.main.GetComponent<AudioSource>().Play();
		}
		
	}

	public virtual void ToggleSound() {
		soundfxOff = !soundfxOff;
		PlayerPrefs.SetString("soundfxOff", !soundfxOff ? "0" : "1");
	}
	
	/// <summary>
	/// Plays the clip on a temporary child of the main camera so it follows the listener. The
	/// object is destroyed after the clip's length, and nothing plays while sound effects are off.
	/// </summary>
	public virtual void PlaySound(AudioClip clip) {
		if (soundfxOff) {
			return;
		}
		GameObject oneShotObject = new GameObject("One shot audio");
	
		oneShotObject.transform.position = Camera.main.transform.position;
		oneShotObject.transform.parent = Camera.main.transform;
		AudioSource source = oneShotObject.AddComponent(typeof(AudioSource)) as AudioSource;
	
		source.clip = clip;
		source.Play();
	
		Destroy(oneShotObject, clip.length);
	}

	public virtual void PlayAudioClipPitch(AudioClip clip, float volume, float pitch) {
		if (soundfxOff) {
			return;
		}
		GameObject oneShotObject = new GameObject("One shot pitch audio");
	
		oneShotObject.transform.position = Camera.main.transform.position;
		oneShotObject.transform.parent = Camera.main.transform;
		AudioSource source = oneShotObject.AddComponent(typeof(AudioSource)) as AudioSource;
	
		source.clip = clip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	
		Destroy(oneShotObject, clip.length);
	}

	/// <summary>
	/// True only if every medal is gold (1). An empty medals array also gives true.
	/// </summary>
	public virtual bool checkGold() {
		var result = true;
		for (var i = 0; i < medals.Length; i++) {
			if (medals[i] != 1) {
				result = false;
			}
		}
		return result;
	}
	
	/// <summary>
	/// Steps win to winMedal, winHighest, winUnlocked and then winFinal, calling itself again to
	/// skip any step with nothing to show. For example, with no medal and a new high score, win
	/// goes straight to winHighest and plays the bonus sound. Any other menu value goes to
	/// winFinal.
	/// </summary>
	public virtual void NextWinMenu() {
		if (menu == "win") {
			endCounter = 0;
			menu = "winMedal";
			if (endMedal == 0) {
				NextWinMenu();
			}
			else {
				PlaySound(soundBonus);
			}
		}
		else if (menu == "winMedal") {
			endCounter = 0;
			menu = "winHighest";
			if (!endHighest) {
				NextWinMenu();
			}
			else {
				PlaySound(soundBonus);
			}
		}
		else if (menu == "winHighest") {
			endCounter = 0;
			menu = "winUnlocked";
			if (!endUnlocked) {
				NextWinMenu();
			}
			else {
				PlaySound(soundBonus);
			}
		}
		else {
			menu = "winFinal";
		}
	}

	/// <summary>
	/// Runs after each scene load. It resets time and status, adds play time, handles title-screen
	/// rewards and promos, and then refreshes bestScore, the run counters, the boarder reference
	/// and the displayed outfit, board and grabs.
	/// </summary>
	public virtual void startMission() {
		this.status = 0;
		Time.timeScale = 1;
		this.UpdateGraphics (0);
		
		//save offline time
		this.elapsedtime = (int)(this.elapsedtime + Mathf.Round(Time.realtimeSinceStartup-this.lastsavetime));
		PlayerPrefs.SetInt("elapsedtime", this.elapsedtime);
		this.lastsavetime = Time.realtimeSinceStartup;
    
		if (Application.loadedLevelName == "title") {
			AudioListener.volume = 1.0f;
			var fadeControl = FindObjectOfType(typeof(FadeInOut)) as FadeInOut;
			fadeControl.fadeIn();
			
			//check for all gold levels
			if (!allGold && checkGold() && !lite) {
				//unlock ninja boards, outfits
				allGold = true;
				menu = "goldbonus";
				updateBoard (12);
				updateOutfit (12);
				grabs[15] = 1; //ninja clip
				AddAchievements();
			}
			else {
				//between level promo
				var launchCount = PlayerPrefs.GetInt("launches", 0);

				// The launch counter is read before it is incremented, so counts 0, 10, 20 and so
				// on show the expansion offer. Lite editions get their offer on multiples of 5.
				if (inappPurchase && expack1 == 0 && launchCount % 10 == 0 && this.storeStatus == "ready") {
					menu = "expackupsell";
				}
				else if (lite && (launchCount % 5 == 0)) {
					menu = "liteupsell";
				}
				else {
					menu = backMenu;
				}			
				PlayerPrefs.SetInt("launches", launchCount + 1);
				//daily tokens
				var today = System.DateTime.Now.ToString("MM/dd/yyyy");
				// Compares the local date string with the last one stored. The first title visit
				// on a new day awards 5000 tokens, saves them and replaces the menu chosen above.
				if (PlayerPrefs.GetString("lastDayPlayed") != today) {
					PlaySound(Resources.Load("FANFLUTE") as AudioClip);
					print ("Awarded tokens for today: " + today);
					PlayerPrefs.SetString("lastDayPlayed", today);
					tokens += 5000;
					SavePrefs();
					menu = "dailytokens";
				}
				
				//free expansion pack unlock during the promotion window
				if (platform != "amazon") {
					var cDT = System.DateTime.Now;
					var sDT = new System.DateTime (2015, 3, 27, 11, 0, 0);
					var eDT = new System.DateTime (2015, 3, 30, 19, 0, 0);
					// Inside the fixed window, with the start inclusive and the end exclusive, an
					// uninstalled expansion is unlocked for free.
					if (cDT.CompareTo(sDT) >= 0 && cDT.CompareTo(eDT) < 0 && expack1 == 0) {
						UnlockBonusExPack();
					}
				}				
				
				if (expack1 == 1) {
					RemoveAllAds();
				}
				
				// Skips the promo message on the first title visit after launch.
				if (firstTime) {
					firstTime = false;
				}
				else {
					SendMessage("ShowPromo", SendMessageOptions.DontRequireReceiver);
				}
			}
			showIntro();
		}
			
		//get the best score for the current mission
		this.bestScore = this.scores[this.activeMission];

		//unless it is the free roam mode...
		var slevel = Application.loadedLevelName;
		if (slevel == "freeroam" || slevel == "freesanta" || slevel == "graveyard" || slevel == "grind") {
			this.bestScore = PlayerPrefs.GetInt(slevel + "Score", 0);
		}

		this.missionScore = 0;
		this.missionPickups = 0;
		// Update reads boarder.myAction to decide when a timed run can end, so the reference is
		// refreshed on every load.
		this.boarder = FindObjectOfType(typeof(Boarder)) as Boarder;
		this.previewOutfit (this.activeOutfit);
		this.previewBoard (this.activeBoard);
		this.initGrabs ();
	}
	
	/// <summary>
	/// Saves the removal, hides any banner and refreshes the menu UI. It needs menuControl, which
	/// Start looks up.
	/// </summary>
	public virtual void RemoveAllAds () {
		print ("ADS: remove ads called");
		this.adsRemoved = 1;
		PlayerPrefs.SetInt ("adsRemoved", 1);
		print ("ADS: RemoveAds called, adsRemoved: " + adsRemoved);
		eAds.BannerShow(false);
		this.menuControl.UpdateUI();
	}
	
	/// <summary>
	/// Grants the same unlocks as an expansion purchase, including equipping item 13, and shows the
	/// appoftheday menu.
	/// </summary>
	public virtual void UnlockBonusExPack() {
		RemoveAllAds();
		this.expack1 = 1;
		PlayerPrefs.SetInt ("expack1", this.expack1);
		for (var q = 13; q < this.outfits.Length; q++) {
			this.outfits[q] = 1;
			this.boards[q] = 1;
		}
		updateOutfit(13);
		updateBoard(13);
		PlaySound(Resources.Load("FANFLUTE") as AudioClip);

		menu = "appoftheday";
	}

	public virtual void PromoShowing() {
		print("Now showing the promo!");
		menu = "none";
	}

	/// <summary>
	/// Adds the promo prize, saves, returns to the title and clears mogaReady.
	/// </summary>
	public virtual void PromoDone(int prizeTokens) {
		print("Promo finished, and " + prizeTokens + " tokens awarded");
		this.tokens += prizeTokens;
		SavePrefs();
		menu = "title";
		menuControl.mogaReady = false;
	}

	/// <summary>
	/// Current progress is written to the old slot before gameSlot changes, and only then is the
	/// new slot read. Reordering these steps would overwrite one slot with the other.
	/// </summary>
	public virtual void loadSlot (int whichSlot) {
		var gamePrefsScript = FindObjectOfType(typeof(GamePrefs)) as GamePrefs;
		if (gamePrefsScript) {
			gamePrefsScript.WritePrefs();
			gameSlot = whichSlot;
			gamePrefsScript.WriteSlot();
			gamePrefsScript.ReadPrefs();
		}

		previewOutfit(activeOutfit);
		previewBoard(activeBoard);
		initGrabs();
		
	}
	
    public virtual void unpause() {
    	status = 1;
    	Time.timeScale = 1;
    	menu = "pause";
    }

	/// <summary>
	/// Ignored outside play. Timed mode adds each amount. Untimed mode treats the amount as a
	/// running total and keeps the highest one. For example, 200, then 150, then 300 gives 200,
	/// stays 200, then 300 with the medal sound. bestScore rises with it.
	/// </summary>
	public virtual void updateScore(int howMuch) {
		if (status != 1) {
			return;
		}
		if (clock) {
			missionScore += howMuch;
		}
		else {
			if (howMuch > missionScore) {
				if (missionScore > 0) {
					PlaySound(Resources.Load("medal", typeof(AudioClip)) as AudioClip);
				}
				missionScore = howMuch;
			}
		}
		if (missionScore > bestScore) {
			bestScore = missionScore;
		}
	}
	
	public virtual void updatePickups (int howMuch) {
		if (status == 1) {
		    missionPickups += howMuch;
		}
	}
	
	public virtual void SavePrefs () {
		var gamePrefsScript = FindObjectOfType(typeof(GamePrefs)) as GamePrefs;
		if (gamePrefsScript) {
			gamePrefsScript.WriteSlot();
			gamePrefsScript.WritePrefs();
		}
	}

    /// <summary>
    /// Saves first, then fades out to the scene. Loading a different non-title scene sets
    /// showWhenLoaded so OnLevelWasLoaded shows an interstitial, and leaving the title also
    /// requests a banner.
    /// </summary>
    public virtual void nextScene(string whichScene) {
    	//save prefs from loading mission screen
		SavePrefs();
    	
        string currentLevel = Application.loadedLevelName;
        this.showWhenLoaded = false;
        if (whichScene != currentLevel && whichScene != "title") {
        	//this is a new level, let's show an ad on load
        	this.showWhenLoaded = true;
        }

        //fade out and load next level
        var fadeControl = FindObjectOfType(typeof(FadeInOut)) as FadeInOut;
        if (Application.loadedLevelName == "title") {
        	//show the banner ad if allowed
        	ShowBanner(true);
        		
			//fade and go
			fadeControl.fadeOut(whichScene);
			
        } else {
			//fade and go
			fadeControl.fadeOut(whichScene);
       	}
    }

    public virtual void OnLevelWasLoaded(int level) {
    	if (this.showWhenLoaded) {
			ShowInterstitial();
    	}
	}

	/// <summary>
	/// Deducts the price, equips the outfit and reports an award id offset by 44.
	/// </summary>
	public virtual void buyOutfit (int whichID) {
		tokens -= outfitPrices[whichID];
		updateOutfit(whichID);
		SavePrefs();
		UnlockAwards(44 + whichID);
	}

	/// <summary>
	/// Keeps a single outfit marked 10 by returning the previous one to 1 first. Equipping the one
	/// already in use leaves it at 10.
	/// </summary>
	public virtual void updateOutfit(int whichID) {
		//set last used back to unlocked
		outfits[activeOutfit] = 1;
		//change to new skin
		activeOutfit = whichID;
		//set as active
		outfits[activeOutfit] = 10;
		previewOutfit(activeOutfit);
		SavePrefs();
	}
	
	public virtual void previewOutfit(int whichID) {
		var snowBoarder = GameObject.Find("SnowBoarder");
		// Loads the texture named outfit plus the id, so outfit 13 uses outfit13. activeIntro
		// follows the outfit id.
		snowBoarder.GetComponent<Renderer>().material.mainTexture = Resources.Load("outfit" + whichID, typeof(Texture2D)) as Texture2D;
		activeIntro = whichID;
		if (Application.loadedLevelName == "title") {
			showIntro();
		}
	}

	public virtual void showIntro() {
		var cBoarder = GameObject.Find("CrazyBoarder");
		cBoarder.GetComponent<Animation>().CrossFade(introNames[activeIntro],0.1f);
	}
	
    /// <summary>
    /// Deducts the price and marks the grab owned but not equipped. The award id is offset by 53.
    /// </summary>
    public virtual void buyGrab(int whichID) {
    	tokens -= grabPrices[whichID];
        grabs[whichID] = 1;
		SavePrefs();
		UnlockAwards(53 + whichID);
	}
	
	/// <summary>
	/// Returns whichever grab currently fills the slot to owned (1), found by name, then equips the
	/// new one with code (slot+1)*10. For example, slot 2 gives 30. grabNames and grabs must line
	/// up by index.
	/// </summary>
	public virtual void updateGrab(int whichID, int whichSlot) {
		int i = 0;
		foreach (string g in grabNames) {
			if (g == activeGrabs[whichSlot]) {
				grabs[i] = 1;
			}
			i++;
		}
		activeGrabs[whichSlot] = grabNames[whichID];
		grabs[whichID] = (whichSlot + 1) * 10;
		SavePrefs();
	}
	
	public virtual void showGrab(int whichID) {
		var cBoarder = GameObject.Find("CrazyBoarder");
		cBoarder.GetComponent<Animation>().CrossFade(grabNames[whichID], 0.5f);
	}
	
	public virtual void showGrabByName(string whichName) {
		var cBoarder = GameObject.Find("CrazyBoarder");
		cBoarder.GetComponent<Animation>().CrossFade(whichName, 0.5f);
	}
	
	public virtual void showHint () {
		hintCounter = 60;
	}

	
	/// <summary>
	/// Rebuilds activeGrabs from the slot codes 10 to 40 in grabs. Slots with no matching code keep
	/// their previous name.
	/// </summary>
	public virtual void initGrabs() {
		int i = 0;		
		foreach (int g in grabs) {
			if (g == 10) {
				activeGrabs[0] = grabNames[i];
			}
			else if (g == 20) {
				activeGrabs[1] = grabNames[i];
			}
			else if (g == 30) {
				activeGrabs[2] = grabNames[i];
			}
			else if (g == 40) {
				activeGrabs[3] = grabNames[i];
			}
			i++;
		}
	}
	
	/// <summary>
	/// Same single-active rule as updateOutfit: the old board goes back to 1 and the new one
	/// becomes 10.
	/// </summary>
	public virtual void updateBoard (int whichID) {
		//set last used back to unlocked
		boards[activeBoard] = 1;
		//change to new skin
		activeBoard = whichID;
		//set as active
		boards[activeBoard] = 10;
		previewBoard(activeBoard);
		SavePrefs();
	}

	public virtual void previewBoard (int whichID) {
		var board = GameObject.Find("Board");
		board.GetComponent<Renderer>().material.mainTexture = Resources.Load("board" + whichID, typeof(Texture2D)) as Texture2D;
	}
	
	/// <summary>
	/// Deducts the price, equips the board and reports an award id offset by 31.
	/// </summary>
	public virtual void buyBoard (int whichID) {
		tokens -= boardPrices[whichID];
		updateBoard(whichID);
		SavePrefs();
		UnlockAwards(31 + whichID);
	}

	/// <summary>
	/// After GamePrefs resets saved data, the selection returns to item 0 and the displayed outfit,
	/// board and grabs are refreshed.
	/// </summary>
	public virtual void resetAll() {
		var gamePrefsScript = FindObjectOfType(typeof(GamePrefs)) as GamePrefs;
		if (gamePrefsScript) {
			gamePrefsScript.ResetPrefs();
		}
		this.activeBoard = 0;
		this.activeOutfit = 0;
		this.activeIntro = 0;
		this.previewOutfit (this.activeOutfit);
		this.previewBoard (this.activeBoard);
		this.initGrabs ();
	}
	
	public virtual void unlockAll() {
		var gamePrefsScript = FindObjectOfType(typeof(GamePrefs)) as GamePrefs;
		if (gamePrefsScript) {
			gamePrefsScript.UnlockPrefs();
		}
	}

}
