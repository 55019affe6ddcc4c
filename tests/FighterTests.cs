using UnityEngine;
using Xunit;

// The fighter (Player on Character and GameObj), run by Player.FixedUpdate on the stand-in's frames.
// The AI's targets come from MapManager.getClosestEnemy.
public class FighterTests
{
	// --- the fight scene as the game has it: GameUI (joystick, UI frames), the camera, MapManager
	static void Fight()
	{
		Scene.Reset();
		// These are statics that outlive a test, so each fight resets them before the scene
		// objects are added.
		MapManager.objectMap.Clear();
		GameUI.playerList.Clear();
		Character.player = null;
		GameSave.instance = new GameSave();
		GameUI.state = GameUI.ST_TITLE;
		GameUI.stateFrame = 0;
		GameUI.is1V1 = GameUI.isMulti = GameUI.isTouchControl = GameUI.isControllerControl = false;
		GameUI.hasIdleWait = true;
		GameUI.freezePlayerFrame = GameUI.freezeAIFrame = GameUI.blockAttackFrame = GameUI.mapID = 0;
		// -100 in each of the four slots marks no release yet; the charge test relies on it
		// staying -100 after a short press.
		GameUI.releaseChargeFrame = new int[] { -100, -100, -100, -100 };
		Scene.Add<GameUI>("GameUI");
		Scene.Add<MyCamera>("camera").transform.position = new Vector3(0, 15, -10);
		Scene.Add<MapManager>("MapManager");
	}

	// --- a fighter from its character view, as the spawners make it; the player's own fighter is
	// human, in playerList and Player.player, as GameUI spawns it
	static Player Fighter(float x, bool human, float yaw = 90, string view = "charjimothy")
	{
		Player p = Scene.View(view).GetComponent<Player>();
		p.transform.position = new Vector3(x, 0, 0);
		p.transform.eulerAngles = new Vector3(0, yaw, 0);
		if (human)
		{
			p.isHuman = true;
			// A human fighter must be Character.player and in playerList, as GameUI spawns the
			// player's own.
			Character.player = p;
			GameUI.playerList.Add(p);
		}
		return p;
	}

	static void Press(KeyCode key, int frames = 1)
	{
		Input.SetKey(key, true);
		Scene.Run(frames);
		Input.SetKey(key, false);
	}

	static void Place(GameObj g, float x)
	{
		// Both are set because the fighter code keeps its position in pos as well as in the
		// transform.
		g.transform.position = g.pos = new Vector3(x, 0, 0);
	}

	static float Speed(Character c)
	{
		// The playback speed of the clip the character is running now.
		return c.GetComponent<Animation>()[c.animName].speed;
	}

