using System.Collections.Generic;

public class GameSave
{
	public const int MAX_CHAR = 50;

	public static GameSave instance = new GameSave ();

	public List<string> equipListChar = new List<string> ();
	public int[] charStatus = new int[MAX_CHAR];
	public int[] charTryCount = new int[MAX_CHAR];
	public int[] charLevel = new int[MAX_CHAR];
	public int[] unlockedStageID = new int[4];
	public int[] weaponLevel = new int[20];
	public bool[] hasOutfit = new bool[20];

	public int myCoin;
	public int myLevel = 1;
	public int myOutfitID = -1;
	public int playCount;
	public int qualityLevel;
	public int mapRndID;
	public int continueCount;

	public bool hasPremiumPack;
	public bool hasSound = true;
	public bool hasMusic = true;
	public bool beatCampaign;
}
