/*
 * Spawns one character prefab at the spawner's place, then removes the spawner. Static counters
 * shared by all spawners hand out the next name from the mission's list: specialID in normal and
 * rumble modes, and spawnID in free-for-all.
 */
using UnityEngine;

public class spawnerBasic : MonoBehaviour 
{
	public static int specialID = 0;
	public string charName;

	public static int spawnID = 0;

	void Start()
	{
		// Outside rumble, index 0 is left to boss spawners, so regular ones start at 1.
		if(!GameUI.isRumble && specialID<1)
			specialID = 1;
		
		if(name.StartsWith("boss"))
		{
			charName = GameUI.currentMission.charList[0];
		}
		else if(specialID < GameUI.currentMission.charList.Length)
		{
			charName = GameUI.currentMission.charList[specialID];
			specialID ++;
		}

		// In rumble only the first regular spawner spawns: it leaves specialID at 1, and the next
		// one raises it to 2 and is removed.
		if(GameUI.isRumble && specialID > 1)
		{
			Destroy(gameObject);
			return;
		}

		if(GameUI.isFFA)
		{
			if(spawnID > GameUI.currentMission.charList.Length -1)
			{
				Destroy(gameObject);
				return;
			}
			else
			{
				charName = GameUI.currentMission.charList[spawnID];
				spawnID ++;
			}
		}

		for(int i=0;i<MapManager.GetInstance().charList.Length;i++)
		{
			if(MapManager.GetInstance().charList[i] && MapManager.GetInstance().charList[i].name == ("char" + charName))
			{
				GameObject se = Instantiate(MapManager.GetInstance().charList[i], transform.position, transform.rotation);
				GameObj go = se.GetComponent<GameObj>();

				se.transform.parent = transform.parent;
				Vector3 vecScale = se.transform.localScale;
				vecScale.x *= transform.localScale.x;
				vecScale.y *= transform.localScale.y;
				vecScale.z *= transform.localScale.z;
				se.transform.localScale = vecScale;

				if(GameUI.isFFA)
				{
					go.isBoss = true;
					// Each free-for-all fighter gets its own team, offset by 10 from the already
					// incremented spawnID.
					go.teamID = spawnID + 10;
				}
				else if(name.StartsWith("boss") || !GameUI.currentMission.isMob)
				{
					go.isBoss = true;
				}
			}
		}
		
		Destroy(gameObject);
	}
}
