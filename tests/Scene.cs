using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Helpers for the tests: a fresh scene and frames, as the engine would run them.
static class Scene
{
	public static void Reset()
	{
		PlayerLoop.Reset();
	}

	public static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			PlayerLoop.Frame();
	}

	public static T Add<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	// the scene Unity would load for the menus (MapManager, camera, GameUI and the given views) on a fresh
	// save folder and game state; the title is up after one frame
	public static void StartGame(params string[] views)
	{
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gametests-" + System.Guid.NewGuid().ToString("N"));
		Restart(views);
	}

	// the game started again on the save folder it has, as a new process would (the language stand-in reads it again)
	public static void Restart(params string[] views)
	{
		Reset();
		I2.Loc.LocalizationManager.DataPath = I2.Loc.LocalizationManager.DataPath;
		PhotonNetwork.Disconnect();
		Everyplay.StopRecording();
		GameUI.isMulti = false;
		GameUI.isTraining = false;
		GameUI.isRumble = false;
		GameUI.isPaused = false;
		GameUI.hasDraft = false;
		GameUI.hasPromoted = false;
		GameUI.hasPurchased = false;
		GameUI.myItem = null;
		GameUI.mapID = 0;
		GameUI.saveRecordID = 0;
		GameUI.secretTapCount = 0;
		GameUI.playerList.Clear();
		MapManager.rootRoom = null;
		MapManager.objectMap.Clear();
		CameraBound.current = null;
		Add<MapManager>("map");
		Add<MyCamera>("camera");
		Add<GameUI>("gameui");
		foreach (string view in views)
			View(view);
		Run(1);
	}

	// the screen GameUI shows
	public static UICanvases Screen()
	{
		return GameUI.objUI.GetComponent<UICanvases>();
	}

	public static GameObject View(string name)
	{
		return (GameObject)Object.Instantiate(Resources.Load(name, typeof(GameObject)));
	}
}
