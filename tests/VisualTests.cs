using UnityEngine;
using Xunit;

public class VisualTests
{
	/// <summary>
	/// A click halfway through the 0.4 s animation; the animation would end 0.25 s later only if
	/// the click did not restart it.
	/// </summary>
	static void clickWhileAnimating(GameObject button)
	{
		Engine.Run(0.2f);
		button.SendMessage("OnClick");
		Engine.Run(0.25f);
	}

	[Fact]
	public void DebugPanelOpensAndClosesAndIgnoresClicksWhileAnimating()
	{
		TestWorld.reset();
		Vector4 closed = new Vector4(0, 0, 100, 10);
		Vector4 open = new Vector4(0, 0, 100, 500);
		UIPanel panel = new GameObject("DebugPanel").AddComponent<UIPanel>();
		panel.clipRange = closed;
		GameObject console = new GameObject("Console");
		GameObject button = new GameObject("ShowDebug");
		BBShowDebugAction action = button.AddComponent<BBShowDebugAction>();
		action.clippingPanel = panel;
		action.openRange = open;
		action.objectsToActivate = new GameObject[] { console };
		Engine.Step();
		Assert.False(console.activeSelf);

		button.SendMessage("OnClick");
		Assert.True(console.activeSelf);
		clickWhileAnimating(button);
		Assert.Equal(open, panel.clipRange);
		Assert.True(console.activeSelf);

		button.SendMessage("OnClick");
		Assert.False(console.activeSelf);
		clickWhileAnimating(button);
		Assert.Equal(closed, panel.clipRange);
		Assert.False(console.activeSelf);
	}
}
