using UnityEngine;

public class Item
{
	public string name;
	public string displayName;
	public int starCount = 1;
	public string[] skillList = new string[6];

	public int aiAttack = GameObj.S_ATTACK;
	public int aiCreativeAttack = GameObj.S_COMBO;
	public int aiCounterAttack = GameObj.S_LOWATTACK;
	public int aiBallAttack = GameObj.S_ATTACK;
	public int aiAntiAir = GameObj.S_SUPER;
	public int aiAntiBall = GameObj.S_JUMPATTACK;
	public int aiAttackPercent = 50;
	public int aiShootPercent = 20;
	public int aiWakePercent = 50;
	public int aiGrabPercent = 20;
	public Vector3 aiAttackRange = new Vector3 (1.5f, 1, 0.6f);
	public Vector3 aiRemoveRange = new Vector3 (30, 30, 0);
	public int[] aiList = new int[] { GameObj.AIIDLE };
	public string aiGrabAnim = string.Empty;
	public string idleAnim = "idle";

	public float chargeSpeedX = 300;
	public float chargeSpeedY = 600;
	public float jumpGravY = -0.02f;
	public float jumpVelY = 0.35f;
	public float jumpAttackOffsetY = 0.5f;
	public int flyKickFrame = 10;

	public bool hasSuper = true;
	public bool hasCombo = true;
	public bool hasAirCombo = true;
	public bool hasAirSuper = true;
	public bool hasGesture = true;

	public Item (string charName)
	{
		name = charName;
		displayName = charName.StartsWith ("char") ? charName.Substring (4) : charName;
	}
}
