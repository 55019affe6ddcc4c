/*
 * Hidden marker that spawns objSpawn once the camera target comes within spawnX of it, checking
 * only on frames where Common.FrameCount() modulo 30 is 1, and removing itself after spawnCount
 * spawns. Each spawn is registered with MapManager under an ID.
 */
using UnityEngine;

public class spawnerBlackmoor : MonoBehaviour
{
    public int spawnX;
    public int spawnID;
    public GameObject objSpawn;
    public int spawnCount = 1;
    public string objectID = string.Empty;

    void Start()
    {
        // Built from truncated x and z, so (12.7, 0, -3.4) gives "12_-3"; spawns then append "s1",
        // "s2" and so on.
        objectID = ((int)transform.position.x) + "_" + ((int)transform.position.z);
		MeshRenderer[] rends = GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < rends.Length; ++i)
		{
			rends[i].enabled = false;
		}
    }

	void FixedUpdate ()
	{
		if(Common.FrameCount() % 30 != 1)
			return;

		if(MapManager.targetCamPos.x + spawnX > transform.position.x)
		{
			GameObject objRet = Instantiate(objSpawn, MapManager.rootRoom.transform);
			objRet.transform.position = transform.position;
			objRet.transform.eulerAngles = transform.eulerAngles;
            spawnID++;
            GameObj go = objRet.GetComponent<GameObj>();
            go.objectID = objectID + "s" + spawnID;
            MapManager.GetInstance().addObjectID(go.objectID, go);

			spawnCount--;

			if(spawnCount <= 0)
			{
				Destroy(gameObject);
			}
		}
	}
}