	[Fact]
	public void HumanFighterWalksWithTheArrowKeysAndStartsGestureComboAndSuper()
	{
		Fight();
		Player p = Fighter(0, true);
		Input.SetKey(KeyCode.LeftArrow, true);
		Scene.Run(30);
		Input.SetKey(KeyCode.LeftArrow, false);
		Assert.Equal(GameObj.S_STAND, p.state);
		// 30 frames of walking left end between 1.5 and 2.6 units from the start.
		Assert.InRange(p.pos.x, -2.6f, -1.5f);
		Assert.Equal(-1, p.dirX);
		Assert.Equal("walk", p.animName);

		// Y before the super is charged: the gesture, and back
		Press(p.keyBtnY);
		Assert.Equal(GameObj.S_GESTURE, p.state);
		Scene.Run(40);
		Assert.Equal(GameObj.S_STAND, p.state);

		// once charged: X the combo, Y the super, each back to standing
		Scene.Run(600);
		Press(p.keyBtnX, 2);
		Assert.Equal(GameObj.S_COMBO, p.state);
		// Starting the combo spends the X charge.
		Assert.True(p.chargeRatioX < 0.1f);
		Scene.Run(45);
		Assert.Equal(GameObj.S_STAND, p.state);
		Press(p.keyBtnY, 2);
		Assert.Equal(GameObj.S_SUPER, p.state);
		Scene.Run(45);
		Assert.Equal(GameObj.S_STAND, p.state);

		// above a ladder: the stick sideways walks past it, down climbs it
		p.objLadder = new GameObject("ladder");
		p.objLadder.transform.position = new Vector3(p.pos.x, -1, 0);
		// Three frames of the stick sideways must not start a climb.
		Press(KeyCode.RightArrow, 3);
		Assert.Equal(GameObj.S_STAND, p.state);
		Press(KeyCode.DownArrow);
		Assert.Equal(GameObj.S_CLIMB, p.state);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void AiFighterWalksUpToTheHumanAndHitsIt()
	{
		Fight();
		Player human = Fighter(0, true);
		Player ai = Fighter(5, false, -90);
		Scene.Run(1);
		Assert.Equal(GameObj.AIIDLE, ai.state);
		// The AI fighter is on team 0 and the human on team 1.
		Assert.Equal(0, ai.teamID);
		Assert.Equal(1, human.teamID);
		ai.setState(GameObj.AIWALK);
		Scene.Run(2);
		Assert.Same(human, ai.targetObj);
		// Stops on the frame of the first hit, at most 400 frames.
		for (int i = 0; i < 400 && human.hp == 100; i++)
			Scene.Run(1);
		Assert.True(human.hp < 100);
		// hurtFrame is the frame the hit landed, which the loop stopped on.
		Assert.Equal(Common.FrameCount(), human.hurtFrame);
		Assert.InRange(ai.pos.x - human.pos.x, 0.5f, 2f);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void MovesHitAndReturnToTheDefaultStateOrDie()
	{
		Fight();
		Player p = Fighter(0, true);
		Player dummy = Fighter(1.2f, false, -90);
		Scene.Run(2);
		// With S_STAND as default the dummy returns to standing after a hit, not to an AI state.
		dummy.defaultState = GameObj.S_STAND;
		dummy.setState(GameObj.S_STAND);
		Scene.Run(2);

		// ground attack: A hits the one in front (hurt), then both stand again
		Press(p.keyBtnA);
		Assert.Equal(GameObj.S_ATTACK, p.state);
		Scene.Run(10);
		// One ground attack costs 10 hp.
		Assert.Equal(90, dummy.hp);
		Assert.Equal(GameObj.S_HURT, dummy.state);
		Scene.Run(25);
		Assert.Equal(GameObj.S_STAND, p.state);
		Assert.Equal(GameObj.S_STAND, dummy.state);

		// the third hit in a row knocks down; it gets up later
		for (int i = 0; i < 2; i++)
		{
			// The dummy is put back 1.2 in front each time, so every attack reaches it.
			Place(dummy, 1.2f);
			Press(p.keyBtnA);
			Scene.Run(30);
		}
		// Three hits at 10 each: 100 - 30 = 70.
		Assert.Equal(70, dummy.hp);
		Assert.Equal(GameObj.S_FALL, dummy.state);
		Scene.Run(80);
		Assert.Equal(GameObj.S_STAND, dummy.state);
		Assert.True(dummy.wakeFrame > 0);

		// jump: up, then lands back in the default state
		Press(p.keyBtnB);
		Scene.Run(10);
		Assert.Equal(GameObj.S_JUMP, p.state);
		Assert.True(p.pos.y > 1f);
		Scene.Run(40);
		Assert.Equal(GameObj.S_STAND, p.state);
		Assert.InRange(p.pos.y, -0.01f, 0.01f);

		// die: hp 0, then the AI fighter leaves the fight
		dummy.hp = 5;
		Place(dummy, 1.2f);
		Scene.Run(20);
		Press(p.keyBtnA);
		Scene.Run(10);
		Assert.Equal(0, dummy.hp);
		Assert.Equal(GameObj.S_DIE, dummy.state);
		string id = dummy.objectID;
		Assert.True(MapManager.objectMap.ContainsKey(id));
		// Within 100 frames the dead AI is destroyed and taken out of objectMap.
		Scene.Run(100);
		Assert.False(dummy);
		Assert.False(MapManager.objectMap.ContainsKey(id));
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void BlockAndInvulnerableFramesStopTheHit()
	{
		Fight();
		Player p = Fighter(0, true);
		Player dummy = Fighter(1.2f, false, -90);
		Scene.Run(2);
		dummy.defaultState = GameObj.S_STAND;
		dummy.setState(GameObj.S_BLOCK);
		Press(p.keyBtnA);
		Scene.Run(10);
		Assert.Equal(100, dummy.hp);
		Assert.Equal(GameObj.S_BLOCK, dummy.state);
		// A blocked attack sends the attacker into rebound.
		Assert.Equal(GameObj.S_REBOUND, p.state);
		Scene.Run(40);
		// invFrame in the future makes the dummy take no damage.
		dummy.invFrame = Common.FrameCount() + 100;
		Press(p.keyBtnA);
		Scene.Run(10);
		Assert.Equal(100, dummy.hp);
	}

	[Fact]
	public void IdleFighterWaitsHiddenUntilAPlayerIsNearThenEnters()
	{
		Fight();
		Player human = Fighter(0, true);
		Player near = Fighter(3, false, -90);
		Player far = Fighter(-60, false);
		Scene.Run(3);
		Assert.Equal(GameObj.AIIDLE, near.state);
		Assert.True(near.isIdle);
		// While idle the fighter is hidden and invulnerable.
		Assert.False(near.render[0].enabled);
		Assert.True(near.invFrame > Common.FrameCount());
		Assert.Equal("idle", near.animName);
		// The near one, at x 3 with the human at 0 on its left, faces 225 degrees.
		Assert.InRange(near.transform.eulerAngles.y, 224f, 226f);
		Scene.Run(80);
		Assert.Equal(GameObj.AIWALK, near.defaultState);
		Assert.NotEqual(GameObj.AIIDLE, near.state);
		Assert.False(near.isIdle);
		Assert.True(near.render[0].enabled);
		// The far one, 60 away, never enters.
		Assert.Equal(GameObj.AIIDLE, far.state);
		Assert.False(far.render[0].enabled);
		// the idle yaw tracks the side the main player is on
		Assert.InRange(far.transform.eulerAngles.y, 134f, 136f);
	}

	[Fact]
	public void AiRetargetsTheClosestEnemyEveryThirtyFrames()
	{
		Fight();
		Player a = Fighter(5, true);
		Player b = Fighter(-9, true);
		Player ai = Fighter(0, false);
		Scene.Run(1);
		ai.setState(GameObj.AIWALK);
		Scene.Run(1);
		Assert.Same(a, ai.targetObj);
		// b at 3.5 is now closer to the AI at 0 than a at 5.
		Place(b, 3.5f);
		Scene.Run(29);
		Assert.Equal(30, ai.stateFrame);
		Assert.Same(a, ai.targetObj);
		// The retarget lands on the frame after stateFrame reaches 30, not before.
		Scene.Run(1);
		Assert.Same(b, ai.targetObj);
		Assert.Equal(b.objectID, ai.targetID);
	}

	[Fact]
	public void GameOverFreezesTheAiStatesButNotTheMoves()
	{
		Fight();
		Fighter(0, true);
		Player ai = Fighter(4, false, -90);
		Player jumper = Fighter(-4, false);
		Scene.Run(1);
		ai.setState(GameObj.AIWALK);
		Scene.Run(20);
		GameUI.state = GameUI.ST_GAMEOVER;
		// An AI state set during game over must stay unchanged.
		ai.setState(GameObj.AI_RAVEN + 1);
		jumper.setState(GameObj.S_JUMP);
		Scene.Run(1);
		Vector3 at = ai.transform.position;
		Scene.Run(45);
		Assert.Equal(at, ai.transform.position);
		Assert.Equal(Vector3.zero, ai.vel);
		// A frozen AI state also stops its animation.
		Assert.Equal(0, Speed(ai));
		Assert.Equal(GameObj.AI_RAVEN + 1, ai.state);
		// an S_ state runs its handler: the jump lands and ends in the default state
		Assert.Equal(GameObj.AIWALK, jumper.state);
		// GameUI.state is static; it is set back so later tests do not start in game over.
		GameUI.state = GameUI.ST_TITLE;
	}

	[Fact]
	public void ScreenMarginsHoldHumansAndAiFightersMovingOut()
	{
		Fight();
		Player human = Fighter(0, true);
		Player ai = Fighter(0, false, -90);
		Scene.Run(2);
		Transform cam = MyCamera.getInstance().transform;
		float camX = cam.position.x;
		Place(human, camX + 10);
		Scene.Run(1);
		// The human is held 6.5 units right of the camera.
		Assert.Equal(camX + 6.5f, human.pos.x, 3);

		// an AI is held only while it moves out, and not in 1V1
		ai.defaultState = GameObj.S_STAND;
		ai.dirX = -1;
		ai.setState(GameObj.S_CHARGE);
		Scene.Run(1);
		camX = cam.position.x;
		Place(ai, camX - 9);
		Scene.Run(1);
		Assert.Equal(camX - 6.5f, ai.pos.x, 3);
		GameUI.is1V1 = true;
		camX = cam.position.x;
		Place(ai, camX - 9);
		Scene.Run(1);
		// In 1V1 the AI is not held, so it stays past camX - 9.
		Assert.True(ai.pos.x < camX - 9);
		GameUI.is1V1 = false;
	}

	[Fact]
	public void ADroppedWeaponShowsThePickupCursorAndAPicksItUp()
	{
		Fight();
		Player p = Fighter(0, true);
		Scene.Run(2);
		MapManager.rootRoom = new GameObject("room");
		// ST_SETWEAPON + 2 leaves an itemshield instance that the player stands near.
		p.setState(GameObj.ST_SETWEAPON + 2);
		Scene.Run(15);
		GameObj shield = GameObject.Find("itemshield(Clone)").GetComponent<GameObj>();
		Assert.Equal(GameObj.S_STAND, p.state);
		Assert.Same(shield, p.objPickup);
		Assert.Equal(shield.transform.position, p.objPickupCursor.transform.position);
		Press(p.keyBtnA);
		Assert.Equal(GameObj.S_PICKUP, p.state);
		Scene.Run(12);
		Assert.Equal(GameObj.S_CARRY, p.state);
		Assert.Equal(p.objectID, shield.grabberID);
		// The pickup cursor is destroyed once the item is carried.
		Assert.False(p.objPickupCursor);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void AControllerButtonTakesOverAndActsAsTheKey()
	{
		Fight();
		Player p = Fighter(0, true);
		Scene.Run(2);
		Rewired.Player pad = GameUI.controllerPlayer[0];
		pad.SetButton("BtnB", true);
		Scene.Run(1);
		pad.SetButton("BtnB", false);
		// Any pad button switches the game to controller control.
		Assert.True(GameUI.isControllerControl);
		Assert.Equal(GameObj.S_JUMP, p.state);
	}

	[Fact]
	public void AnAttackButtonLetGoAfterThirtyFramesStartsTheCharge()
	{
		Fight();
		Player p = Fighter(0, true);
		Scene.Run(2);
		// Held 20 frames then released: no charge and no release frame recorded.
		Press(p.keyBtnA, 20);
		Scene.Run(20);
		Assert.Equal(-100, GameUI.releaseChargeFrame[0]);
		Assert.Equal(GameObj.S_STAND, p.state);
		// Held 30 frames: the release is recorded in slot 0 and the charge starts.
		Press(p.keyBtnA, 30);
		Scene.Run(2);
		Assert.InRange(GameUI.releaseChargeFrame[0], Common.FrameCount() - 2, Common.FrameCount());
		Assert.Equal(GameObj.S_CHARGE, p.state);
	}

	// --- the mission's fight as GameUI starts it, the player's fighter brought near the boss spawner
	static Player Boss(int mission)
	{
		GameUI.currentMission = new Mission(mission);
		GameUI.setState(GameUI.ST_READY);
		Scene.Run(1);
		// x 40 brings the player near the boss spawner; the camera is moved with it.
		Place(Character.player, 40);
		MyCamera.getInstance().transform.position = Character.player.pos + MapManager.camOffset;
		Player boss = System.Array.Find(MapManager.rootRoom.GetComponentsInChildren<Player>(), c => c.isBoss);
		// At most 100 frames for the boss to leave AIIDLE.
		for (int i = 0; i < 100 && boss.state == GameObj.AIIDLE; i++)
			Scene.Run(1);
		return boss;
	}

	static string BossName()
	{
		return GameUI.objUI.transform.Find("txtBossName").GetComponent<UnityEngine.UI.Text>().text;
	}

	[Fact]
	public void BossesEnterAsTheirViewsSayAndTheirNameShows()
	{
		Scene.StartGame();
		// These modes are static flags; they are cleared so the mission runs as a plain fight.
		GameUI.isRumble = GameUI.isFFA = false;
		// the eagle rides its linked craft down, lands and fights as the boss
		Player eagle = Boss(21);
		Assert.Equal(GameObj.AI_EAGLEINTRO, eagle.state);
		Scene.Run(300);
		Assert.InRange(eagle.pos.y, 2f, 9f);
		// During the intro the eagle's height follows its linked craft.
		Assert.Equal(eagle.objLink[0].transform.position.y, eagle.transform.position.y, 3);
		// No boss name shows during the eagle's intro.
		Assert.Equal("", BossName());
		Scene.Run(210);
		Assert.Equal(GameObj.AI_EAGLE, eagle.state);
		Assert.Same(eagle, GameUI.objBoss);
		Assert.Equal("Eagle", BossName());

		// smith shows his name at once, then walks in and fights
		Player smith = Boss(20);
		Assert.Equal(GameObj.AI_SMITHINTRO, smith.state);
		Scene.Run(2);
		Assert.Equal("Smith", BossName());
		Scene.Run(200);
		Assert.Equal(GameObj.AI_SMITH, smith.state);
		Assert.True(smith.pos.z < -2f);
		Assert.Empty(PlayerLoop.errors);
	}

	// --- runs frames until done() or the limit, the AI at (x, 0, z) from the standing player while it is in its AI state
	static void RunAi(Player ai, float x, float z, System.Func<bool> done, int limit = 1500)
	{
		for (int i = 0; i < limit && !done(); i++)
		{
			// Repositioned only in the default state, so a move the AI chose runs where it
			// started.
			if (ai.state == ai.defaultState)
				ai.transform.position = ai.pos = Character.player.pos + new Vector3(x, 0, z);
			Scene.Run(1);
		}
	}

	[Fact]
	public void BallAttackShootsAShotThatHurtsTheFirstEnemyItTouchesAndBossesDodgeIt()
	{
		Fight();
		Player human = Fighter(0, true);
		Player shooter = Fighter(6, false, -90, "chartrashshooter");
		Scene.Run(1);
		shooter.setState(GameObj.AI_TRASHSHOOTER);
		// a shot on its way to the player standing 3 or more away
		Fireball shot = null;
		// Waits for a shot still 3 or more away while the human stands and can be hurt, so the hit
		// is measurable.
		for (int i = 0; i < 600 && !(shot && human.state == GameObj.S_STAND && human.invFrame < Common.FrameCount() && shot.pos.x - human.pos.x > 3); i++)
		{
			Scene.Run(1);
			shot = Object.FindObjectOfType<Fireball>();
		}
		float hp = human.hp;
		Assert.Same(shooter, shot.shooter);
		Assert.Equal(0, shot.teamID);
		Assert.True(shot.vel.x < 0);
		Scene.Run(1);
		Assert.Same(shot, MapManager.getClosestFireball(human));
		for (int i = 0; i < 40 && shot; i++)
			Scene.Run(1);
		Assert.False(shot);
		// A shot costs 9 hp.
		Assert.Equal(hp - 9, human.hp);
		Assert.Equal(GameObj.S_HURT, human.state);

		// the human's gesture shoots too; a boss in its path dodges it
		Object.Destroy(shooter.gameObject);
		Player boss = Fighter(5, false, -90, "charbrock");
		Scene.Run(40);
		boss.setState(GameObj.AI_BROCK);
		bool dodged = false;
		// Up to ten tries, each from the same positions; the first jump seen while a shot exists
		// counts as a dodge.
		for (int i = 0; i < 10 && !dodged; i++)
		{
			Place(boss, 5);
			Place(human, 0);
			Press(human.keyBtnY);
			for (int f = 0; f < 45; f++)
			{
				Scene.Run(1);
				dodged |= boss.state == GameObj.AIJUMP && Object.FindObjectOfType<Fireball>();
			}
		}
		Assert.True(dodged);
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void AiBossAttacksLandAtTheDepthAndRangeTheAiChoseThemFrom()
	{
		Fight();
		Player human = Fighter(0, true);
		Player boss = Fighter(1, false, -90, "charnameless");
		Scene.Run(1);
		boss.setState(GameObj.AI_NAMELESS);
		foreach (int move in new[] { GameObj.S_LOWATTACK, GameObj.S_SUPER })
		{
			// 1000 hp keeps the boss from killing the human before the check.
			human.hp = 1000;
			// The boss is placed 3.5 away for the super and 0.8 for the low attack.
			float x = move == GameObj.S_SUPER ? 3.5f : 0.8f;
			RunAi(boss, x, 1.5f, () => boss.state == move && boss.stateFrame == 1 && human.state == GameObj.S_STAND && human.invFrame < Common.FrameCount());
			Assert.Equal(move, boss.state);
			float hp = human.hp;
			Scene.Run(20);
			Assert.True(human.hp < hp);
		}
		Assert.Empty(PlayerLoop.errors);
	}

	[Fact]
	public void AiGrabEndsInAThrowThatSplatsTheHeldFighter()
	{
		Fight();
		Player human = Fighter(0, true);
		Player boss = Fighter(1, false, -90, "charnameless");
		Scene.Run(1);
		boss.setState(GameObj.AI_NAMELESS);
		human.hp = 1000;
		for (int i = 0; i < 3; i++)
		{
			RunAi(boss, 1, 0, () => boss.state == GameObj.S_GRAB);
			Assert.Equal(GameObj.S_GRABBED, human.state);
			float hp = human.hp;
			RunAi(boss, 1, 0, () => human.state == GameObj.S_FLY, 40);
			Assert.Equal(GameObj.S_THROW, boss.state);
			RunAi(boss, 1, 0, () => human.state != GameObj.S_FLY, 120);
			Assert.Equal(GameObj.S_SPLAT, human.state);
			// Each throw costs 28 hp.
			Assert.Equal(hp - 28, human.hp);
		}
		Assert.Empty(PlayerLoop.errors);
	}
}
