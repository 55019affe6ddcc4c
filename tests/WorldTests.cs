using UnityEngine;
using Xunit;

public class WorldTests
{
	// A fight's world: the game's MapManager (its roster loaded from the views) and the camera.
	static void World ()
	{
		Scene.Reset ();
		GameSave.instance = new GameSave ();
		GameUI.playerList.Clear ();
		GameUI.mapID = 1;
		GameUI.isRumble = GameUI.isFFA = false;
		GameUI.currentMission = new Mission (1);
		MapManager.objectMap.Clear ();
		MapManager.targetCamPos = Vector3.zero;
		Wave.blockWaveFrame = 0;
		Scene.Add<MapManager> ("map");
		Scene.Add<MyCamera> ("camera");
	}

	// A fighter from its roster view, its own AI switched off so that only the world moves it.
	static Player Fighter (string name, float x, int team, Transform parent = null)
	{
		Player p = Scene.View ("char" + name).GetComponent<Player> ();
		p.enabled = false;
		p.transform.parent = parent;
		p.transform.position = p.pos = new Vector3 (x, 0, 0);
		p.teamID = team;
		return p;
	}

	static void MovePlayer (Player p, float x)
	{
		p.transform.position = p.pos = new Vector3 (x, 0, 0);
	}

	[Fact]
	public void WaveHoldsItsFightersUntilCameraAndPlayerReachItThenReleasesThemAtTwoEnemies ()
	{
		World ();
		CameraBound bound = Scene.Add<CameraBound> ("bound");
		bound.gameObject.AddComponent<BoxCollider> ().size = new Vector3 (100, 40, 40);
		Player me = Fighter ("jimothy", 0, 1);
		GameUI.playerList.Add (me);
		GameObject room = new GameObject ("room");
		Wave wave = new GameObject ("wave").AddComponent<Wave> ();
		wave.transform.parent = room.transform;
		wave.transform.position = new Vector3 (20, 0, 0);
		wave.camBound = bound;
		Player[] held = { Fighter ("brock", 21, 0, wave.transform), Fighter ("berfa", 22, 0, wave.transform) };
		// Held fighters wait in AIIDLE and must come back in their defaultState once released.
		foreach (Player p in held) {
			p.setState (GameObj.AIIDLE);
		}
		Player[] enemies = { Fighter ("trashjumper", 4, 0), Fighter ("trashshooter", 5, 0), Fighter ("trashvigilante", 6, 0) };

		// two enemies fight, but the camera and the player are far: it holds
		enemies [0].hp = 0;
		// With the first enemy at zero hp two enemies count as active, yet the wave stays because
		// the camera is still near x 0, far from the wave at x 20.
		Scene.Run (300);
		Assert.InRange (MyCamera.getInstance ().transform.position.x, -0.1f, 0.1f);
		Assert.Equal (2, MapManager.activeEnemyCount);
		Assert.True (wave);

		// the camera follows the player into the wave's reach; three enemies fight, so it holds
		enemies [0].hp = 100;
		MovePlayer (me, 16);
		Scene.Run (300);
		Assert.InRange (MyCamera.getInstance ().transform.position.x, 15.9f, 16.1f);
		Assert.Equal (15f, MyCamera.getInstance ().transform.position.y, 2);
		Assert.True (wave);
		Assert.Same (wave.transform, held [0].transform.parent);
		Assert.Equal (GameObj.AIIDLE, held [1].state);

		Assert.Equal (3, MapManager.activeEnemyCount);
		enemies [1].hp = 0;
		Scene.Run (60);
		Assert.Equal (2, MapManager.activeEnemyCount);
		Assert.True (wave);
		// The wave is still there 60 frames after the count drops to two and gone 70 frames later,
		// so its release comes after the drop, not on the same frame.
		Scene.Run (70);
		Assert.False (wave);
		foreach (Player p in held) {
			// Released fighters are moved up to the wave's own parent, the room.
			Assert.Same (room.transform, p.transform.parent);
			Assert.False (p.isIdle);
			Assert.Equal (p.defaultState, p.state);
		}
		Assert.Empty (PlayerLoop.errors);
	}

