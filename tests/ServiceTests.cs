/*
 * Tests the notification server and the layered config without loading a book. Recorder components
 * write each call they get into a shared static list, which the test clears before each phase. The
 * config test adds entries at the game, book and temp layers and checks the typed lookups and the
 * order in which layers win.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	/// <summary>
	/// Every instance adds to the one static list, so two recorders show the order of calls between
	/// objects.
	/// </summary>
	public class Recorder : MonoBehaviour
	{
		public static List<string> calls = new List<string>();
		public bool destroyOnPing;

		void Start()
		{
			calls.Add(name + " Start");
			// Registering in Start asks for a lateLoad call after Start.
			BBNotificationServer.instance.registerForLateLoad(gameObject);
		}

		void Ping()
		{
			calls.Add(name + " Ping");
			if (destroyOnPing) {
				// Destroying itself on the first Ping checks that the server skips observers that
				// have been destroyed.
				Destroy(gameObject);
			}
		}

		void lateLoad()
		{
			calls.Add(name + " lateLoad");
		}
	}

	[Fact]
	public void NotificationsReachObserversByNameAndLateLoadFollowsStart()
	{
		TestWorld.services();
		Recorder.calls.Clear();
		GameObject first = new GameObject("first");
		first.AddComponent<Recorder>().destroyOnPing = true;
		GameObject second = new GameObject("second");
		second.AddComponent<Recorder>();
		BBNotificationServer.instance.addObserver(first, "Ping");
		BBNotificationServer.instance.addObserver(second, "Ping");
		BBNotificationServer.instance.addObserver(second, "Other");

		Engine.Step();
		// All Start calls come before any lateLoad call in the same step.
		Assert.Equal(new[] { "first Start", "second Start", "first lateLoad", "second lateLoad" }, Recorder.calls);

		Recorder.calls.Clear();
		BBNotificationServer.instance.postNotification("Ping");
		Engine.Step();
		BBNotificationServer.instance.postNotification("Ping");
		// The first Ping reaches both, the second only reaches second, since first is destroyed
		// after the step; the second post is recorded without a step, so delivery happens during
		// the post call.
		Assert.Equal(new[] { "first Ping", "second Ping", "second Ping" }, Recorder.calls);
	}

	[Fact]
	public void ConfigLayersAndTypedLookups()
	{
		BBConfigManager config = TestWorld.services();
		Assert.Equal("sample", config.stringForKey("gamebookPrefix"));
		// Before any entries are added, the values come from the base config that
		// TestWorld.services() loads.
		Assert.Equal("Reader", config.stringForKey("default name"));

		Hashtable root = new Hashtable();
		root["number"] = 4.0;
		root["text number"] = "5";
		root["flag"] = "YES";
		root["lower flag"] = "yes";
		root["colour"] = "255,0,127.5";
		config.addGameConfigEntries(root);
		Hashtable book = new Hashtable();
		book["default name"] = "Hero";
		config.addBookConfigEntries(book);

		// The book layer wins over the base value of "default name".
		Assert.Equal("Hero", config.stringForKey("default name"));
		Assert.Equal(4, config.intForKey("number"));
		// A numeric string is parsed as an int, and a missing key gives 0.
		Assert.Equal(5, config.intForKey("text number"));
		Assert.Equal(0, config.intForKey("missing"));
		Assert.True(config.boolForKey("flag"));
		// Only the exact string "YES" counts as true; "yes" does not.
		Assert.False(config.boolForKey("lower flag"));
		Assert.False(BBSystemHelper.boolFromHashObject(null));
		Color colour = config.colorForKey("colour");
		Assert.Equal(1f, colour.r);
		// Colour parts are 0 to 255 and are divided by 255, so 255 gives 1 and 127.5 gives 0.5.
		Assert.Equal(0.5f, colour.b);
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			// Under a culture that uses a comma for decimals, "127.5" must still read as 127.5.
			Assert.Equal(0.5f, config.colorForKey("colour").b);
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(Color.white, config.colorForKey("missing"));

		Hashtable temp = new Hashtable();
		temp["number"] = "9";
		config.addTempConfigEntries(temp);
		// The temp layer wins over the game layer, and resetting it brings back 4 while keeping
		// the book value.
		Assert.Equal(9, config.intForKey("number"));
		config.resetTempConfig();
		Assert.Equal(4, config.intForKey("number"));
		Assert.Equal("Hero", config.stringForKey("default name"));
		config.resetBookConfig();
		config.resetTempConfig();
		// Resetting the book layer brings back the base name.
		Assert.Equal("Reader", config.stringForKey("default name"));
	}
}
