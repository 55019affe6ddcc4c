using UnityEngine;

public class Common
{
	public static AudioSource music;
	static AudioSource sound;
	// one seeded generator, so every client draws the same numbers; RndReal is not seeded
	static System.Random rnd = new System.Random (1234);
	static System.Random rndReal = new System.Random ();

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
		return rndReal.Next (max);
	}

	// a number from the text's characters, the same in every run (string.GetHashCode differs from process to process on .NET)
	public static int StableHash (string text)
	{
		int h = 0;
		for (int i = 0; i < text.Length; i++) {
			h = h * 31 + text [i];
		}
		return h;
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

	// the floor (y = 0) or the highest top of a solid box below p
	public static float getGroundHeight (Vector3 p)
	{
		float height = 0;
		BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider> ();
		for (int i = 0; i < boxes.Length; i++) {
			if (boxes [i].isTrigger || !boxes [i].enabled) {
				continue;
			}
			Bounds b = boxes [i].bounds;
			if (p.x >= b.min.x && p.x <= b.max.x && p.z >= b.min.z && p.z <= b.max.z && b.max.y <= p.y && b.max.y > height) {
				height = b.max.y;
			}
		}
		return height;
	}

	public static string getMyPlayerID ()
	{
		return Character.player ? Character.player.objectID : null;
	}

	// angles in radians: moves angle toward target by at most rate, the short way round
	public static float turnTo (float angle, float target, float rate)
	{
		float diff = (target - angle) % (Mathf.PI * 2);
		if (diff > Mathf.PI) {
			diff -= Mathf.PI * 2;
		}
		if (diff < -Mathf.PI) {
			diff += Mathf.PI * 2;
		}
		if (Mathf.Abs (diff) <= rate) {
			return target;
		}
		return angle + (diff > 0 ? rate : -rate);
	}

	public static void PlayForcedSound (string name)
	{
		if (!sound) {
			sound = new GameObject ("sound").AddComponent<AudioSource> ();
		}
		sound.clip = Resources.Load (name, typeof(AudioClip)) as AudioClip;
		sound.Play ();
	}

	public static void PlayMusic (string name)
	{
		if (GameSave.instance.hasMusic) {
			music.clip = Resources.Load (name, typeof(AudioClip)) as AudioClip;
			music.Play ();
		}
	}

	public static void PlaySound (string name)
	{
		if (GameSave.instance.hasSound) {
			PlayForcedSound (name);
		}
	}
}
