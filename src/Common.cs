using UnityEngine;

public class Common
{
	public static AudioSource music;
	static System.Random rnd = new System.Random (1234);

	public static int FrameCount ()
	{
		return Time.frameCount;
	}

	public static int Rnd (int max)
	{
		return rnd.Next (max);
	}

	public static float Rnd (float max)
	{
		return (float)rnd.NextDouble () * max;
	}

	public static int Rnd (int max, GameObj seed)
	{
		return Rnd (max);
	}

	public static float Rnd (float max, GameObj seed)
	{
		return Rnd (max);
	}

	public static int RndReal (int max)
	{
		return new System.Random ().Next (max);
	}

	public static float getDist (float dx, float dz)
	{
		return Mathf.Sqrt (dx * dx + dz * dz);
	}

	public static float getDist3 (Vector3 d)
	{
		return Mathf.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
	}

	public static float getDist3 (Vector3 a, Vector3 b)
	{
		return getDist3 (a - b);
	}

	public static float getGroundHeight (Vector3 p)
	{
		return 0;
	}

	public static string getMyPlayerID ()
	{
		return Character.player ? Character.player.objectID : null;
	}

	public static float turnTo (float angle, float target, float rate)
	{
		return target;
	}

	public static void PlayForcedSound (string name)
	{
	}

	public static void PlaySound (string name)
	{
	}
}
