using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// The screen state machine. Nearly everything is static, and the one instance is set in Awake.
/// </summary>
public class GameUI : MonoBehaviour
{
	public const int MAX_WEAPON_LV = 5;

	public const int ST_TITLE = 0;
	public const int ST_SELECT = 1;
	public const int ST_READY = 2;
	public const int ST_WORLDMAP = 3;
	public const int ST_WORLDMAPOVERLAY = 4;
	public const int ST_STORE = 5;
	public const int ST_OPTIONS = 6;
	public const int ST_OUTFITS = 7;
	public const int ST_WEAPONS = 8;
	public const int ST_DRAFT = 9;
	public const int ST_LOBBY = 10;
	public const int ST_LOGIN = 11;
	public const int ST_LEAVEGAMEMULTI = 12;
	public const int ST_RESULT = 13;
	public const int ST_GAMEOVER = 14;
	public const int ST_STORY0 = 100;	// ST_STORY0 + storyID

	static GameUI instance;

	public static bool hasDraft;
	public static bool hasIdleWait = true;
	public static bool hasPromoted;
	public static bool hasPurchased;
	public static bool is1V1;
	public static bool isControllerControl;
	public static bool isFFA;
	public static bool isMulti;
	public static bool isPaused;
	public static bool isRumble;
	public static bool isTouchControl;
	public static bool isTraining;
	public static bool isTvOS;

	public static int aiCirclePercent = 30;
	public static int aiPersuePercent = 50;
	public static int blockAttackFrame;
	public static int btnLayoutID;
	public static int currentOutfitID;
	public static int currentWeaponID;
	public static int equippedStarCount;
	public static int freezeAIFrame;
	public static int freezePlayerFrame;
	public static int mapID;
	public static int mouseMoveFrame;
	public static int mySkinID;
	public static int prevState;
	public static int saveRecordID;
	public static int secretTapCount;
	public static int stageID;
	public static int state;
	public static int stateFrame;

	public static float aiJumpSpeedRatio = 1;
	public static float aiWalkRatio = 1;
	public static float btnScale = 1;
	public static float opacityWhite;
	public static float targetOpacityWhite;

	public static string dialogID;
	public static string msgBoxStatus = "";

	/// <summary>
	/// One entry per controllerID, 0 to 3: the frame a held charge was let go.
	/// </summary>
	public static int[] releaseChargeFrame = new int[4] { -100, -100, -100, -100 };
	public static int[] teamOutfit = new int[2];
	public static int[] touchID = new int[] { -1, -1 };
	public static float[] joyAngle = new float[4];
	public static float[] joyDist = new float[4];

	public static GameObject objBG;
	public static GameObject objOverlay;
	public static GameObject objPauseMenu;
	public static GameObject objUI;
	public static GameObject uiPopupActive;

	public static Mission currentMission;
	public static Mission missionCampaign;
	public static Item myItem;
	public static Button selectedButton;
	public static ArrayList playerList = new ArrayList ();
	public static Rewired.Player[] controllerPlayer = new Rewired.Player[4];

	public bool m_minGanTipVisible;
	public GameObject objCharSelectOrder;
	public GameObject objPause;
	public GameObject uiLetterBox;

	public static GameObj objBoss;
	public static GameObject objCharModel;

	static string[] outfitNames = new string[] { "Street", "Biker", "Ninja", "Cowboy", "Pirate", "Astronaut" };
	static string[] weaponInfo = new string[] {
		"Tank: ride it and fire its cannon",
		"Bike: ride through the enemies",
		"Shield: blocks every hit from the front",
		"Burger: eat it to heal",
		"Bomb: throw it and it explodes",
		"Fire Bomb: sets the ground on fire",
		"Turret: shoots the enemies near it",
		"Dog: fights at your side",
		"Rocket: a long-range blast",
		"Sword: a wide and strong swing",
		"Pole: hits from far away",
		"Shotgun: knocks enemies down",
	};

