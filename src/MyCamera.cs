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
}
