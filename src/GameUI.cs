using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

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

	public static GameUI GetInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	void FixedUpdate ()
	{
		stateFrame++;
		updateJoystick ();
	}

	// --- joystick: the arrow keys give player 0's stick; Sin(angle) > 0 is right, Cos(angle) > 0 is up (into the screen)
	static void updateJoystick ()
	{
		float x = (Input.GetKey (KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey (KeyCode.LeftArrow) ? 1 : 0);
		float y = (Input.GetKey (KeyCode.UpArrow) ? 1 : 0) - (Input.GetKey (KeyCode.DownArrow) ? 1 : 0);
		if (x != 0 || y != 0) {
			joyAngle [0] = Mathf.Atan2 (x, y);
			joyDist [0] = 100;
		} else {
			joyDist [0] = 0;
		}
	}

	public static void setState (int s)
	{
		prevState = state;
		state = s;
		stateFrame = 0;
	}

	public void showAd () {}
	public void updateCoolDownUI () {}

	public static void CustomLog (string eventName)
	{
		CustomLog (eventName, new Dictionary<string, object> ());
	}

	public static void CustomLog (string eventName, Dictionary<string, object> data)
	{
		Debug.Log ("CustomLog " + eventName);
	}

	public static void doRate () {}
	public static int getCharID (string charName) { return 0; }
	public static int getDraftCost () { return 100; }
	public static int getMaxStarCount () { return 10; }
	public static string getOutfitName (int id) { return "outfit" + id; }
	public static string getWeaponDescription (int id) { return "weapon" + id; }
	public static bool isLocalCoop () { return false; }
	public static void removeOverlay () {}
	public static void saveRecord () {}
	public static void setActive (GameObject obj, bool active) { obj.SetActive (active); }
	public static void setBoss (GameObj obj, string nickName) {}
	public static void setOutfit (GameObject obj, int id) {}
	public static void setOverlay (GameObject obj, string btnName) {}
	public static void updateDiff () {}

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
			objPopupMessage.transform.parent = objUI.transform;
		}
		uimessage popup = objPopupMessage.GetComponent<uimessage> ();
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
		saveRecord ();
	}

	public void unlockAllChars ()
	{
		for (int i = 0; i < GameSave.instance.charStatus.Length; i++) {
			GameSave.instance.charStatus [i] = 2;
		}
		saveRecord ();
	}
}
