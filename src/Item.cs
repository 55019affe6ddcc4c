using UnityEngine;

/// <summary>
/// Stats for one character, looked up by its exact prefab name in table. An unknown name keeps the
/// field defaults and has every skill enabled.
/// </summary>
public class Item
{
	// --- the characters: name, display name, stars, AI state, walk speed, damage, grab anim, moves
	// moves: s super, S air super, c combo, C air combo, g gesture
	static readonly object[][] table = {
		new object[] { "chareagle", "Eagle", 3, GameObj.AI_EAGLE, 0.09f, 12f, "", "scCgS" },
		new object[] { "charlouise", "Louise", 2, GameObj.AIWALK, 0.1f, 10f, "", "scCgS" },
		new object[] { "charjimothy", "Jimothy", 1, GameObj.AIWALK, 0.08f, 10f, "", "scCgS" },
		new object[] { "chartrashvigilante", "Vigilante", 1, GameObj.AI_TRASHVIGILANTE, 0.07f, 6f, "", "c" },
		new object[] { "chartrashjumper", "Jumper", 1, GameObj.AI_TRASHJUMPER, 0.08f, 6f, "", "cC" },
		new object[] { "chartrashshooter", "Shooter", 1, GameObj.AI_TRASHSHOOTER, 0.07f, 6f, "", "cg" },
		new object[] { "charbvulcrux", "Vulcrux", 3, GameObj.AIBVULCRUX, 0.08f, 12f, "", "scg" },
		new object[] { "charbrock", "Brock", 3, GameObj.AI_BROCK, 0.07f, 14f, "grab", "scg" },
		new object[] { "charberfa", "Berfa", 3, GameObj.AI_BERFA, 0.08f, 12f, "", "scCg" },
		new object[] { "charmacabre", "Macabre", 3, GameObj.AI_MACABRE, 0.08f, 12f, "", "scCg" },
		new object[] { "charmidshooter", "Gunner", 2, GameObj.AI_MIDSHOOTER, 0.08f, 10f, "", "scg" },
		new object[] { "charraven", "Raven", 3, GameObj.AI_RAVEN, 0.1f, 12f, "grab", "scCgS" },
		new object[] { "charbearwolf", "Bearwolf", 4, GameObj.AI_BEARWOLF, 0.08f, 16f, "grab", "scg" },
		new object[] { "charlord", "Lord", 4, GameObj.AI_LORD, 0.08f, 14f, "grab", "scCgS" },
		new object[] { "charmidboss", "Brute", 2, GameObj.AI_MIDBOSS, 0.07f, 12f, "", "scg" },
		new object[] { "charmidjumper", "Leaper", 2, GameObj.AI_MIDJUMPER, 0.09f, 10f, "", "scCg" },
		new object[] { "charnameless", "Nameless", 4, GameObj.AI_NAMELESS, 0.09f, 14f, "grab", "scCgS" },
		new object[] { "charshmeenis", "Shmeenis", 3, GameObj.AI_SHMEENIS, 0.09f, 12f, "grab", "scCgS" },
		new object[] { "charhanger", "Hanger", 3, GameObj.AI_HANGER, 0.08f, 12f, "grab", "scCg" },
		new object[] { "charjacob", "Jacob", 4, GameObj.AI_JACOB, 0.09f, 14f, "grab", "scCgS" },
		new object[] { "charmessenger", "Messenger", 4, GameObj.AI_MESSENGER, 0.1f, 14f, "grab", "scCgS" },
		new object[] { "charenvoy", "Envoy", 4, GameObj.AI_ENVOY, 0.09f, 14f, "grab", "scCgS" },
		new object[] { "charcrushinator", "Crushinator", 5, GameObj.AI_CRUSHINATOR, 0.07f, 18f, "grab", "scg" },
		new object[] { "charspongebob", "Sponge", 3, GameObj.AI_SPONGEBOB, 0.09f, 12f, "", "scCgS" },
		new object[] { "chardonatello", "Donatello", 4, GameObj.AI_DONATELLO, 0.09f, 14f, "", "scCgS" },
		new object[] { "charsmith", "Smith", 5, GameObj.AI_SMITH, 0.09f, 16f, "", "scCgS" },
		new object[] { "dog", "Dog", 1, GameObj.ST_DOG, 0.12f, 6f, "", "" },
	};
	/// <summary>
	/// Index-parallel with skillFlags: flag j names skill j. Both fill skillList from slot 1.
	/// </summary>
	static readonly string[] skillNames = { "Combo", "Air Combo", "Super", "Air Super", "Gesture" };
	const string skillFlags = "cCsSg";

