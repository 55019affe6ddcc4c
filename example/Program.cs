// The host's part: what Unity does for the game. It builds the scene the game's first scene holds
// (GameUI, MapManager, the camera, Purchaser, UserInfo), presses what a player would press, runs frames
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

		// the player walks right into the room and fights: A attacks, now and then B jumps
		for (int frame = 0; frame < 3000 && GameUI.state == GameUI.ST_READY; frame++)
		{
			GameObj enemy = Character.player ? MapManager.getClosestEnemy(Character.player) : null;
			bool near = enemy && Mathf.Abs(enemy.pos.x - Character.player.pos.x) < 1.5f;
			Input.SetKey(KeyCode.RightArrow, !near && frame % 300 < 200);
			Input.SetKey(KeyCode.J, near && frame % 16 < 2);
			Input.SetKey(KeyCode.K, frame % 300 == 250);
			PlayerLoop.Frame();
			if (frame % 250 == 0)
				Show("fight, frame " + frame);
		}
		Input.SetKey(KeyCode.RightArrow, false);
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
