using UnityEngine;

public static class GameObjectExtensions
{
	// Unity has no GameObject.GetActive(); the callers mean activeSelf
	public static bool GetActive (this GameObject obj)
	{
		return obj.activeSelf;
	}
}
