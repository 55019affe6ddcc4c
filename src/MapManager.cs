using System.Collections;
using UnityEngine;

public class MapManager : MonoBehaviour
{
	static MapManager instance;

	public GameObject[] charList;
	public GameObject[] weaponList;
	public GameObject[] spawnList;

	public static Hashtable objectMap = new Hashtable ();
	public static GameObject rootRoom;
	public static Vector3 targetCamPos;
	public static Vector3 camOffset;
	public static Vector3 scrollVel;
	public static int activeEnemyCount;

	public static MapManager GetInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	public void addObjectID (string id, GameObj obj)
	{
		objectMap [id] = obj;
	}

	public void removeObject (GameObj obj)
	{
		objectMap.Remove (obj.objectID);
		Destroy (obj.gameObject);
	}

	public static GameObj getClosestEnemy (GameObj obj)
	{
		return null;
	}

	public static GameObj getClosestFireball (GameObj obj)
	{
		return null;
	}

	public static void removeRooms ()
	{
		Destroy (rootRoom);
	}
}
