public class Mission
{
	public int missionID;
	public string[] charList;
	public bool isMob;
	public int reward;

	public Mission (int id)
	{
		missionID = id;
		charList = new string[] { "jimothy" };
		isMob = true;
		reward = 100;
	}
}
