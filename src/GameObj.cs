using System.Collections;
using UnityEngine;

public class GameObj : MonoBehaviour
{
	// --- states: S_* and ST_* below AIWALK; every AI state in [AIWALK, AIWALK + 1000)
	public const int S_STAND = 1;
	public const int S_WALKTO = 2;
	public const int S_CRAWL = 3;
	public const int S_CRAWLTO = 4;
	public const int S_CLIMB = 5;
	public const int S_JUMP = 6;
	public const int S_DOUBLEJUMP = 7;
	public const int S_DROP = 8;
	public const int S_FLYKICKFORWARD = 9;
	public const int S_ATTACK = 10;
	public const int S_LOWATTACK = 11;
	public const int S_JUMPATTACK = 12;
	public const int S_COMBO = 13;
	public const int S_AIRCOMBO = 14;
	public const int S_SUPER = 15;
	public const int S_AIRSUPER = 16;
	public const int S_CHARGE = 17;
	public const int S_GESTURE = 18;
	public const int S_AIRGESTURE = 19;
	public const int S_HURT = 20;
	public const int S_FALL = 21;
	public const int S_FLY = 22;
	public const int S_DIE = 23;
	public const int S_GRAB = 24;
	public const int S_GRABBED = 25;
	public const int S_THROW = 26;
	public const int S_TRAIL = 27;
	public const int S_BLOCK = 28;
	public const int S_SPLAT = 29;
	public const int S_REBOUND = 30;
	public const int S_PICKUP = 31;
	public const int S_CARRY = 32;
	public const int S_CARRYTO = 33;

	public const int ST_SWORD = 100;
	public const int ST_POLE = 101;
	public const int ST_GUN = 102;
	public const int ST_ROCKET = 103;
	public const int ST_DOG = 104;
	public const int ST_DOGATTACK = 105;
	public const int ST_BIKE = 106;
	public const int ST_TANK = 107;
	public const int ST_SETWEAPON = 200;	// 200 .. 220: setWeapon(0 .. 20)

	public const int AIWALK = 1000;
	public const int AIIDLE = 1999;	// in the AI range too: doAI runs the idle wait from its first frame
	public const int AIJUMP = 1001;
	public const int AIJUMPFORWARD = 1002;
	public const int AIDOUBLEJUMP = 1003;
	public const int AIROLL = 1004;
	public const int AIBVULCRUX = 1005;
	public const int AI_RUMBLEINTRO = 1010;
	public const int AI_DOUBLEJUMPFORWARD = 1011;
	public const int AI_BIKE = 1012;
	public const int AI_AIRCOMBO = 1013;
	public const int AI_AIRGESTURE = 1014;
	public const int AI_AIRSUPER = 1015;
	public const int AI_SHORTJUMP = 1016;
	public const int AI_SOMERSAULT = 1017;
	public const int AI_GRAB = 1018;
	public const int AI_CARRY = 1019;
	public const int AI_TRASHVIGILANTE = 1100;
	public const int AI_TRASHJUMPER = 1110;
	public const int AI_TRASHSHOOTER = 1120;
	public const int AI_BROCK = 1130;
	public const int AI_BERFA = 1140;
	public const int AI_MACABRE = 1150;
	public const int AI_EAGLEWAIT = 1160;
	public const int AI_EAGLEINTRO = 1161;
	public const int AI_EAGLE = 1162;
	public const int AI_MIDSHOOTER = 1170;
	public const int AI_RAVEN = 1180;	// and AI_RAVEN + 1
	public const int AI_BEARWOLF = 1190;
	public const int AI_LORD = 1200;
	public const int AI_MIDBOSS = 1210;
	public const int AI_MIDJUMPER = 1220;
	public const int AI_NAMELESS = 1230;
	public const int AI_SHMEENIS = 1240;
	public const int AI_HANGER = 1250;
	public const int AI_JACOB = 1260;
	public const int AI_MESSENGER = 1270;
	public const int AI_ENVOY = 1280;
	public const int AI_CRUSHINATOR = 1290;
	public const int AI_SPONGEBOB = 1300;
	public const int AI_DONATELLO = 1310;
	public const int AI_SMITHINTRO = 1320;
	public const int AI_SMITH = 1321;

	public static int nextObjectID = 0;

	/// <summary>
	/// Change it through setState so stateFrame restarts with it.
	/// </summary>
	public int state;
	public int stateFrame;
	public int defaultState = S_STAND;
	public int introState;
	public int endFrame;
	public int hurtFrame;
	public int teamID;	// 0 the enemies, 1 the players and their allies (Player.cs: team 1 AI never idles and keeps up)
	public float fallDamage;	// damage taken on landing from a throw (S_FLY)

	public Vector3 pos;
	public Vector3 vel;
	public Vector3 velDamp = new Vector3 (1, 1, 1);
	public Vector3 spawnPos;
	public Vector3 hurtImpact = new Vector3 (0.1f, 0.2f, 0);	// knock-back taken when hit: x push, y lift

	public float angle;
	public float targetAngle;
	public float hp = 100;
	public float damage;

	public bool isBoss;
	public bool isIdle;
	public bool isInvFall;	// hits never knock it down

	public string objectID;
	public string grabberID;

	public GameObj enemyLeft;
	public GameObj enemyRight;
	public CameraBound camBound;
	public CharacterController control;
	public Wave wave;
	public GameObject objSwoosh1;

	public virtual void Start ()
	{
		// --- an object keeps the id its spawner gave it; others get their name and a number
		if (string.IsNullOrEmpty (objectID) || (MapManager.objectMap [objectID] != null && MapManager.objectMap [objectID] != (object)this)) {
			// Static and only ever increasing, shared by all objects. Example: "Fireball(Clone)"
			// becomes "Fireball_4".
			nextObjectID++;
			objectID = name.Replace ("(Clone)", "") + "_" + nextObjectID;
		}
		MapManager.objectMap [objectID] = this;
		// Both come from the transform as it is at Start, so a position set before Start is the
		// spawn point.
		spawnPos = pos = transform.position;
	}

	public virtual void OnDestroy ()
	{
		// Removes the entry only while it still points to this object, so an object that took over
		// the id stays registered.
		if (objectID != null && MapManager.objectMap [objectID] == (object)this) {
			MapManager.objectMap.Remove (objectID);
		}
	}

	public void setState (int s)
	{
		// Calling it with the current state restarts the frame count too.
		state = s;
		stateFrame = 0;
	}

	// --- shares this object's state with the other players of the room
	public void sendAction ()
	{
		if (GameUI.isMulti) {
			// Event code 1. Receivers must read the array in this order. The false sends it
			// unreliably, so an update can be lost.
			PhotonNetwork.RaiseEvent (1, new object[] { objectID, state, pos, vel, angle, hp, teamID }, false, RaiseEventOptions.Default);
		}
	}
}
