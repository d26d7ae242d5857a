using UnityEngine;

/// <summary>
/// The settings window's text size slider: starts at the font controller's current font size and
/// sets it on each change, for the next section laid out.
/// </summary>
public class BBTextSizeSlider : BBSliderWithValueLabel
{
	protected override void Start()
	{
		base.Start();
		setInitialSliderValue(BBFontController.instance.currentFontSize);
	}

	public override void sliderValueDidChange()
	{
		BBFontController.instance.currentFontSize = sliderValue;
	}
}
