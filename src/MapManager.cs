using System.Collections;
using UnityEngine;

public class MapManager : MonoBehaviour
{
	// the roster, in a fixed order (GameSave's per-character arrays and the store's product IDs follow it)
	static readonly string[] charNames = {
		"eagle", "louise", "jimothy", "raven", "shmeenis", "jacob", "nameless",
		"trashvigilante", "trashjumper", "trashshooter", "brock", "berfa", "macabre", "midshooter",
		"bearwolf", "lord", "midboss", "midjumper", "hanger", "messenger", "envoy", "crushinator",
		"spongebob", "donatello", "smith",
	};
	static readonly string[] weaponNames = {
		"tank", "itembike", "itemshield", "itemfoodburger", "itembomb", "itemfirebomb",
		"itemturret", "dog", "itemrocket", "itemsword", "itempole", "itemgun",
	};
	/// <summary>
	/// Player shows the pickup cursor from index 6, so "pickupcursor" must stay in that slot.
	/// </summary>
	static readonly string[] spawnNames = {
		"itemfoodburger", "itembomb", "itemfirebomb", "itemshield", "itemturret", "itemrocket", "pickupcursor",
	};

	static MapManager instance;

	public GameObject[] charList;
	public GameObject[] weaponList;
	public GameObject[] spawnList;

	public static Hashtable objectMap = new Hashtable ();
	public static GameObject rootRoom;
	public static Vector3 targetCamPos;
	public static Vector3 camOffset = new Vector3 (0, 15, -20);
	public static Vector3 scrollVel;
	public static int activeEnemyCount;

	public static MapManager GetInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		// The last MapManager to wake becomes the instance.
		instance = this;
		charList = new GameObject[GameSave.MAX_CHAR];
		for (int i = 0; i < charList.Length; i++) {
			// Slots past the named roster try "char" plus the index, e.g. "char25". Resources.Load
			// gives null when no such prefab exists.
			charList [i] = load ("char" + (i < charNames.Length ? charNames [i] : "" + i));
		}
		weaponList = new GameObject[weaponNames.Length];
		for (int i = 0; i < weaponList.Length; i++) {
			weaponList [i] = load (weaponNames [i]);
		}
		spawnList = new GameObject[spawnNames.Length];
		for (int i = 0; i < spawnList.Length; i++) {
			spawnList [i] = load (spawnNames [i]);
		}
		// the music plays from here; UICanvases stops it
		Common.music = gameObject.AddComponent<AudioSource> ();
		Common.music.loop = true;
	}

	static GameObject load (string name)
	{
		return (GameObject)Resources.Load (name, typeof(GameObject));
	}

	void FixedUpdate ()
	{
		// the camera target is the middle of the players still standing
		Vector3 sum = Vector3.zero;
		int count = 0;
		// The last non-null entry in playerList decides which team counts as the players'.
		int playerTeam = Character.player ? Character.player.teamID : 0;
		for (int i = 0; i < GameUI.playerList.Count; i++) {
			GameObj p = (GameObj)GameUI.playerList [i];
			if (p) {
				playerTeam = p.teamID;
			}
			if (isAlive (p)) {
				sum += p.transform.position;
				count++;
			}
		}
		// scrollVel is how far the camera target moved this step. It stays zero when no player is
		// alive, so the target and camera-attached objects hold still.
		scrollVel = Vector3.zero;
		if (count > 0) {
			scrollVel = sum / count - targetCamPos;
			targetCamPos = sum / count;
		}

		// Recounted every step, counting only fighters that are not waiting idle.
		activeEnemyCount = 0;
		Character[] list = FindObjectsOfType<Character> ();
		for (int i = 0; i < list.Length; i++) {
			if (list [i].teamID != playerTeam && isFighting (list [i])) {
				activeEnemyCount++;
			}
		}
	}

	static bool isAlive (GameObj obj)
	{
		return obj && obj.gameObject.activeInHierarchy && obj.hp > 0 && obj.state != GameObj.S_DIE;
	}

	// alive and not waiting idle (a wave's held fighters, an AI before its entrance)
	static bool isFighting (GameObj obj)
	{
		return isAlive (obj) && !obj.isIdle && obj.state != GameObj.AIIDLE;
	}

	public void addObjectID (string id, GameObj obj)
	{
		// A repeated id replaces the earlier object.
		objectMap [id] = obj;
	}

	public void removeObject (GameObj obj)
	{
		if (obj.objectID != null) {
			objectMap.Remove (obj.objectID);
		}
		Destroy (obj.gameObject);
	}

	// the nearest fighter of another team that is alive and not waiting idle
	public static GameObj getClosestEnemy (GameObj obj)
	{
		return getClosest (obj, FindObjectsOfType<Character> (), true);
	}

	// the nearest shot of another team in flight
	public static GameObj getClosestFireball (GameObj obj)
	{
		return getClosest (obj, FindObjectsOfType<Fireball> (), false);
	}

	static GameObj getClosest (GameObj obj, GameObj[] list, bool fighters)
	{
		GameObj best = null;
		float bestDist = float.MaxValue;
		for (int i = 0; i < list.Length; i++) {
			// The fighter search takes only Characters and the shot search only non-Characters,
			// and the caller's own team is skipped. Ties keep the first found, and null means none
			// qualified.
			if (list [i] is Character != fighters || list [i].teamID == obj.teamID || !(fighters ? isFighting (list [i]) : isAlive (list [i]))) {
				continue;
			}
			float dist = Common.getDist3 (list [i].transform.position, obj.transform.position);
			if (dist < bestDist) {
				best = list [i];
				bestDist = dist;
			}
		}
		return best;
	}

	public static void removeRooms ()
	{
		Destroy (rootRoom);
		rootRoom = null;
		CameraBound.current = null;
		// Cleared with the rooms, since its entries point at objects being destroyed.
		objectMap.Clear ();
	}
}
