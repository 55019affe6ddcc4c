using UnityEngine;

public class CameraBound : MonoBehaviour
{
	public static CameraBound current;
	public GameObject spawnBound;
}
