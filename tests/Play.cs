/*
 * Play.Until steps frames until a condition holds or the time runs out, then asserts the
 * condition.
 */
using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's scenes with fresh saved data and plays them.
static class Play
{
	public static void Load(string scene)
	{
		// A new file named by a Guid under the temp folder means no saved value carries over from
		// an earlier load or test.
		Host.PrefsFile = Path.Combine(Path.GetTempPath(), "ProgramTests", Guid.NewGuid() + ".json");
		Scenes.Load(scene);
		Host.Frame();
	}

	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	public static GameManager Game { get { return UnityEngine.Object.FindObjectOfType<GameManager>(); } }
	public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	public static bool Shows(string text) { return Host.Screen().Any(s => s.Contains(text)); }

	// An enemy fighter of the scene's spawner, placed where given.
	public static GameObject Enemy(Vector3 at)
	{
		return UnityEngine.Object.Instantiate(Get<NpcSpawner>("EnemySpawner").Objectman[0], at, Quaternion.identity);
	}

	public static void Until(Func<bool> done, float seconds)
	{
		// The time budget is counted in Host.FrameTime steps; done is checked again after the loop
		// so a timeout fails the test.
		for (float t = 0; t < seconds && !done(); t += Host.FrameTime) Host.Frame();
		Assert.True(done());
	}
}
