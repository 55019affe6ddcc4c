using UnityEngine;

public class MyCamera : MonoBehaviour
{
	static MyCamera instance;

	public static MyCamera getInstance ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	// eases toward the players' camera target, held at camOffset from it
	void LateUpdate ()
	{
		transform.position = Vector3.Lerp (transform.position, MapManager.targetCamPos + MapManager.camOffset, 0.1f);
	}
}
