using UnityEngine;

// A stretch of the level: its trigger box gives each object that enters it its camBound, and it becomes
// the current bound when the camera target enters it (the first one in a room is current from the start).
public class CameraBound : MonoBehaviour
{
	public static CameraBound current;
	public GameObject spawnBound;
	bool hasTarget;

	void Awake ()
	{
		if (!current) {
			current = this;
		}
	}

	void FixedUpdate ()
	{
		Bounds b = GetComponent<BoxCollider> ().bounds;
		Vector3 p = MapManager.targetCamPos;
		bool inside = p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z;
		if (inside && !hasTarget) {
			current = this;
		}
		hasTarget = inside;
	}

	void OnTriggerEnter (Collider col)
	{
		GameObj obj = col.GetComponent<GameObj> ();
		if (obj) {
			obj.camBound = this;
		}
	}
}