	public static GameUI GetInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
		// These two are only loaded here. The letterbox is instantiated once and kept across
		// screens, and setState shows or hides it.
		objPause = (GameObject)Resources.Load ("uiPause", typeof(GameObject));
		objCharSelectOrder = (GameObject)Resources.Load ("uiCharSelectOrder", typeof(GameObject));
		uiLetterBox = (GameObject)Instantiate (Resources.Load ("uiLetterBox", typeof(GameObject)), Vector3.zero, Quaternion.identity);
		uiLetterBox.SetActive (false);
		// One Rewired player per slot 0 to 3. updateButtons reads all four every step.
		for (int i = 0; i < controllerPlayer.Length; i++) {
			controllerPlayer [i] = Rewired.ReInput.players.GetPlayer (i);
		}
		// The save is read here, before Start changes and writes it.
		GameSave.instance = GameSave.load ();
		// The saved choice is added to 6, so the project's quality list must reach that index. The
		// true applies expensive changes at once.
		QualitySettings.SetQualityLevel (6 + GameSave.instance.qualityLevel, true);
	}

	void Start ()
	{
		// the starter character is always owned
		mySkinID = getCharID ("charjimothy");
		// Max keeps a higher status: a starter on trial (3) stays on trial.
		GameSave.instance.charStatus [mySkinID] = Mathf.Max (GameSave.instance.charStatus [mySkinID], 2);
		// a trial whose plays are used up is not equipped
		GameSave.instance.equipListChar.RemoveAll (n => GameSave.instance.charStatus [getCharID (n)] == 3 && GameSave.instance.charTryCount [getCharID (n)] == 0);
		// The campaign always follows slot 0's unlocked stage, whatever saveRecordID is.
		missionCampaign = new Mission (GameSave.instance.unlockedStageID [0]);
		setState (ST_TITLE);
	}

	void FixedUpdate ()
	{
		stateFrame++;
		updateJoystick ();
		updateButtons ();
		updateMsgBox ();
		if (state == ST_READY) {
			updateFight ();
		} else if (state == ST_LEAVEGAMEMULTI) {
			// Leaving a networked game returns to save slot 0.
			isMulti = false;
			saveRecordID = 0;
			setState (ST_TITLE);
		} else if (state >= ST_STORY0 && UICanvases.isPressOK) {
			setState (ST_READY);
		} else if (state == ST_TITLE && secretTapCount >= 5) {
			secretTapCount = 0;
			setOverlay (objUI.transform.Find ("popupredeem").gameObject, "btnOK");
		}
	}

	// --- joystick: the arrow keys give player 0's stick; Sin(angle) > 0 is right, Cos(angle) > 0 is up (into the screen)
	static void updateJoystick ()
	{
		// Pressing both arrows of a pair cancels to 0.
		float x = (Input.GetKey (KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey (KeyCode.LeftArrow) ? 1 : 0);
		float y = (Input.GetKey (KeyCode.UpArrow) ? 1 : 0) - (Input.GetKey (KeyCode.DownArrow) ? 1 : 0);
		if (x != 0 || y != 0) {
			// Atan2(x, y) gives 0 for up and π/2 for right. Example: right and up together give
			// π/4. On release, only the distance drops and the angle is kept.
			joyAngle [0] = Mathf.Atan2 (x, y);
			joyDist [0] = 100;
		} else {
			joyDist [0] = 0;
		}
	}

	// --- a controller's button hands the fighters' buttons to the controllers; an attack button (key, touch or
	// controller A, as the fighter counts it in kPressA) let go after 30 frames held releases the charge
	static int[] attackHeldFrames = new int[4];

	static void updateButtons ()
	{
		for (int i = 0; i < controllerPlayer.Length; i++) {
			// Any face button turns controller control on. Nothing here turns it off.
			if (controllerPlayer [i].GetButton ("BtnA") || controllerPlayer [i].GetButton ("BtnB") || controllerPlayer [i].GetButton ("BtnX") || controllerPlayer [i].GetButton ("BtnY")) {
				isControllerControl = true;
			}
		}
		for (int i = 0; i < playerList.Count; i++) {
			Character c = (Character)playerList [i];
			if (!c || c.isOtherPlayer) {
				continue;
			}
			// attackHeldFrames holds the previous step's kPressA. Example: held for 45 steps, then
			// 0, stores this frame as the release.
			if (c.kPressA == 0 && attackHeldFrames [c.controllerID] >= 30) {
				releaseChargeFrame [c.controllerID] = Common.FrameCount ();
			}
			attackHeldFrames [c.controllerID] = c.kPressA;
		}
	}

	static string getViewName (int s)
	{
		switch (s) {
		case ST_TITLE: return "uiTitle";
		case ST_SELECT: return "uiCharSelect";
		case ST_READY: return "uiGame";
		case ST_WORLDMAP: return "uiWorldMap";
		case ST_WORLDMAPOVERLAY: return "uiStageSelect";
		case ST_STORE: return "uiStore";
		case ST_OPTIONS: return "uiOptions";
		case ST_OUTFITS: return "uiOutfits";
		case ST_WEAPONS: return "uiWeapons";
		case ST_DRAFT: return "uiDraft";
		case ST_LOBBY: return "uiMulti";
		case ST_LOGIN: return "uiLogin";
		case ST_RESULT: return "uiResult";
		case ST_GAMEOVER: return "uiGameOver";
		}
		// Every story state shares uiComic. Other unknown states get no screen.
		return s >= ST_STORY0 ? "uiComic" : null;
	}

	// shows the screen of state s as objUI (and its model stand as objBG)
	public static void setState (int s)
	{
		prevState = state;
		state = s;
		stateFrame = 0;
		msgBoxStatus = "";
		UICanvases.isPressOK = false;
		objOverlay = null;
		if (objUI) {
			objUI.SetActive (false);
			// Destroy takes effect only at the end of the frame, so SetActive(false) hides the old
			// screen at once.
			Destroy (objUI);
		}
		if (objBG) {
			objBG.SetActive (false);
			Destroy (objBG);
		}
		// Result and game-over screens keep the room behind them. Every other screen removes it
		// and empties the player list.
		if (s != ST_RESULT && s != ST_GAMEOVER && MapManager.rootRoom) {
			MapManager.removeRooms ();
			playerList.Clear ();
		}
		instance.uiLetterBox.SetActive (s >= ST_STORY0);
		string view = getViewName (s);
		if (view != null) {
			objUI = (GameObject)Instantiate (Resources.Load (view, typeof(GameObject)), Vector3.zero, Quaternion.identity);
		}

		// training (map 25) is left on the title or the world map
		if (s == ST_TITLE || s == ST_WORLDMAP) {
			isTraining = false;
			mapID = 0;
		}
		if (s == ST_TITLE) {
			currentMission = missionCampaign;
			// Only when playCount is exactly 3.
			if (GameSave.instance.playCount == 3) {
				setOverlay (objUI.transform.Find ("popuprate").gameObject, "btnOK");
			}
		} else if (s == ST_OPTIONS) {
			// the screen's own buttons show the saved choices
			UICanvases options = objUI.GetComponent<UICanvases> ();
			// Calls the screen's own handlers so the buttons show the saved choices. Any value
			// other than 0 or 1 shows Best.
			if (GameSave.instance.qualityLevel == 0) {
				options.btnFast ();
			} else if (GameSave.instance.qualityLevel == 1) {
				options.btnGood ();
			} else {
				options.btnBest ();
			}
			if (GameSave.instance.hasSound) {
				options.btnSFXOn ();
			} else {
				options.btnSFXOff ();
			}
			if (GameSave.instance.hasMusic) {
				options.btnMusicOn ();
			} else {
				options.btnMusicOff ();
			}
		} else if (s == ST_SELECT) {
			objBG = new GameObject ("bg");
			new GameObject ("charselectmodel").transform.parent = objBG.transform;
			// the promotion popup, once a run, until something is bought
			if (!hasPurchased && !hasPromoted) {
				hasPromoted = true;
				uiPopupActive = (GameObject)Instantiate (Resources.Load ("uipromoteIAP", typeof(GameObject)), Vector3.zero, Quaternion.identity, objUI.transform);
			}
		} else if (s == ST_OUTFITS) {
			objBG = new GameObject ("bg");
			objCharModel = Instantiate (MapManager.GetInstance ().charList [getCharID ("charjimothy")], Vector3.zero, Quaternion.identity);
			// The copy loses its Player component so it stands as a model only.
			Destroy (objCharModel.GetComponent<Player> ());
			objCharModel.name = "charjimothy";
			objCharModel.transform.parent = objBG.transform;
			setOutfit (objCharModel, GameSave.instance.myOutfitID);
		} else if (s == ST_WEAPONS) {
			objBG = new GameObject ("bg");
			new GameObject ("weaponParent").transform.parent = objBG.transform;
		} else if (s == ST_READY) {
			startFight ();
		} else if (s == ST_RESULT) {
			clearStage ();
			objUI.transform.Find ("popupshare").gameObject.SetActive (Everyplay.IsRecording ());
		} else if (s == ST_DRAFT) {
			draftChar ();
		}
	}

	// --- the fight: the room, the player's fighter at the spawn point, the AI ratios
	static void startFight ()
	{
		GameSave save = GameSave.instance;
		if (!isTraining) {
			// Training keeps the mapID it was given elsewhere.
			mapID = currentMission.missionID;
			// an outfit only tried on the stand is not worn
			teamOutfit [0] = save.myOutfitID >= 0 && save.hasOutfit [save.myOutfitID] ? save.myOutfitID : -1;
		}
		// Cleared before the new room is instantiated.
		spawnerBasic.specialID = 0;
		spawnerBasic.spawnID = 0;
		objBoss = null;
		isPaused = false;
		MapManager.rootRoom = (GameObject)Instantiate (Resources.Load ("room", typeof(GameObject)), Vector3.zero, Quaternion.identity);
		// spawnPlayer parents the fighter to rootRoom, so the room must exist first.
		spawnPlayer ();
		// a trial's last play takes it off the equip list
		if (save.charStatus [mySkinID] == 3 && save.charTryCount [mySkinID] > 0) {
			save.charTryCount [mySkinID]--;
			if (save.charTryCount [mySkinID] == 0) {
				save.equipListChar.Remove (MapManager.GetInstance ().charList [mySkinID].name);
			}
			saveRecord ();
		}
		// Reads currentMission, so it must run after the mission is settled.
		updateDiff ();
		Common.PlayMusic ("music1");
		// Fighters stay frozen and attacks stay blocked for 30 fixed steps.
		freezePlayerFrame = Common.FrameCount () + 30;
		blockAttackFrame = Common.FrameCount () + 30;
		hideLoading ();
	}

	static void spawnPlayer ()
	{
		GameObject obj = Instantiate (MapManager.GetInstance ().charList [mySkinID], CameraBound.current.spawnBound.transform.position, Quaternion.identity);
		obj.transform.parent = MapManager.rootRoom.transform;
		Player p = obj.GetComponent<Player> ();
		p.isHuman = true;
		setOutfit (obj, teamOutfit [0]);
		Character.player = p;
		playerList.Add (p);
	}

	static void updateFight ()
	{
		// Waits 30 steps after the fight starts, or after revive resets stateFrame, and while any
		// message is open.
		if (stateFrame < 30 || msgBoxStatus != "") {
			return;
		}
		// The win check comes first: if the last enemy and the last player fall in the same step,
		// the stage is cleared.
		if (!hasEnemyLeft ()) {
			setState (ST_RESULT);
			return;
		}
		for (int i = 0; i < playerList.Count; i++) {
			if (isAlive ((GameObj)playerList [i])) {
				return;
			}
		}
		msgBoxStatus = "continue?";
	}

	// enemies still to beat in the room, those waiting idle and those still to spawn included
	static bool hasEnemyLeft ()
	{
		// A remaining spawner counts as an enemy left, even with no enemy alive.
		if (MapManager.rootRoom.GetComponentsInChildren<spawnerBlackmoor> ().Length > 0) {
			return true;
		}
		Character[] list = MapManager.rootRoom.GetComponentsInChildren<Character> ();
		for (int i = 0; i < list.Length; i++) {
			// Compares with Character.player's team, so the player must be set.
			if (list [i].teamID != Character.player.teamID && isAlive (list [i])) {
				return true;
			}
		}
		return false;
	}

	static bool isAlive (GameObj obj)
	{
		// Unity's bool conversion is false for a destroyed object.
		return obj && obj.hp > 0 && obj.state != GameObj.S_DIE;
	}

	static void revive ()
	{
		// Every fighter in the list is removed, but only one new fighter is spawned.
		for (int i = 0; i < playerList.Count; i++) {
			GameObj p = (GameObj)playerList [i];
			if (p) {
				MapManager.GetInstance ().removeObject (p);
			}
		}
		playerList.Clear ();
		spawnPlayer ();
		// the fight's checks wait again until the new fighter has started (its team is set then)
		stateFrame = 0;
		freezeAIFrame = Common.FrameCount () + 60;
	}

	// no enemies left: the reward, the next stage, a draft for a new stage
	static void clearStage ()
	{
		// 100000 steps keeps the AI still behind the result screen.
		freezeAIFrame = Common.FrameCount () + 100000;
		GameSave save = GameSave.instance;
		// Coins are paid on every clear, training and replays included.
		save.myCoin += currentMission.reward;
		// Only clearing the newest stage unlocks the next one, raises the level and grants a
		// draft.
		if (!isTraining && save.unlockedStageID [saveRecordID] <= currentMission.missionID) {
			save.unlockedStageID [saveRecordID] = currentMission.missionID + 1;
			save.myLevel++;
			hasDraft = true;
		}
		missionCampaign = new Mission (save.unlockedStageID [0]);
		saveRecord ();
	}

	// a random locked character becomes unlocked (buyable with coins)
	static void draftChar ()
	{
		hasDraft = false;
		GameObject[] list = MapManager.GetInstance ().charList;
		ArrayList locked = new ArrayList ();
		for (int i = 0; i < list.Length; i++) {
			// Empty slots are skipped. Status 0 means locked.
			if (list [i] && GameSave.instance.charStatus [i] == 0) {
				locked.Add (i);
			}
		}
		if (locked.Count > 0) {
			// RndReal leaves the shared seeded sequence alone.
			int id = (int)locked [Common.RndReal (locked.Count)];
			GameSave.instance.charStatus [id] = 1;
			// When nothing is locked, the name text is left as it was, but the save is still
			// written.
			objUI.transform.Find ("txtCharName").GetComponent<Text> ().text = new Item (list [id].name).displayName.ToUpper ();
		}
		saveRecord ();
	}

	// --- msgBoxStatus: what the buttons and Purchaser asked for
	void updateMsgBox ()
	{
		GameSave save = GameSave.instance;
		// 0 when no item is selected, the same id getCharID gives an unknown name.
		int charID = myItem == null ? 0 : getCharID (myItem.name);
		// Runs every fixed step, so each case changes msgBoxStatus or runs again next step. The
		// purchase wait repeats on purpose.
		switch (msgBoxStatus) {
		case "buyChar":
			showPopup ("popupbuy", getCharCost (myItem));
			break;
		case "tryChar":
			showPopup ("popuptry", 0);
			break;
		case "purchaseChar":
			Transform expired = objUI.transform.Find ("popupexpired");
			showPopup (expired.gameObject.activeSelf ? "popupexpired" : "popuppurchase", 0);
			break;
		case "buyOutfits":
			// Example: outfit 2 costs 700.
			showPopup ("popupbuy", 500 + 100 * currentOutfitID);
			break;
		case "buyWeapons":
			// Example: weapon level 3 costs 1200 to raise. The cap is checked only on confirm.
			showPopup ("popupbuy", save.weaponLevel [currentWeaponID] * 400);
			break;
		case "buyCharConfirm":
			if (pay (getCharCost (myItem))) {
				save.charStatus [charID] = 2;
				// A bought character is at least level 1.
				save.charLevel [charID] = Mathf.Max (save.charLevel [charID], 1);
				equipChar ();
			}
			break;
		case "tryCharConfirm":
			showAd ();
			break;
		case "confirmPurchaseChar":
			removeOverlay ();
			showLoading ();
			// Set before the purchase call, so nothing the call sets is overwritten afterwards.
			msgBoxStatus = "confirmPurchaseWait";
			Purchaser.GetInstance ().BuyProductID (Purchaser.kProductIDChar [charID]);
			break;
		case "confirmPurchaseWait":
			// Checked every step until the character's status is 2.
			if (save.charStatus [charID] == 2) {
				equipChar ();
			}
			break;
		case "buyOutfitsConfirm":
			if (pay (500 + 100 * currentOutfitID)) {
				save.hasOutfit [currentOutfitID] = true;
				save.myOutfitID = currentOutfitID;
				saveRecord ();
				setOutfit (objCharModel, currentOutfitID);
				objUI.GetComponent<UICanvases> ().btnOutfitHover (currentOutfitID);
			}
			break;
		case "buyWeaponsConfirm":
			if (save.weaponLevel [currentWeaponID] >= MAX_WEAPON_LV) {
				closePopup ();
			} else if (pay (save.weaponLevel [currentWeaponID] * 400)) {
				save.weaponLevel [currentWeaponID]++;
				saveRecord ();
				objUI.GetComponent<UICanvases> ().btnWeapon (currentWeaponID);
			}
			break;
		case "buyCharCancel":
		case "cancelPurchaseChar":
		case "buyOutfitsCancel":
		case "buyWeaponsCancel":
			closePopup ();
			break;
		case "continue?":
			if (state == ST_READY) {
				setOverlay (objUI.transform.Find ("popupcontinue").gameObject, "btnOK");
				Time.timeScale = 0;
				msgBoxStatus = "continueWait";
			} else {
				msgBoxStatus = "";
			}
			break;
		case "continue":
			// A continue uses one saved count. Without one, "continueWhoops" matches no case and
			// waits for a button.
			if (save.continueCount > 0) {
				save.continueCount--;
				saveRecord ();
				closePopup ();
				revive ();
			} else {
				setOverlay (objUI.transform.Find ("popupwhoops").gameObject, "btnOK");
				msgBoxStatus = "continueWhoops";
			}
			break;
		case "continueWhoopsCancel":
			removeOverlay ();
			// The next step shows the continue popup again.
			msgBoxStatus = "continue?";
			break;
		case "dontContinue":
			setState (ST_GAMEOVER);
			break;
		case "earn":
			showAd ();
			break;
		}
	}

	static void showPopup (string popupName, int cost)
	{
		GameObject popup = objUI.transform.Find (popupName).gameObject;
		setOverlay (popup, "btnOK");
		Transform txtCost = popup.transform.Find ("txtCost");
		if (txtCost) {
			txtCost.GetComponent<Text> ().text = "" + cost;
		}
		// Example: "buyChar" becomes "buyCharWait". That matches no case, so the popup waits for a
		// button.
		msgBoxStatus = msgBoxStatus + "Wait";
	}

	static void closePopup ()
	{
		removeOverlay ();
		// Hidden on every close, so the next purchase shows the normal popup.
		Transform expired = objUI.transform.Find ("popupexpired");
		if (expired) {
			expired.gameObject.SetActive (false);
		}
		msgBoxStatus = "";
	}

	// takes the coins, or shows the whoops popup when they are too few
	static bool pay (int cost)
	{
		// Exactly enough coins pays, leaving 0. This path never takes the balance below 0.
		if (GameSave.instance.myCoin < cost) {
			setOverlay (objUI.transform.Find ("popupwhoops").gameObject, "btnOK");
			// Always "buyCharWhoops", even for outfits and weapons.
			msgBoxStatus = "buyCharWhoops";
			return false;
		}
		GameSave.instance.myCoin -= cost;
		closePopup ();
		return true;
	}

	// the character just bought or tried is equipped by the rule of a click on it (equip order, star budget) and shown
	static void equipChar ()
	{
		closePopup ();
		// Taken off the list first so btnChar places it by its own rule.
		GameSave.instance.equipListChar.Remove (myItem.name);
		// Drops the first four characters: "charjimothy" gives "jimothy".
		objUI.GetComponent<UICanvases> ().btnChar (myItem.name.Substring (4));
		saveRecord ();
	}

	static int getCharCost (Item item)
	{
		// Example: 1 star costs 100, 2 cost 200, 3 cost 400, 4 cost 500.
		if (item.starCount >= 3) {
			return 100 + item.starCount * 100;
		}
		return item.starCount * 100;
	}

	// the reward follows msgBoxStatus at the time the ad is shown
	public void showAd ()
	{
		// Captured before the status turns to "adWait", since the callback runs later.
		string reward = msgBoxStatus;
		msgBoxStatus = "adWait";
		ShowOptions options = new ShowOptions ();
		options.resultCallback = delegate (ShowResult result) {
			adFinished (reward, result == ShowResult.Finished);
		};
		Advertisement.Show ("rewardedVideo", options);
	}

	void adFinished (string reward, bool finished)
	{
		msgBoxStatus = "";
		// A finished ad adds a continue, which the "continue" case spends at once. A skipped ad
		// shows the continue popup again.
		if (reward == "earn") {
			if (finished) {
				GameSave.instance.continueCount++;
			}
			msgBoxStatus = finished ? "continue" : "continue?";
		} else if (reward == "earnCoins" && finished) {
			GameSave.instance.myCoin += 200;
			saveRecord ();
		} else if (reward == "tryCharConfirm") {
			closePopup ();
			if (finished) {
				int charID = getCharID (myItem.name);
				GameSave.instance.charStatus [charID] = 3;
				// A trial gives 3 plays.
				GameSave.instance.charTryCount [charID] = 3;
				equipChar ();
			}
		}
	}

	// the trial's plays left on the select screen
	public void updateCoolDownUI ()
	{
		int charID = getCharID (myItem.name);
		Text txt = objUI.transform.Find ("charinfo/txtCoolDown").GetComponent<Text> ();
		txt.text = GameSave.instance.charStatus [charID] == 3 ? "" + GameSave.instance.charTryCount [charID] : "";
	}

	public static void CustomLog (string eventName)
	{
		CustomLog (eventName, new Dictionary<string, object> ());
	}

	public static void CustomLog (string eventName, Dictionary<string, object> data)
	{
		string line = "CustomLog " + eventName;
		foreach (KeyValuePair<string, object> pair in data) {
			line += " " + pair.Key + "=" + pair.Value;
		}
		Debug.Log (line);
	}

	public static void doRate ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	public static int getCharID (string charName)
	{
		GameObject[] list = MapManager.GetInstance ().charList;
		for (int i = 0; i < list.Length; i++) {
			if (list [i] && list [i].name == charName) {
				return i;
			}
		}
		// An unknown name gives 0, the same as the first slot.
		return 0;
	}

	// a draft costs more for each character already unlocked
	public static int getDraftCost ()
	{
		// Unlocked, owned and trial all count. Example: 3 characters make the cost 300.
		int count = 0;
		for (int i = 0; i < GameSave.MAX_CHAR; i++) {
			if (GameSave.instance.charStatus [i] > 0) {
				count++;
			}
		}
		return 100 * count;
	}

	// the star budget of the equipped characters grows with the gang level, from the five stars of the strongest
	public static int getMaxStarCount ()
	{
		// Example: level 1 gives 5, level 7 gives 7, level 12 gives 10.
		return Mathf.Clamp (GameSave.instance.myLevel, 5, 10);
	}

	public static string getOutfitName (int id)
	{
		// id must be 0 to 5.
		return outfitNames [id];
	}

	public static string getWeaponDescription (int id)
	{
		// The English text is the localization key.
		return ScriptLocalization.Get (weaponInfo [id]);
	}

	// local co-op: more than one human fighter in a game that is not networked
	public static bool isLocalCoop ()
	{
		int humans = 0;
		for (int i = 0; i < playerList.Count; i++) {
			Character c = (Character)playerList [i];
			if (c && c.isHuman) {
				humans++;
			}
		}
		return !isMulti && humans > 1;
	}

	public static void setOverlay (GameObject obj, string btnName)
	{
		// Only one overlay is open at a time.
		removeOverlay ();
		objOverlay = obj;
		obj.SetActive (true);
		// The overlay must have a child named btnName with a Button.
		selectedButton = obj.transform.Find (btnName).GetComponent<Button> ();
	}

	public static void removeOverlay ()
	{
		if (objOverlay) {
			objOverlay.SetActive (false);
		}
		objOverlay = null;
		selectedButton = null;
	}

	public static void saveRecord ()
	{
		GameSave.instance.save ();
	}

	public static void setActive (GameObject obj, bool active)
	{
		obj.SetActive (active);
	}

	public static void setBoss (GameObj obj, string nickName)
	{
		objBoss = obj;
		objUI.transform.Find ("txtBossName").GetComponent<Text> ().text = nickName;
	}

	// an outfit is the model's child "outfit<id>"; -1 wears none
	public static void setOutfit (GameObject obj, int id)
	{
		Transform[] parts = obj.GetComponentsInChildren<Transform> (true);
		for (int i = 0; i < parts.Length; i++) {
			if (parts [i].name.StartsWith ("outfit")) {
				// Names must match exactly, so -1 matches no child and hides every outfit.
				parts [i].gameObject.SetActive (parts [i].name == "outfit" + id);
			}
		}
	}

	// the AI gets quicker and bolder with the mission
	public static void updateDiff ()
	{
		// Capped at mission 20. Example: mission 10 gives walk 1.0, jump 1.0, persue 50, circle
		// 30. Mission 20 and up give 1.2, 1.1, 70, 40.
		int level = isTraining ? 0 : Mathf.Min (currentMission.missionID, 20);
		aiWalkRatio = 0.8f + level * 0.02f;
		aiJumpSpeedRatio = 0.9f + level * 0.01f;
		aiPersuePercent = 30 + level * 2;
		aiCirclePercent = 20 + level;
	}

	// --- store: granting what is bought

	static GameObject objLoading;
	static GameObject objPopupMessage;

	public static void showLoading ()
	{
		if (!objLoading) {
			objLoading = (GameObject)Instantiate (Resources.Load ("uiLoading", typeof(GameObject)), Vector3.zero, Quaternion.identity);
		}
	}

	public static void hideLoading ()
	{
		if (objLoading) {
			Destroy (objLoading);
		}
		// Cleared now, although Destroy is deferred, so the next showLoading makes a fresh one.
		objLoading = null;
	}

	// the message popup under the UI, in place of the last one; a failed purchase shows its failed label
	public void showPopupMessage (string msg)
	{
		if (objPopupMessage) {
			Destroy (objPopupMessage);
		}
		objPopupMessage = (GameObject)Instantiate (Resources.Load ("uimessage", typeof(GameObject)), Vector3.zero, Quaternion.identity);
		if (objUI) {
			// As a child of the screen, it goes when the screen is destroyed. With no screen, it
			// stays at the root.
			objPopupMessage.transform.parent = objUI.transform;
		}
		uimessage popup = objPopupMessage.GetComponent<uimessage> ();
		// Matches both the untranslated key and its translation.
		if (msg == "PurchaseFailed" || msg == I2.Loc.ScriptLocalization.Get ("PurchaseFailed")) {
			popup.setTextFailed (msg);
		} else {
			popup.setMessage (msg);
		}
	}

	// the bought character is owned and equipped first
	public void buyPlayer (string charName)
	{
		GameSave.instance.charStatus [getCharID (charName)] = 2;
		// An already equipped character keeps its place in the list.
		if (!GameSave.instance.equipListChar.Contains (charName)) {
			GameSave.instance.equipListChar.Insert (0, charName);
		}
		saveRecord ();
	}

	public void buyContinue (int count)
	{
		GameSave.instance.continueCount += count;
		saveRecord ();
	}

	// the premium pack gives 10000 coins, once (a restore or a second code gives nothing more)
	public void unlockPremiumPack ()
	{
		if (!GameSave.instance.hasPremiumPack) {
			GameSave.instance.hasPremiumPack = true;
			GameSave.instance.myCoin += 10000;
		}
		// Saves even when the pack was already owned.
		saveRecord ();
	}

	public void unlockAllChars ()
	{
		// Every slot is marked owned, empty slots included.
		for (int i = 0; i < GameSave.instance.charStatus.Length; i++) {
			GameSave.instance.charStatus [i] = 2;
		}
		saveRecord ();
	}
}
