using System.Collections;
using UnityEngine;

public class Character : GameObj
{
	public static Player player;

	public Item item;

	public Vector3 grav;
	public Vector3 targetPos;
	public Vector3 euler;
	public Vector3 oldPos;
	public Vector3 steer;
	public Vector3 walkVel;

	public float walkSpeed;
	public float defaultWalkSpeed;
	public float targetDist;
	public float chargeRatioX;
	public float chargeRatioY;
	public float prevGroundHeight;
	public float groundHeight;
	public float baseDamage = 10;
	public float fallPoint;

	public int attackState = S_ATTACK;
	public int dirX = 1;
	public int dirZ;
	public int invFrame;
	public int wakeFrame;
	public int spawnFrame;
	public int aiLockWalkFrame;
	public int aiSuperFrame;
	public int shakeFrame;
	public int shakeDelay;
	public int flashFrame;
	public int delayFrame;
	public int blockLadderFrame;
	public int areaAttackFrame;
	public int areaAttackID;
	public int idleTime = 2;
	public int thinkInterval = 10;
	public int controllerID;
	public int kPressA;
	public int kPressB;
	public int kPressX;
	public int kPressY;
	public int kPressUp;
	public int kPressDown;
	public int kPressAFrame;
	public int kPressBFrame;

	public bool isPlatformer;
	public bool isBlockReady;
	public bool isAI;
	public bool isHuman;
	public bool isAttachCamera;
	public bool canFlip = true;
	public bool isChar = true;
	public bool isOtherPlayer;
	public bool isSpawnTrail;
	public bool lockSteer;

	public string targetID;
	public string ownerID;
	public string grabbedID;
	public string animName;
	public string walkAnim = "walk";
	public string jumpAnim = "jump";
	public string flipAnim = "flip";
	public string carryAnim = "carry";
	public string rideAnim = "ride";
	public string nickName;

	public KeyCode keyLeft = KeyCode.A;
	public KeyCode keyRight = KeyCode.D;
	public KeyCode keyBtnA = KeyCode.J;
	public KeyCode keyBtnB = KeyCode.K;
	public KeyCode keyBtnX = KeyCode.L;
	public KeyCode keyBtnY = KeyCode.I;
	public KeyCode keyBtnUp = KeyCode.W;
	public KeyCode keyBtnDown = KeyCode.S;

	public GameObj targetObj;
	public GameObj objMount;
	public GameObj objPickup;

	public GameObject areaAttack;
	public GameObject objPickupCursor;
	public GameObject objLadder;
	public GameObject[] objLink;
	public Renderer[] render;

	public void doAnim (string anim, float speed = 1f)
	{
	}

	public void setAnimSpeed (string anim, float speed)
	{
	}

	public void snapAngle ()
	{
	}

	public void updateFlash ()
	{
	}

	public void updateDelay ()
	{
	}

	public void updateShake ()
	{
	}

	public void spawnTrail ()
	{
	}

	public void doAIFollow ()
	{
	}

	public bool doPlatformAI ()
	{
		return false;
	}

	public void setWeapon (int weaponID)
	{
	}

	public Player GetMainPlayer ()
	{
		return player;
	}

	public Player GetMyPlayer ()
	{
		return player;
	}

	public void doStand () {}
	public void doCrawl () {}
	public void doClimb () {}
	public void doWalk () {}
	public void doCrawlTo () {}
	public void doJump () {}
	public void doAttack () {}
	public void doLowAttack () {}
	public void doJumpAttack () {}
	public void doCombo () {}
	public void doAirCombo () {}
	public void doAirSuper () {}
	public void doSuper () {}
	public void doCharge () {}
	public void doGesture () {}
	public void doAirGesture () {}
	public void doDie () {}
	public void doHurt () {}
	public void doFall () {}
	public void doGrabbed () {}
	public void doGrab () {}
	public void doTrail () {}
	public void doBlock () {}
	public void doSplat () {}
	public void doRebound () {}
	public void doPickup () {}
	public void doCarry () {}
	public void doCarryTo () {}
	public void doThrow () {}
	public void doSword () {}
	public void doPole () {}
	public void doGun () {}
	public void doRocket () {}
	public void doDog () {}
	public void doDogAttack () {}
	public void doBike () {}
	public void doTank () {}
}
