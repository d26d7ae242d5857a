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

	public static string newDocumentsFolder()
	{
		return Path.Combine(Path.GetTempPath(), "gamebook-tests", Guid.NewGuid().ToString("N"));
	}

	public static void reset()
	{
		Engine.Reset();
		Application.dataPath = repositoryRoot();
		string documents = newDocumentsFolder();
		Directory.CreateDirectory(documents);
		Application.persistentDataPath = documents;
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// The game as the example host starts it, on the main menu, with a new documents folder
	/// unless one is given.
	/// </summary>
	public static void startGame(string documents = null)
	{
		UnityEngine.Random.seed = 1;
		Host.start(repositoryRoot(), documents ?? newDocumentsFolder());
	}

	public static BBCharacter character()
	{
		return BBGameController.instance.character;
	}

	public static BBMasterLayout layout()
	{
		return GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();
	}

	/// <summary>
	/// A new game, played from the main menu and taken to that section.
	/// </summary>
	public static BBCharacter openSection(int sectionID)
	{
		startGame();
		Host.execute("Play OnClick");
		layout().linkActionTo(sectionID);
		Host.settle();
		return character();
	}

	/// <summary>
	/// The text of the label on the n-th active object of that name, or null when there is none.
	/// </summary>
	public static string text(string name)
	{
		GameObject found = Host.find(name);
		return found == null ? null : found.GetComponent<UILabel>().text;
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
