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
	public GameObject[] objLink = new GameObject[0];
	public Renderer[] render;
	public GameObject objWeapon;	// the weapon held or ridden (setWeapon)
	public int weaponUses;

	const int FALL_POINTS = 3;	// hits in a row that knock a fighter down
	float animSpeed = 1;
	bool hitDone;	// the current move has landed its hit
	bool wasIdle;
	int landFrame;
	int swingFrame;
	int areaHitID;
	ArrayList areaHitList = new ArrayList ();

	void Awake ()
	{
		item = new Item (name.Replace ("(Clone)", ""));
		nickName = item.displayName;
		defaultWalkSpeed = walkSpeed = item.walkSpeed;
		baseDamage = item.baseDamage;
		control = GetComponent<CharacterController> ();
		// --- the hit box that the AI's jumps resize
		if (!GetComponent<BoxCollider> ()) {
			BoxCollider box = gameObject.AddComponent<BoxCollider> ();
			box.isTrigger = true;
			box.center = new Vector3 (0, 1, 0);
			box.size = new Vector3 (1, 2, 0.5f);
		}
	}

	public override void Start ()
	{
		base.Start ();
		control = GetComponent<CharacterController> ();
		render = GetComponentsInChildren<MeshRenderer> ();
		spawnFrame = Common.FrameCount ();
		camBound = CameraBound.current;
		isPlatformer = isPlatformer || GameUI.mapID == 1;
		fallPoint = FALL_POINTS;
		grav.y = -0.01f;
		dirX = transform.eulerAngles.y >= 180 ? -1 : 1;
		angle = transform.eulerAngles.y / 180 * Mathf.PI;
		// --- the player's fighter is human, on the players' team 1; the others are AI, waiting idle until a player comes near
		isAI = !isHuman && !isOtherPlayer;
		if (isAI) {
			defaultState = item.aiList [0];
		} else {
			teamID = 1;
			defaultState = S_STAND;
		}
		if (isHuman && !player) {
			player = this as Player;
		}
		if (state == 0) {
			setState (isAI ? AIIDLE : defaultState);
		}
	}

	// --- what the animations' events do: a fighter shown again after idling, the grab of AI_GRAB (standing still),
	// the kick of the AI's jumps once their pose is released, the area attack
	void LateUpdate ()
	{
		if (wasIdle && !isIdle) {
			showMeshes (true);
		}
		wasIdle = isIdle;
		if (state >= AIWALK && stateFrame == 1) {
			hitDone = false;
		}
		if (state == AI_GRAB) {
			vel.x = vel.z = 0;
		}
		if (state == AI_GRAB && stateFrame >= 15) {
			aiGrab ();
		}
		if ((state == AIJUMP || state == AIJUMPFORWARD || state == AI_SHORTJUMP || state == AIDOUBLEJUMP || state == AI_DOUBLEJUMPFORWARD) && animSpeed > 0 && !hitDone) {
			hitFront (1.3f, baseDamage, false);
		}
		if (areaAttack && areaAttack.activeSelf) {
			hitArea ();
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.name.StartsWith ("ladder")) {
			objLadder = other.gameObject;
		}
	}

	void OnTriggerExit (Collider other)
	{
		if (other.gameObject == objLadder) {
			objLadder = null;
		}
	}

	// --- animation
	public void doAnim (string anim, float speed = 1f)
	{
		Animation a = GetComponent<Animation> ();
		if (!a || string.IsNullOrEmpty (anim)) {
			return;
		}
		if (!a.IsPlaying (anim)) {
			a.Play (anim);
		}
		a [anim].speed = speed;
		animName = anim;
		animSpeed = speed;
	}

	public void setAnimSpeed (string anim, float speed)
	{
		Animation a = GetComponent<Animation> ();
		if (a && !string.IsNullOrEmpty (anim)) {
			a [anim].speed = speed;
		}
		if (anim == animName) {
			animSpeed = speed;
		}
	}

	void showMeshes (bool show)
	{
		for (int i = 0; render != null && i < render.Length; i++) {
			if (render [i]) {
				render [i].enabled = show;
			}
		}
	}

	// --- faces left or right: an AI along its bearing, a human along dirX
	public void snapAngle ()
	{
		face (isAI ? (Mathf.Sin (angle) < 0 ? -1 : 1) : dirX);
	}

	void face (int dir)
	{
		dirX = dir;
		angle = dir * Mathf.PI * 0.5f;
		transform.eulerAngles = new Vector3 (0, dir * 90, 0);
	}

	public void updateFlash ()
	{
		flashFrame--;
		for (int i = 0; render != null && i < render.Length; i++) {
			if (render [i]) {
				render [i].enabled = flashFrame <= 0 || flashFrame % 4 < 2;
			}
		}
	}

	// --- hit stop: the fighter and its animation hold still
	public void updateDelay ()
	{
		delayFrame--;
		Animation a = GetComponent<Animation> ();
		if (a && !string.IsNullOrEmpty (animName)) {
			a [animName].speed = delayFrame > 0 ? 0 : animSpeed;
		}
	}

	// --- shaking in place after a hit
	public void updateShake ()
	{
		shakeFrame--;
		transform.position = pos + new Vector3 (shakeFrame % 2 == 0 ? 0.05f : -0.05f, 0, 0);
		if (shakeFrame <= 0) {
			transform.position = pos;
		}
	}

	// --- an after-image of the fighter's mesh
	public void spawnTrail ()
	{
		if (render == null || render.Length == 0 || !render [0]) {
			return;
		}
		GameObject trail = Instantiate (render [0].gameObject, render [0].transform.position, render [0].transform.rotation);
		trail.transform.localScale = transform.localScale;
		if (MapManager.rootRoom) {
			trail.transform.parent = MapManager.rootRoom.transform;
		}
		Destroy (trail, 0.3f);
	}

	public Player GetMainPlayer ()
	{
		if (player) {
			return player;
		}
		for (int i = 0; i < GameUI.playerList.Count; i++) {
			Player p = GameUI.playerList [i] as Player;
			if (p) {
				return p;
			}
		}
		return null;
	}

	public Player GetMyPlayer ()
	{
		return player;
	}

	// --- moves

	bool grounded ()
	{
		return control && control.isGrounded;
	}

	// --- the first frame of a move: its animation from the start, no steering
	void begin (string anim)
	{
		Animation a = GetComponent<Animation> ();
		if (a && !string.IsNullOrEmpty (anim)) {
			a.Play (anim);
			a [anim].speed = 1;
		}
		animName = anim;
		animSpeed = 1;
		steer = Vector3.zero;
		canFlip = false;
		lockSteer = false;
		isSpawnTrail = false;
		hitDone = false;
		landFrame = 0;
	}

	// --- the move is over: back to the default state
	void finish ()
	{
		steer = Vector3.zero;
		canFlip = true;
		isSpawnTrail = false;
		grav.y = -0.01f;
		setState (defaultState);
		sendAction ();
	}

	void walkSteer (float ratio)
	{
		if (isHuman) {
			steer = new Vector3 (walkSpeed * ratio, 0, walkSpeed * ratio * 0.8f);
			canFlip = true;
		}
	}

	// --- heads for p at speed, facing the way it goes; true once there
	bool moveToward (Vector3 p, float speed)
	{
		float dx = p.x - pos.x;
		float dz = isPlatformer ? 0 : p.z - pos.z;
		float d = Common.getDist (dx, dz);
		if (d < speed * 2) {
			vel.x = vel.z = 0;
			return true;
		}
		vel.x = dx / d * speed;
		vel.z = dz / d * speed;
		if (Mathf.Abs (dx) > 0.01f) {
			face (dx > 0 ? 1 : -1);
		}
		return false;
	}

	GameObj heldObj ()
	{
		return grabbedID != null ? MapManager.objectMap [grabbedID] as GameObj : null;
	}

	// --- lets go of what it holds
	void dropHeld ()
	{
		GameObj held = heldObj ();
		grabbedID = null;
		if (held && held.grabberID == objectID) {
			held.grabberID = null;
			if (held.state == S_GRABBED) {
				held.setState (S_FALL);
			}
		}
	}

	void carryOverhead (GameObj held)
	{
		held.pos = transform.position + Vector3.up * 2.2f * transform.localScale.y;
		held.transform.position = held.pos;
		held.transform.eulerAngles = transform.eulerAngles;
	}

	// --- hits the objects of other teams in front (along the facing) within reach on the ground (as the AI measures its ranges); returns how many
	public int hitFront (float reach, float dmg, bool knockDown)
	{
		int hits = 0;
		foreach (object o in new ArrayList (MapManager.objectMap.Values)) {
			GameObj t = o as GameObj;
			if (!t || t == this || t.teamID == teamID || t.hp <= 0) {
				continue;
			}
			Vector3 d = t.transform.position - pos;
			if (Vector3.Dot (d, transform.forward) < -0.3f || Common.getDist (d.x, d.z) > reach || Mathf.Abs (d.y) > 1.8f) {
				continue;
			}
			if (hurt (t, dmg, knockDown)) {
				hits++;
			}
		}
		if (hits > 0) {
			hitDone = true;
			delayFrame = 3;
			aiLockWalkFrame = Common.FrameCount () + 30;
			Common.PlaySound ("hit1");
		}
		return hits;
	}

	// --- the area attack hits each object once per areaAttackID
	void hitArea ()
	{
		if (areaHitID != areaAttackID) {
			areaHitID = areaAttackID;
			areaHitList.Clear ();
		}
		foreach (object o in new ArrayList (MapManager.objectMap.Values)) {
			GameObj t = o as GameObj;
			if (t && t != this && t != objMount && t.teamID != teamID && t.hp > 0 && !areaHitList.Contains (t) && Common.getDist3 (t.transform.position + Vector3.up - areaAttack.transform.position) < 1.5f) {
				areaHitList.Add (t);
				hurt (t, baseDamage, true);
			}
		}
	}

	// --- one hit on t: hp drops by dmg; it is hurt, knocked down (a heavy hit, a hit in the air or
	// too many in a row) or dies; its invulnerable frames and a block facing the hit protect it (a blocked shot just goes)
	public bool hurt (GameObj t, float dmg, bool knockDown, GameObj shot = null)
	{
		Character c = t as Character;
		int push = t.transform.position.x < (shot ? shot.pos : pos).x ? -1 : 1;
		if (c) {
			if (c.invFrame > Common.FrameCount () || c.state == S_DIE) {
				return false;
			}
			bool blockNow = c.isBlockReady && c.isAI && c.state >= AIWALK && c.grounded () && Common.Rnd (100, c) < 30;
			if ((c.state == S_BLOCK && c.dirX == -push) || blockNow) {
				c.isBlockReady = false;
				c.face (-push);
				c.setState (S_BLOCK);
				c.shakeFrame = 4;
				c.sendAction ();
				if (!shot) {
					setState (S_REBOUND);
				}
				return false;
			}
		}
		t.hp -= dmg;
		t.hurtFrame = Common.FrameCount ();
		if (!c) {
			if (t.hp <= 0 && MapManager.GetInstance ()) {
				MapManager.GetInstance ().removeObject (t);
			}
			return true;
		}
		c.shakeFrame = 5;
		if (c.objWeapon) {
			Destroy (c.objWeapon);
		}
		if (c.state == S_GRABBED && c.grabberID == objectID && c.hp > 0) {
			return true;
		}
		c.fallPoint--;
		c.face (-push);
		c.grav.y = -0.01f;
		if (c.hp <= 0) {
			c.hp = 0;
			c.setState (S_DIE);
			c.vel = new Vector3 (push * 0.1f, 0.2f, 0);
		} else if (!c.isInvFall && (knockDown || c.fallPoint <= 0 || !c.grounded ())) {
			c.setState (S_FALL);
			c.vel = new Vector3 (push * c.hurtImpact.x * 1.5f, c.hurtImpact.y, 0);
		} else {
			c.setState (S_HURT);
			c.vel.x = push * c.hurtImpact.x;
		}
		if (c.state != S_GRABBED) {
			c.dropHeld ();
			c.grabberID = null;
		}
		c.sendAction ();
		return true;
	}

	// --- the end of AI_GRAB's animation (a grab on the spot): the target in reach on the ground (the AIs grab from up to 3) is held, or the AI goes on
	void aiGrab ()
	{
		Character t = targetObj as Character;
		if (t && t.hp > 0 && t.grabberID == null && !t.isInvFall && t.invFrame <= Common.FrameCount () && Common.getDist (t.pos.x - pos.x, t.pos.z - pos.z) < 3f && Mathf.Abs (t.pos.y - pos.y) < 1f) {
			t.dropHeld ();
			t.grabberID = objectID;
			t.setState (S_GRABBED);
			t.sendAction ();
			grabbedID = t.objectID;
			setState (S_GRAB);
		} else {
			setState (defaultState);
		}
		sendAction ();
	}

	// --- AI helpers

	// --- no target: an ally walks after its owner or the main player, the others wait
	public void doAIFollow ()
	{
		GameObj leader = ownerID != null ? MapManager.objectMap [ownerID] as GameObj : null;
		if (!leader || leader.teamID != teamID) {
			leader = GetMainPlayer ();
		}
		vel.x = vel.z = 0;
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (leader && leader != this && leader.teamID == teamID && leader.hp > 0 && Common.getDist (leader.pos.x - pos.x, leader.pos.z - pos.z) > 2.5f) {
			moveToward (leader.pos, walkSpeed);
			doAnim (walkAnim);
			return;
		}
		doAnim (item.idleAnim);
	}

	// --- on platform levels: jumps up to a target on a higher floor; true when it takes over
	public bool doPlatformAI ()
	{
		if (!isPlatformer || !targetObj || !grounded ()) {
			return false;
		}
		if (targetObj.pos.y > pos.y + 2f && Mathf.Abs (targetObj.pos.x - pos.x) < 5f && Common.Rnd (100, this) < 10) {
			face (targetObj.pos.x > pos.x ? 1 : -1);
			setState (AIJUMP);
			vel.x = dirX * defaultWalkSpeed * 1.2f * GameUI.aiJumpSpeedRatio;
			sendAction ();
			return true;
		}
		return false;
	}

	// --- a human's buttons where it stands, walks or crawls: A attacks (or picks up), B jumps, down crawls
	void humanInput ()
	{
		if (stateFrame % 10 == 1) {
			findPickup ();
		}
		if (Common.FrameCount () <= GameUI.blockAttackFrame) {
			return;
		}
		if (kPressA == 1) {
			if (objPickup) {
				setState (S_PICKUP);
			} else {
				setState (kPressDown > 0 ? S_LOWATTACK : attackState);
			}
			sendAction ();
		} else if (kPressB == 1) {
			setState (S_JUMP);
			sendAction ();
		} else if (kPressDown > 0 && state != S_CRAWL) {
			setState (S_CRAWL);
		}
	}

	// --- the item in reach that A would pick up (the P cursor shows it): one lying where it fell (S_STAND)
	void findPickup ()
	{
		objPickup = null;
		foreach (object o in MapManager.objectMap.Values) {
			GameObj g = o as GameObj;
			if (!g || g is Character || g.grabberID != null || g.state != S_STAND) {
				continue;
			}
			Vector3 d = g.transform.position - pos;
			if (Mathf.Abs (d.x) < 1.2f && Mathf.Abs (d.z) < 0.8f && Mathf.Abs (d.y) < 1f) {
				objPickup = g;
			}
		}
	}

	// --- the state handlers

	public void doStand ()
	{
		if (stateFrame == 1) {
			steer = Vector3.zero;
			canFlip = true;
			grav.y = -0.01f;
		}
		if (grounded ()) {
			vel.y = -0.1f;
		} else if (stateFrame > 2) {
			setState (S_DROP);
			return;
		}
		if (!isHuman) {
			vel.x = vel.z = 0;
			doAnim (item.idleAnim);
			if (defaultState != S_STAND && stateFrame > 30) {
				finish ();
			}
			return;
		}
		walkSteer (1);
		doAnim (Common.getDist (vel.x, vel.z) > 0.01f ? walkAnim : item.idleAnim);
		humanInput ();
	}

	// --- S_WALKTO: walks to targetPos (a human's stick takes over)
	public void doWalk ()
	{
		if (stateFrame == 1) {
			begin (walkAnim);
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (moveToward (targetPos, walkSpeed) || stateFrame > 600 || (isHuman && GameUI.joyDist [controllerID] > 10)) {
			finish ();
		}
	}

	public void doCrawl ()
	{
		if (stateFrame == 1) {
			begin ("crawl");
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		walkSteer (0.5f);
		doAnim ("crawl", Common.getDist (vel.x, vel.z) * 15f);
		if (isHuman) {
			if (kPressA == 1 && Common.FrameCount () > GameUI.blockAttackFrame) {
				setState (S_LOWATTACK);
				sendAction ();
			} else if (kPressDown == 0) {
				finish ();
			}
		} else if (stateFrame > 60) {
			finish ();
		}
	}

	public void doCrawlTo ()
	{
		if (stateFrame == 1) {
			begin ("crawl");
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (moveToward (targetPos, walkSpeed * 0.5f) || stateFrame > 600) {
			finish ();
		}
	}

	// --- up or down the ladder with the stick; off at the top, at the bottom, or with a jump
	public void doClimb ()
	{
		if (stateFrame == 1) {
			begin ("climb");
			grav = Vector3.zero;
			if (objLadder) {
				pos.x = objLadder.transform.position.x;
				transform.position = pos;
			}
		}
		if (!objLadder) {
			finish ();
			return;
		}
		float up = GameUI.joyDist [controllerID] > 10 ? Mathf.Cos (GameUI.joyAngle [controllerID]) : 0;
		vel = new Vector3 (0, up * 0.06f, 0);
		setAnimSpeed ("climb", Mathf.Abs (up));
		bool top = up > 0 && pos.y >= objLadder.transform.position.y;
		if (top || (up < 0 && stateFrame > 5 && grounded ()) || kPressB == 1) {
			blockLadderFrame = Common.FrameCount () + 20;
			vel.y = 0;
			if (kPressB == 1) {
				grav.y = -0.01f;
				setState (S_JUMP);
			} else {
				finish ();
			}
		}
	}

	// --- S_JUMP, S_DROP (off a ledge), S_DOUBLEJUMP and S_FLYKICKFORWARD: in the air until it lands
	public void doJump ()
	{
		if (stateFrame == 1) {
			begin (state == S_DOUBLEJUMP ? flipAnim : jumpAnim);
			prevGroundHeight = groundHeight;
			grav.y = item.jumpGravY;
			if (state == S_JUMP) {
				vel.y = item.jumpVelY;
			} else if (state == S_DOUBLEJUMP) {
				vel.y = item.jumpVelY * 0.7f;
			} else if (state == S_FLYKICKFORWARD) {
				vel.y = item.jumpVelY * 0.5f;
				vel.x = dirX * 0.2f;
				damage = baseDamage * 1.5f;
			}
		}
		if (state == S_FLYKICKFORWARD) {
			if (!hitDone) {
				hitFront (1.2f, damage, true);
			}
		} else {
			walkSteer (1);
		}
		if (isHuman && stateFrame > 3) {
			if (kPressB == 1 && state == S_JUMP) {
				setState (S_DOUBLEJUMP);
				sendAction ();
				return;
			}
			if (kPressA == 1) {
				setState (S_JUMPATTACK);
				sendAction ();
				return;
			}
		}
		if (stateFrame > 1 && grounded ()) {
			finish ();
		}
	}

	// --- a plain move on the ground: the hit at hitAt, over at endAt
	void groundMove (string anim, int hitAt, int endAt, float reach, float ratio, bool knockDown)
	{
		if (stateFrame == 1) {
			begin (anim);
			damage = baseDamage * ratio;
			vel.x = vel.z = 0;
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (stateFrame == hitAt) {
			hitFront (reach, damage, knockDown);
		}
		if (stateFrame >= endAt) {
			finish ();
		}
	}

	public void doAttack ()
	{
		groundMove ("attack", 6, 18, item.aiAttackRange.x + 0.3f, 1, false);
		// --- A again chains the next punch
		if (isHuman && kPressA == 1 && stateFrame > 8 && state == attackState) {
			setState (attackState);
			sendAction ();
		}
	}

	public void doLowAttack ()
	{
		groundMove ("lowattack", 8, 24, item.aiAttackRange.x + 0.2f, 0.8f, true);
	}

	// --- a kick in the air; from the ground it hops first
	public void doJumpAttack ()
	{
		if (stateFrame == 1) {
			begin ("jumpattack");
			damage = baseDamage * 1.2f;
			if (grounded ()) {
				vel.y = item.jumpVelY * 0.8f;
				grav.y = item.jumpGravY;
			}
		}
		walkSteer (1);
		if (!hitDone && stateFrame > 2) {
			hitFront (1.3f, damage, false);
		}
		if ((stateFrame > 2 && grounded ()) || stateFrame > 120) {
			finish ();
		}
	}

	// --- five quick hits, the last knocks down
	public void doCombo ()
	{
		groundMove ("combo", 0, 40, 0, 0.6f, false);
		if (state == S_COMBO) {
			vel.x = dirX * 0.02f;
			if (stateFrame % 6 == 0 && stateFrame <= 30) {
				hitFront (1.8f, damage, stateFrame == 30);
			}
		}
	}

	public void doAirCombo ()
	{
		if (stateFrame == 1) {
			begin ("aircombo");
			damage = baseDamage * 0.6f;
			grav.y = -0.008f;
			vel.y = Mathf.Max (vel.y, 0.1f);
		}
		if (stateFrame % 6 == 0 && stateFrame <= 24) {
			hitFront (1.6f, damage, stateFrame == 24);
		}
		if ((stateFrame > 2 && grounded ()) || stateFrame > 150) {
			finish ();
		}
	}

	// --- the super: invulnerable, one wide heavy hit that reaches as far as the AIs use it from; the AI waits a while for the next
	public void doSuper ()
	{
		if (stateFrame == 1) {
			invFrame = Common.FrameCount () + 40;
			Common.PlaySound ("super");
		}
		groundMove ("super", 15, 40, 7, 3, true);
		if (stateFrame == 0 && isAI) {
			aiSuperFrame = Common.FrameCount () + 300;
		}
	}

	// --- the air super: hangs in the air, strikes, drops
	public void doAirSuper ()
	{
		if (stateFrame == 1) {
			begin ("airsuper");
			damage = baseDamage * 3;
			invFrame = Common.FrameCount () + 40;
			vel = Vector3.zero;
			grav = Vector3.zero;
			Common.PlaySound ("super");
		}
		if (stateFrame == 15) {
			hitFront (3, damage, true);
			grav.y = -0.02f;
		}
		if ((stateFrame > 15 && grounded ()) || stateFrame > 150) {
			if (isAI) {
				aiSuperFrame = Common.FrameCount () + 300;
			}
			finish ();
		}
	}

	// --- the charge released: a rush forward that knocks down; where it is the ball attack, a shot at its end
	public void doCharge ()
	{
		if (stateFrame == 1) {
			begin ("charge");
			damage = baseDamage * 2;
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (stateFrame < 20) {
			vel.x = dirX * 0.25f;
			vel.z = 0;
			if (!hitDone) {
				hitFront (1.2f, damage, true);
			}
		} else if (stateFrame == 20 && item.aiBallAttack == S_CHARGE) {
			shoot ();
		} else if (stateFrame >= 30) {
			finish ();
		}
	}

	// --- the gesture: a shot along the facing
	public void doGesture ()
	{
		groundMove ("gesture", 0, 30, 0, 1.5f, false);
		if (stateFrame == 12) {
			shoot ();
		}
	}

	// --- the ball attack's shot: from the chest along the facing, of this fighter's team, for 40 frames
	void shoot ()
	{
		Fireball shot = new GameObject ("fireball").AddComponent<Fireball> ();
		shot.transform.position = pos + Vector3.up;
		if (MapManager.rootRoom) {
			shot.transform.parent = MapManager.rootRoom.transform;
		}
		shot.vel = transform.forward * 0.25f;
		shot.teamID = teamID;
		shot.damage = damage;
		shot.endFrame = 40;
		shot.shooter = this;
	}

	public void doAirGesture ()
	{
		if (stateFrame == 1) {
			begin ("airgesture");
			damage = baseDamage * 1.5f;
			grav.y = -0.008f;
		}
		if (stateFrame == 10) {
			shoot ();
		}
		if ((stateFrame > 2 && grounded ()) || stateFrame > 150) {
			finish ();
		}
	}

	public void doHurt ()
	{
		if (stateFrame == 1) {
			begin ("hurt");
		}
		vel.x *= 0.8f;
		vel.z = 0;
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (stateFrame >= 20) {
			finish ();
		}
	}

	// --- S_FALL and S_FLY: knocked off its feet, lies a while, gets up (a thrown one splats)
	public void doFall ()
	{
		if (stateFrame == 1) {
			begin (state == S_FLY ? "fly" : "fall");
			grav.y = -0.015f;
		}
		invFrame = Common.FrameCount () + 2;
		if (stateFrame > 2 && grounded ()) {
			vel.x *= 0.7f;
			vel.z = 0;
			vel.y = -0.1f;
			if (state == S_FLY) {
				hp -= fallDamage;
				fallDamage = 0;
			}
			if (hp <= 0) {
				hp = 0;
				setState (S_DIE);
				return;
			}
			if (state == S_FLY) {
				setState (S_SPLAT);
				return;
			}
			if (landFrame == 0) {
				landFrame = stateFrame;
				doAnim ("down");
			}
		}
		if ((landFrame > 0 && stateFrame > landFrame + 40) || stateFrame > 300) {
			getUp ();
		}
	}

	void getUp ()
	{
		fallPoint = FALL_POINTS;
		wakeFrame = Common.FrameCount ();
		invFrame = Common.FrameCount () + 20;
		finish ();
	}

	public void doSplat ()
	{
		if (stateFrame == 1) {
			begin ("splat");
			vel.x = vel.z = 0;
		}
		invFrame = Common.FrameCount () + 2;
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (stateFrame >= 50) {
			getUp ();
		}
	}

	// --- bounced back off a block
	public void doRebound ()
	{
		if (stateFrame == 1) {
			begin ("rebound");
			vel.x = -dirX * 0.1f;
		}
		vel.x *= 0.85f;
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (stateFrame >= 15) {
			finish ();
		}
	}

	public void doBlock ()
	{
		if (stateFrame == 1) {
			begin ("block");
			vel.z = 0;
		}
		vel.x *= 0.8f;
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (stateFrame >= 25) {
			finish ();
		}
	}

	// --- down: it blinks and an AI leaves the fight; a player's fighter waits to be revived
	public void doDie ()
	{
		if (stateFrame == 1) {
			begin ("die");
			grav.y = -0.015f;
			dropHeld ();
			Common.PlaySound ("die");
		}
		invFrame = Common.FrameCount () + 2;
		if (stateFrame > 2 && grounded ()) {
			vel.x *= 0.7f;
			vel.z = 0;
			vel.y = -0.1f;
		}
		if (stateFrame == 60) {
			flashFrame = 30;
		}
		if (stateFrame == 90 && isAI) {
			if (MapManager.GetInstance ()) {
				MapManager.GetInstance ().removeObject (this);
			} else {
				Destroy (gameObject);
			}
		}
	}

	// --- held by grabberID; free when the grabber lets go
	public void doGrabbed ()
	{
		GameObj grabber = grabberID != null ? MapManager.objectMap [grabberID] as GameObj : null;
		if (stateFrame == 1) {
			begin ("grabbed");
			vel = grav = Vector3.zero;
		}
		int s = grabber ? grabber.state : 0;
		if (!grabber || grabber.hp <= 0 || (s != S_GRAB && s != S_THROW && s != S_PICKUP && s != S_CARRY && s != S_CARRYTO && s != AI_CARRY) || stateFrame > 300) {
			grabberID = null;
			setState (S_FALL);
		}
	}

	// --- holds the grabbed one in front: an AI throws it after a while, a human with B
	public void doGrab ()
	{
		GameObj held = heldObj ();
		if (stateFrame == 1) {
			begin ("grab");
			vel.x = vel.z = 0;
		}
		if (!held || held.state != S_GRABBED || held.grabberID != objectID) {
			grabbedID = null;
			finish ();
			return;
		}
		held.pos = transform.position + new Vector3 (dirX * 0.8f, 0, 0);
		held.transform.position = held.pos;
		if (isAI ? stateFrame == 20 : (kPressB == 1 || stateFrame > 60)) {
			setState (S_THROW);
			sendAction ();
		} else if (isHuman && kPressA == 1) {
			hurt (held, baseDamage * 0.5f, false);
		}
	}

	public void doPickup ()
	{
		if (stateFrame == 1) {
			begin ("pickup");
			vel.x = vel.z = 0;
		}
		if (!objPickup || objPickup.grabberID != null) {
			finish ();
			return;
		}
		if (stateFrame == 10) {
			grabbedID = objPickup.objectID;
			objPickup.grabberID = objectID;
			objPickup.setState (S_GRABBED);
			objPickup = null;
			Destroy (objPickupCursor);
			setState (isAI ? AI_CARRY : S_CARRY);
			sendAction ();
		}
	}

	// --- the held object overhead while walking with it; null (and back to default) when it is gone
	GameObj carryStep ()
	{
		GameObj held = heldObj ();
		if (stateFrame == 1) {
			begin (carryAnim);
		}
		if (!held) {
			finish ();
			return null;
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		carryOverhead (held);
		return held;
	}

	// --- walks with the held object overhead; A or B throws it
	public void doCarry ()
	{
		if (!carryStep ()) {
			return;
		}
		walkSteer (0.8f);
		doAnim (carryAnim, Common.getDist (vel.x, vel.z) * 15f);
		if (isHuman ? (kPressA == 1 || kPressB == 1) : stateFrame > 60) {
			setState (S_THROW);
			sendAction ();
		}
	}

	// --- carries it to targetPos, then throws it
	public void doCarryTo ()
	{
		if (!carryStep ()) {
			return;
		}
		if (moveToward (targetPos, walkSpeed * 0.8f) || stateFrame > 600) {
			setState (S_THROW);
			sendAction ();
		}
	}

	// --- a fighter flies off and splats; an item lands ahead, striking what is there
	public void doThrow ()
	{
		GameObj held = heldObj ();
		if (stateFrame == 1) {
			begin ("throw");
			vel.x = vel.z = 0;
		}
		if (held && stateFrame < 8) {
			carryOverhead (held);
		}
		if (held && stateFrame == 8) {
			grabbedID = null;
			held.grabberID = null;
			Character c = held as Character;
			if (c) {
				c.pos = transform.position + new Vector3 (dirX, 1.5f, 0);
				c.transform.position = c.pos;
				c.fallDamage = baseDamage * 2;
				c.setState (S_FLY);
				c.vel = new Vector3 (dirX * 0.25f, 0.15f, 0);
				c.sendAction ();
			} else {
				held.pos = pos + new Vector3 (dirX * 2, 0, 0);
				held.transform.position = held.pos;
				held.setState (S_STAND);
				hitFront (3, baseDamage * 1.5f, true);
			}
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (stateFrame >= 20) {
			finish ();
		}
	}

	// --- the dash that leaves after-images
	public void doTrail ()
	{
		if (stateFrame == 1) {
			begin ("trail");
			isSpawnTrail = true;
			damage = baseDamage * 1.5f;
			invFrame = Common.FrameCount () + 20;
		}
		vel.x = dirX * 0.3f;
		vel.z = 0;
		if (!hitDone) {
			hitFront (1, damage, true);
		}
		if (stateFrame >= 20) {
			vel.x = 0;
			finish ();
		}
	}

	// --- weapons (setWeapon): armed, it walks as it stands; A (an AI: a target in reach) uses the weapon
	void useWeapon (string anim, float reach, float ratio, bool knockDown)
	{
		if (stateFrame == 1) {
			begin (walkAnim);
			swingFrame = 0;
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		bool swinging = swingFrame > 0 && Common.FrameCount () < swingFrame + 20;
		if (swinging) {
			steer = Vector3.zero;
			vel.x = vel.z = 0;
		} else {
			walkSteer (1);
			if (isAI && targetObj) {
				moveToward (targetObj.pos, walkSpeed);
			}
			doAnim (Common.getDist (vel.x, vel.z) > 0.01f ? walkAnim : item.idleAnim);
		}
		bool use = isHuman ? kPressA == 1 : targetObj && Mathf.Abs (targetObj.pos.x - pos.x) < reach && Mathf.Abs (targetObj.pos.z - pos.z) < 0.8f;
		if (use && !swinging && weaponUses > 0) {
			swingFrame = Common.FrameCount ();
			weaponUses--;
			begin (anim);
			canFlip = true;
		}
		if (swingFrame > 0 && Common.FrameCount () == swingFrame + 6) {
			hitFront (reach, baseDamage * ratio, knockDown);
		}
		if (weaponUses <= 0 && !swinging) {
			if (objWeapon) {
				Destroy (objWeapon);
			}
			finish ();
		}
	}

	public void doSword ()
	{
		useWeapon ("sword", 2, 1.5f, false);
	}

	public void doPole ()
	{
		useWeapon ("pole", 2.5f, 1.2f, true);
	}

	public void doGun ()
	{
		useWeapon ("gun", 6, 1, false);
	}

	public void doRocket ()
	{
		useWeapon ("rocket", 8, 3, true);
	}

	// --- riding: fast (bike, running over what is in front) or slow (tank, firing with A); it wears out
	void ride (float speedRatio, float reach, float ratio, bool fireOnA)
	{
		if (stateFrame == 1) {
			begin (rideAnim);
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		walkSteer (speedRatio);
		if (isAI && targetObj) {
			moveToward (targetObj.pos, walkSpeed * speedRatio);
		}
		if (fireOnA ? (isHuman ? kPressA == 1 : stateFrame % 60 == 0) : stateFrame % 15 == 0) {
			hitFront (reach, baseDamage * ratio, true);
		}
		if (stateFrame > 900 || !objWeapon) {
			if (objWeapon) {
				Destroy (objWeapon);
			}
			finish ();
		}
	}

	public void doBike ()
	{
		ride (2, 1.2f, 1, false);
	}

	public void doTank ()
	{
		ride (0.7f, 7, 2, true);
	}

	// --- the dog (setWeapon): follows its owner and bites the enemies near it
	public void doDog ()
	{
		if (stateFrame == 1) {
			begin (walkAnim);
		}
		if (grounded ()) {
			vel.y = -0.1f;
		}
		if (stateFrame % 30 == 1) {
			targetObj = MapManager.getClosestEnemy (this);
		}
		if (!targetObj || targetObj.hp <= 0 || Common.getDist3 (targetObj.pos - pos) > 8) {
			doAIFollow ();
			return;
		}
		if (Mathf.Abs (targetObj.pos.x - pos.x) < 1.2f && Mathf.Abs (targetObj.pos.z - pos.z) < 0.6f) {
			face (targetObj.pos.x > pos.x ? 1 : -1);
			setState (ST_DOGATTACK);
			sendAction ();
			return;
		}
		moveToward (targetObj.pos, walkSpeed);
		doAnim (walkAnim);
	}

	public void doDogAttack ()
	{
		groundMove ("bite", 8, 25, 1.2f, 1, false);
	}

	// --- ST_SETWEAPON + weaponID: takes a weapon of MapManager.weaponList
	public void setWeapon (int weaponID)
	{
		MapManager map = MapManager.GetInstance ();
		if (!map || map.weaponList == null || weaponID >= map.weaponList.Length || !map.weaponList [weaponID]) {
			finish ();
			return;
		}
		string n = map.weaponList [weaponID].name;
		GameObject obj = Instantiate (map.weaponList [weaponID], transform.position, transform.rotation);
		if (MapManager.rootRoom) {
			obj.transform.parent = MapManager.rootRoom.transform;
		}
		int s = n.StartsWith ("itemsword") ? ST_SWORD : n.StartsWith ("itempole") ? ST_POLE : n.StartsWith ("itemgun") ? ST_GUN : n.StartsWith ("itemrocket") ? ST_ROCKET : n.StartsWith ("itembike") ? ST_BIKE : n.StartsWith ("tank") ? ST_TANK : 0;
		Character dog = obj.GetComponent<Character> ();
		if (n.StartsWith ("dog") && dog) {
			obj.name = "dog";
			dog.teamID = teamID;
			dog.ownerID = objectID;
			dog.setState (ST_DOG);
		} else if (n.StartsWith ("itemfoodburger")) {
			hp = Mathf.Min (hp + 30, 100);
			Destroy (obj);
		} else if (s > 0) {
			if (objWeapon) {
				Destroy (objWeapon);
			}
			objWeapon = obj;
			obj.transform.parent = transform;
			obj.transform.localPosition = s == ST_BIKE || s == ST_TANK ? Vector3.zero : new Vector3 (0, 1, 0.5f);
			weaponUses = 10;
			setState (s);
			sendAction ();
			return;
		}
		// --- the other items (shield, bombs, turret) stay where they fall, to be picked up
		finish ();
	}
}
