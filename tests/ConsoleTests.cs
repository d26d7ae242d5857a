/*
 * Checks that the debug console appends each message as a line to console.txt in the documents
 * directory, that appending writes add to a data file, that the backquote notification toggles the
 * console, and that a fake touch sends a Began phase and then an Ended phase to its target.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ConsoleTests
{
	public class TouchRecorder : MonoBehaviour
	{
		/// <summary>
		/// Records the phase of each singleTouch message sent to its game object, in order.
		/// </summary>
		public List<TouchPhase> phases = new List<TouchPhase>();

		void singleTouch(BBTouchEvent touch)
		{
			phases.Add(touch.phase);
		}
	}

	[Fact]
	public void ConsoleAppendsMessagesToItsFileAndToggles()
	{
		TestWorld.startGame();
		BBDebugConsole console = Object.FindObjectOfType(typeof(BBDebugConsole)) as BBDebugConsole;
		console.addLogMessage("first");
		console.addLogMessage("second");
		Assert.Equal("first\nsecond\n", File.ReadAllText(BBSystemHelper.documentsDirectory() + "console.txt"));
		Assert.Same(console, BBDebugConsole.instance);
		string data = BBSystemHelper.documentsDirectory() + "data";
		// With its last argument true the write appends, so two one-byte writes leave the bytes 1
		// and 2.
		BBSystemHelper.writeDataToFile(data, new byte[] { 1 }, true);
		BBSystemHelper.writeDataToFile(data, new byte[] { 2 }, true);
		Assert.Equal(new byte[] { 1, 2 }, File.ReadAllBytes(data));

		BBNotificationServer.instance.postNotification("BBBackquoteButtonPressed");
		Assert.True(console.showConsole);
		BBNotificationServer.instance.postNotification("BBBackquoteButtonPressed");
		Assert.False(console.showConsole);
	}

	[Fact]
	public void FakeTouchSendsBeganThenEnded()
	{
		TestWorld.reset();
		GameObject target = new GameObject("target");
		TouchRecorder recorder = target.AddComponent<TouchRecorder>();

		BBFakeTouchEvent touch = new BBFakeTouchEvent(null);
		touch.doFakeTouch(target);
		touch.touchOff();

		Assert.Equal(new[] { TouchPhase.Began, TouchPhase.Ended }, recorder.phases);
		Assert.Equal(10001, touch.touchID);
	}
}
