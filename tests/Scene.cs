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

	public static GameObject View(string name)
	{
		return (GameObject)Object.Instantiate(Resources.Load(name, typeof(GameObject)));
	}
}
