using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine for each test: the shipped Resources as data and an empty documents folder.
/// </summary>
public static class TestWorld
{
	public static string repositoryRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.csproj"))) {
			dir = Path.GetDirectoryName(dir);
		}
		return dir;
	}

	public static void reset()
	{
		Engine.Reset();
		Application.dataPath = repositoryRoot();
		string documents = Path.Combine(Path.GetTempPath(), "gamebook-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(documents);
		Application.persistentDataPath = documents;
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// The config manager and notification server alone, for tests of the model classes.
	/// </summary>
	public static BBConfigManager services()
	{
		reset();
		GameObject control = new GameObject("_SCENE_CONTROL");
		control.AddComponent<BBNotificationServer>();
		control.AddComponent<BBConfigManager>();
		return BBConfigManager.instance;
	}
}
