// The host's part: what Unity does for the game. It builds the scene the game's first scene holds
// (GameUI, MapManager, the camera, Purchaser, UserInfo, the face-cam overlay, the log viewer), presses what a player would press, runs frames
// on the engine stand-in and prints what the game's code makes of it.
using System;
using System.Collections;
using UnityEngine;

static class Program
{
	static void Main()
	{
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brawler-example-" + Environment.ProcessId);
		Screen.width = 1280;
		Screen.height = 720;

		new GameObject("MapManager").AddComponent<MapManager>();
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.AddComponent<MyCamera>();
		new GameObject("GameUI").AddComponent<GameUI>();
		new GameObject("Purchaser").AddComponent<Purchaser>();
		UnityEngine.Object.Instantiate(Resources.Load("uiUserInfo", typeof(GameObject)));
		UnityEngine.Object.Instantiate(Resources.Load("faceCam", typeof(GameObject)));
		GameObject log = new GameObject("Reporter");
		log.AddComponent<Reporter>();
		log.AddComponent<ReporterGUI>();

		Run(10);
		Show("title");
		Press("btnPlay");
		Run(10);
		Show("character select");
		Press("btnSelect");
		Run(10);
		Show("story");
		Press("btnDialogOK");
		Run(40);
		Show("fight starts");

		// the player walks to the nearest enemy (or on to the right) and fights it: A attacks, now and then B jumps, and B jumps a shot that comes near
		bool continued = false;
		for (int frame = 0; frame < 6000 && GameUI.state == GameUI.ST_READY; frame++)
		{
			if (GameUI.msgBoxStatus == "continueWait")
			{
				// the player is down and the game asks to continue: once, the player earns a continue through an ad
				Show("continue?");
				if (continued)
					break;
				continued = true;
				Press("btnEarn");
			}
			GameObj enemy = Character.player ? MapManager.getClosestEnemy(Character.player) : null;
			float gap = enemy ? enemy.pos.x - Character.player.pos.x : 99;
			bool near = Mathf.Abs(gap) < 1.5f;
			Input.SetKey(KeyCode.RightArrow, gap > 0 && (!near || frame % 16 == 0));
			Input.SetKey(KeyCode.LeftArrow, gap < 0 && (!near || frame % 16 == 0));
			Input.SetKey(KeyCode.J, near && frame % 16 == 4);
			GameObj shot = Character.player ? MapManager.getClosestFireball(Character.player) : null;
			Input.SetKey(KeyCode.K, frame % 300 == 250 || (shot && Mathf.Abs(shot.pos.x - Character.player.pos.x) < 3));
			PlayerLoop.Frame();
			if (frame % 500 == 0)
				Show("fight, frame " + frame);
		}
		Input.SetKey(KeyCode.RightArrow, false);
		Input.SetKey(KeyCode.LeftArrow, false);
		Input.SetKey(KeyCode.J, false);
		Run(60);
		Show("end");
		Console.WriteLine("message box: " + GameUI.msgBoxStatus);
		foreach (Exception e in PlayerLoop.errors)
			Console.WriteLine("error: " + e.Message);
	}

	static void Press(string handler)
	{
		Console.WriteLine("> press " + handler);
		typeof(UICanvases).GetMethod(handler).Invoke(GameUI.objUI.GetComponent<UICanvases>(), null);
	}

	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++)
			PlayerLoop.Frame();
	}

	static void Show(string label)
	{
		Console.WriteLine("[" + label + "] frame " + Time.frameCount + ", screen " + (GameUI.objUI ? GameUI.objUI.name : "-") + ", state " + GameUI.state + ", coins " + GameSave.instance.myCoin);
		foreach (Character c in UnityEngine.Object.FindObjectsOfType<Character>())
		{
			if (c.transform.parent)
				Console.WriteLine(string.Format("  {0,-22} team {1} state {2,4} pos {3} hp {4}", c.name, c.teamID, c.state, c.pos, c.hp));
		}
	}
}