	static Player[] SpawnRoom (int mission)
	{
		// These counters are static, so each call resets them to keep spawn order repeatable
		// between runs.
		spawnerBasic.specialID = spawnerBasic.spawnID = 0;
		GameUI.currentMission = new Mission (mission);
		GameObject room = MapManager.rootRoom = Scene.View ("room");
		// A single frame is enough for every spawner to spawn and then remove itself.
		Scene.Run (1);
		Assert.Empty (room.GetComponentsInChildren<spawnerBasic> ());
		return room.GetComponentsInChildren<Player> ();
	}

	[Fact]
	public void MissionSpawnersSpawnTheMissionFightersByTheRumbleAndFreeForAllRules ()
	{
		// mission 2: the boss brock, then one regular fighter a spawner; the ones past the list spawn nobody
		World ();
		Player[] list = SpawnRoom (2);
		Assert.Equal (new[] { "chartrashvigilante(Clone)", "chartrashjumper(Clone)", "chartrashshooter(Clone)", "chartrashjumper(Clone)", "charbrock(Clone)" },
			System.Array.ConvertAll (list, p => p.name));
		Assert.Equal (new[] { false, false, false, false, true }, System.Array.ConvertAll (list, p => p.isBoss));
		Assert.Equal (-1f, list [2].transform.localScale.x);
		Assert.Equal (new Vector3 (44, 0, 0), list [4].transform.position);
		Assert.Same (MapManager.rootRoom.transform, list [4].transform.parent);

		// a duel mission: its one fighter at the boss spawner
		World ();
		list = SpawnRoom (4);
		Assert.Equal ("charjimothy(Clone)", Assert.Single (list).name);
		Assert.True (list [0].isBoss);

		// rumble: only the first regular spawner stays, with the mission's first fighter
		World ();
		GameUI.isRumble = true;
		list = SpawnRoom (2);
		Assert.Equal ("charbrock(Clone)", Assert.Single (list).name);
		Assert.Equal (new Vector3 (8, 0, 0), list [0].transform.position);

		// free-for-all: the spawners in turn take the list, each fighter a boss on its own team
		World ();
		GameUI.isFFA = true;
		list = SpawnRoom (1);
		Assert.Equal (new[] { "chartrashvigilante(Clone)", "chartrashjumper(Clone)", "chartrashshooter(Clone)" }, System.Array.ConvertAll (list, p => p.name));
		Assert.Equal (new[] { 11, 12, 13 }, System.Array.ConvertAll (list, p => p.teamID));
		Assert.All (list, p => Assert.True (p.isBoss));
	}

	[Fact]
	public void CameraSpawnerSpawnsAsTheCameraTargetPassesAndRegistersEachObject ()
	{
		World ();
		Player me = Fighter ("jimothy", 0, 1);
		GameUI.playerList.Add (me);
		GameObject room = MapManager.rootRoom = new GameObject ("room");
		GameObject spawner = new GameObject ("spawner");
		// Spawned IDs begin with the whole-number parts of the spawner's x and z: x 12.7 and z 0.3
		// give "12_0", then "s" and the spawn number, "12_0s1" and "12_0s2".
		spawner.transform.position = new Vector3 (12.7f, 0, 0.3f);
		MeshRenderer mesh = new GameObject ("mesh").AddComponent<MeshRenderer> ();
		mesh.transform.parent = spawner.transform;
		spawnerBlackmoor s = spawner.AddComponent<spawnerBlackmoor> ();
		s.objSpawn = (GameObject)Resources.Load ("chartrashjumper", typeof(GameObject));
		s.spawnX = 5;
		s.spawnCount = 2;

		Scene.Run (40);
		Assert.False (mesh.enabled);
		Assert.Equal (0, room.transform.childCount);

		MovePlayer (me, 10);
		Scene.Run (25);
		GameObj first = (GameObj)MapManager.objectMap ["12_0s1"];
		Assert.NotNull (first);
		Assert.Equal ("12_0s1", first.objectID);
		Assert.Same (room.transform, first.transform.parent);
		Assert.Null (MapManager.objectMap ["12_0s2"]);
		Assert.True (spawner);

		// The spawner removes itself once spawnCount objects have come out.
		Scene.Run (30);
		Assert.NotNull (MapManager.objectMap ["12_0s2"]);
		Assert.Equal (2, room.GetComponentsInChildren<Player> ().Length);
		Assert.False (spawner);
	}

