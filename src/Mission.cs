public class Mission
{
	// one row a mission (id 1 is also training): mob or duel, the reward, then the fighters:
	// the first for the "boss" spawner, the others one for each regular spawner in turn
	static readonly string[] table = {
		"mob 100 trashvigilante trashjumper trashshooter",
		"mob 120 brock trashvigilante trashjumper trashshooter trashjumper",
		"mob 140 berfa trashshooter trashvigilante trashjumper trashshooter",
		"duel 200 jimothy",
		"mob 160 macabre trashjumper trashshooter trashvigilante trashjumper trashvigilante",
		"mob 180 midshooter trashvigilante midjumper trashshooter trashjumper",
		"duel 250 raven",
		"mob 200 bearwolf midjumper trashvigilante midshooter trashjumper trashshooter",
		"mob 220 lord midjumper midshooter trashvigilante trashshooter midjumper",
		"mob 240 midboss midjumper midshooter midjumper midshooter trashvigilante",
		"duel 300 nameless",
		"mob 260 hanger trashjumper midshooter midjumper trashshooter midjumper",
		"duel 350 shmeenis",
		"mob 280 messenger midjumper midshooter trashvigilante midjumper midshooter",
		"mob 300 envoy midshooter midjumper trashshooter midjumper trashjumper",
		"duel 400 jacob",
		"mob 320 crushinator midjumper midshooter midjumper midshooter trashvigilante",
		"mob 340 spongebob trashjumper midjumper trashshooter midshooter midjumper",
		"mob 360 donatello midjumper midshooter midboss midjumper midshooter",
		"mob 380 smith midboss midjumper midshooter midjumper midshooter",
		"duel 500 eagle",
	};

	public int missionID;
	public string[] charList;
	public bool isMob;
	public int reward;

	public Mission (int id)
	{
		missionID = id;
		// ids past the table play its last mission
		string[] row = table [System.Math.Max (1, System.Math.Min (id, table.Length)) - 1].Split (' ');
		isMob = row [0] == "mob";
		reward = int.Parse (row [1]);
		charList = new string[row.Length - 2];
		System.Array.Copy (row, 2, charList, 0, charList.Length);
	}
}
