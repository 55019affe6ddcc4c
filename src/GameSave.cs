using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

// the saved record, kept as JSON under persistentDataPath
public class GameSave
{
	public const int MAX_CHAR = 50;

	public static GameSave instance = new GameSave ();
	/// <summary>
	/// System.Text.Json writes only public properties by default. This class has only fields, so
	/// without IncludeFields nothing would be saved.
	/// </summary>
	static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	public List<string> equipListChar = new List<string> ();
	/// <summary>
	/// Indexed by character id, so the character list must hold no more than MAX_CHAR entries.
	/// </summary>
	public int[] charStatus = new int[MAX_CHAR];	// 0 locked, 1 unlocked, 2 owned, 3 on trial
	public int[] charTryCount = new int[MAX_CHAR];
	public int[] charLevel = new int[MAX_CHAR];
	/// <summary>
	/// One entry per save slot, saveRecordID 0 to 3.
	/// </summary>
	public int[] unlockedStageID = new int[] { 1, 1, 1, 1 };	// per saveRecordID
	public int[] weaponLevel = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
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

	static string path ()
	{
		return Path.Combine (Application.persistentDataPath, "gamesave.json");
	}

	public static GameSave load ()
	{
		if (!File.Exists (path ())) {
			return new GameSave ();
		}
		// Members missing from the file keep their initial values. An array in the file replaces
		// the default whole, keeping the file's length.
		return JsonSerializer.Deserialize<GameSave> (File.ReadAllText (path ()), options);
	}

	public void save ()
	{
		// Rewrites the whole file every time.
		File.WriteAllText (path (), JsonSerializer.Serialize (this, options));
	}
}