	[Fact]
	public void BallTakesAClingObjectThatTouchesIt ()
	{
		Scene.Reset ();
		GameObject ball = new GameObject ("ball");
		ball.AddComponent<SphereCollider> ().radius = 1.5f;
		ball.GetComponent<SphereCollider> ().isTrigger = true;
		ball.AddComponent<PlayerBall> ();
		GameObject crate = new GameObject ("crate");
		crate.AddComponent<BoxCollider> ();
		crate.AddComponent<ClingObj> ();
		crate.transform.position = new Vector3 (1.8f, 0, 0);
		GameObject rock = new GameObject ("rock");
		rock.AddComponent<BoxCollider> ();
		rock.transform.position = new Vector3 (-1.8f, 0, 0);

		Scene.Run (1);
		Assert.Same (ball.transform, crate.transform.parent);
		// The crate starts at x 1.8 beside a ball of radius 1.5, ends at local x 1.26, and stays
		// there over later frames; the rock has no ClingObj and is left alone.
		Assert.Equal (1.26f, crate.transform.localPosition.x, 3);
		Assert.Null (rock.transform.parent);
		Scene.Run (5);
		Assert.Equal (1.26f, crate.transform.localPosition.x, 3);
	}

	[Fact]
	public void ClosestEnemyIgnoresAlliesTheDeadAndTheIdleAndFireballsAreOtherTeamsProjectiles ()
	{
		World ();
		Player me = Fighter ("jimothy", 0, 1);
		Player ally = Fighter ("louise", 1, 1);
		Fighter ("brock", 2, 0).hp = 0;
		Fighter ("berfa", 2.5f, 0).setState (GameObj.S_DIE);
		Fighter ("raven", 3, 0).isIdle = true;
		Fighter ("jacob", 3.5f, 0).setState (GameObj.AIIDLE);
		Player enemy = Fighter ("macabre", 6, 0);
		Fighter ("lord", 10, 0);
		GameObj ownShot = new GameObject ("shot").AddComponent<Fireball> ();
		ownShot.teamID = 1;
		GameObj fireball = new GameObject ("fireball").AddComponent<Fireball> ();
		fireball.teamID = 0;
		fireball.transform.position = new Vector3 (8, 0, 0);
		new GameObject ("droppedshield").AddComponent<GameObj> ().transform.position = new Vector3 (1, 0, 0);

		// The four fighters from x 2 to 3.5 are skipped as dead, dying, idle or AIIDLE, so macabre
		// at 6 wins over lord at 10; for macabre, ally at 1 is nearer than me at 0.
		Assert.Same (enemy, MapManager.getClosestEnemy (me));
		Assert.Same (ally, MapManager.getClosestEnemy (enemy));
		Assert.Same (fireball, MapManager.getClosestFireball (me));
		Assert.Same (ownShot, MapManager.getClosestFireball (enemy));
		Scene.Run (1);
		// Of the six team-0 fighters only macabre and lord count as active.
		Assert.Equal (2, MapManager.activeEnemyCount);
	}

	[Fact]
	public void TurnToTakesTheShortWayRoundAndGroundIsTheTopOfASolidBox ()
	{
		// From 0.5 toward 2π-0.5 the short way goes down across zero, so one 0.3 step gives 0.2.
		// From 3 toward -3 it goes up across π, giving 3.1. A step larger than the gap stops at
		// the target, 1.2.
		Assert.Equal (0.2f, Common.turnTo (0.5f, Mathf.PI * 2 - 0.5f, 0.3f), 4);
		Assert.Equal (3.1f, Common.turnTo (3f, -3f, 0.1f), 4);
		Assert.Equal (1.2f, Common.turnTo (1f, 1.2f, 0.5f), 4);

		Scene.Reset ();
		BoxCollider box = new GameObject ("crate").AddComponent<BoxCollider> ();
		box.transform.position = new Vector3 (0, 0.5f, 0);
		new GameObject ("zone").AddComponent<BoxCollider> ().isTrigger = true;
		// The default unit box centred at y 0.5 has its top at 1. A point inside the box, or
		// beside it, gets 0, and the trigger zone is never ground.
		Assert.Equal (1f, Common.getGroundHeight (new Vector3 (0.2f, 5, 0)), 4);
		Assert.Equal (0f, Common.getGroundHeight (new Vector3 (0.2f, 0.8f, 0)), 4);
		Assert.Equal (0f, Common.getGroundHeight (new Vector3 (3, 5, 0)), 4);
	}
}
