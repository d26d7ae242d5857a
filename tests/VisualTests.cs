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
	public void DebugPanelShowsTheDiceTestButtonsAndIgnoresClicksWhileAnimating()
	{
		TestWorld.startGame();
		Host.execute("Play OnClick");
		Assert.Null(Host.find("RunDiceTest"));
		GameObject button = Host.find("ShowDebug");
		UIPanel panel = Host.find("DiceTest").GetComponent<UIPanel>();
		Vector4 closed = panel.clipRange;

		button.SendMessage("OnClick");
		Assert.NotNull(Host.find("RunDiceTest"));
		clickWhileAnimating(button);
		Assert.Equal(button.GetComponent<BBShowDebugAction>().openRange, panel.clipRange);
		Assert.NotNull(Host.find("StopDiceTest"));

		button.SendMessage("OnClick");
		Assert.Null(Host.find("StopDiceTest"));
		clickWhileAnimating(button);
		Assert.Equal(closed, panel.clipRange);
		Assert.Null(Host.find("RunDiceTest"));
	}
}
