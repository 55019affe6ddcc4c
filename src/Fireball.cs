using UnityEngine;

// --- a shot (the ball attack, Character.shoot): flies by vel and hurts the first fighter of another team it touches,
// then goes, or goes after endFrame frames
public class Fireball : GameObj
{
	public Character shooter;

	void FixedUpdate ()
	{
		pos += vel;
		transform.position = pos;
		Character[] list = FindObjectsOfType<Character> ();
		for (int i = 0; i < list.Length; i++) {
			Character c = list [i];
			Vector3 d = pos - c.pos;
			if (c.teamID != teamID && c.hp > 0 && !c.isIdle && c.invFrame <= Common.FrameCount () && Mathf.Abs (d.x) < 0.6f && Mathf.Abs (d.z) < 0.8f && d.y > -0.5f && d.y < 2f) {
				if (shooter) {
					shooter.hurt (c, damage, false, this);
				}
				endFrame = 0;
				break;
			}
		}
		if (++stateFrame > endFrame) {
			Destroy (gameObject);
		}
	}
}
