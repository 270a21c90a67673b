/*
 * Every test shares the static engine, saved prefs file and analytics parameter queue, so the
 * constructor clears all three and tests run one at a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, no saved prefs and nothing queued.</summary>
public abstract class EngineTest
{
	protected EngineTest()
	{
		Engine.Reset();
		File.Delete(PlayerPrefs.path);
		while (WStatic.getNextParams() != "") {
		}
	}

	/// <summary>
	/// Runs seconds / 0.02 frames of 0.02 s each: Run(2) runs 100 frames.
	/// </summary>
	protected static void Run(float seconds)
	{
		for (int i = 0; i < seconds / 0.02f; i++)
			Engine.Frame(0.02f);
	}

	protected static List<GameObject> Active(string name)
	{
		return Engine.objects.Where(g => g.name == name && g.activeInHierarchy).ToList();
	}

	protected static void AssertNoException()
	{
		Assert.DoesNotContain(Engine.log, l => l.Contains("Exception"));
	}
}