	public string name;
	public string displayName;
	public int starCount = 1;
	/// <summary>
	/// Slot 0 is always "Attack". Slots 1 to 5 follow skillFlags and hold null where the character
	/// lacks the move.
	/// </summary>
	public string[] skillList = new string[6];
	public float walkSpeed = 0.08f;
	public float baseDamage = 10;

	public int aiAttack = GameObj.S_ATTACK;
	public int aiCreativeAttack = GameObj.S_COMBO;
	public int aiCounterAttack = GameObj.S_LOWATTACK;
	public int aiBallAttack = GameObj.S_GESTURE;
	public int aiAntiAir = GameObj.AI_AIRCOMBO;
	public int aiAntiBall = GameObj.S_BLOCK;
	public int aiAttackPercent = 50;
	public int aiShootPercent = 20;
	public int aiWakePercent = 50;
	public int aiGrabPercent = 20;
	public Vector3 aiAttackRange = new Vector3 (1.5f, 1, 0.6f);
	public Vector3 aiRemoveRange = new Vector3 (30, 30, 0);
	public int[] aiList = new int[] { GameObj.AIWALK };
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
		// Fallback for names with no row, e.g. "charfoo" shows as "foo".
		displayName = charName.StartsWith ("char") ? charName.Substring (4) : charName;
		skillList [0] = "Attack";
		for (int i = 0; i < table.Length; i++) {
			object[] row = table [i];
			if ((string)row [0] != charName) {
				continue;
			}
			displayName = (string)row [1];
			// These casts need the exact boxed types: stars and AI state as int, speed and damage
			// as float literals. A double in the table throws InvalidCastException here.
			starCount = (int)row [2];
			aiList = new int[] { (int)row [3] };
			walkSpeed = (float)row [4];
			baseDamage = (float)row [5];
			aiGrabAnim = (string)row [6];
			string moves = (string)row [7];
			// Contains is case-sensitive, so "c" and "C" are separate moves.
			hasCombo = moves.Contains ("c");
			hasAirCombo = moves.Contains ("C");
			hasSuper = moves.Contains ("s");
			hasAirSuper = moves.Contains ("S");
			hasGesture = moves.Contains ("g");
			// --- stronger characters charge faster and reach further
			chargeSpeedX = 330 - starCount * 30;
			// Keep stars under 11 or both speeds reach zero. With 3 stars a charge fills in 240
			// and 480 frames, attack range x is 1.7 and attack chance is 55.
			chargeSpeedY = 660 - starCount * 60;
			aiAttackRange.x = 1.4f + starCount * 0.1f;
			aiAttackPercent = 40 + starCount * 5;
			// A missing move falls back to one every character has.
			if (!hasCombo) {
				aiCreativeAttack = GameObj.S_LOWATTACK;
			}
			if (!hasAirCombo) {
				aiAntiAir = GameObj.S_JUMPATTACK;
			}
			if (!hasGesture) {
				aiBallAttack = GameObj.S_CHARGE;
			}
			// Matches both trashshooter and midshooter.
			if (charName.Contains ("shooter")) {
				aiShootPercent = 50;
			}
			for (int j = 0; j < skillFlags.Length; j++) {
				// E.g. moves "cg" gives Attack, Combo, null, null, null, Gesture.
				skillList [j + 1] = moves.Contains (skillFlags [j].ToString ()) ? skillNames [j] : null;
			}
			// The first matching row wins.
			return;
		}
		for (int j = 0; j < skillNames.Length; j++) {
			skillList [j + 1] = skillNames [j];
		}
	}
}
