/*
 * Maps a UISlider's 0–1 position into the range min to max. It shows the result in a label and
 * sends sliderValueDidChange with that value.
 */
using UnityEngine;

public class BBSliderWithValueLabel : MonoBehaviour 
{
	
	public float sliderValue;
	public UILabel valueLabel;
	public UISlider slider;

	public bool hot = false;
	
	public float min = 1f;
	public float max = 50f;
    
    protected virtual void Start()
    {
        slider = GetComponent<UISlider>();
    }
    
    public void setInitialSliderValue(float rawValue)
    {
        float range = max - min;
        float offsetFromMin = rawValue - min;
        // The inverse mapping; with defaults min 1 and max 50, a raw value of 25.5 gives 24.5 / 49
        // = 0.5.
        float sliderPosition = offsetFromMin / range;
        slider.sliderValue = sliderPosition;
        slider.ForceUpdate();
        OnSliderChange(sliderPosition);
        
        // OnSliderChange ignores every change until hot is set here.
        hot = true;
        slider.ForceUpdate();
    }
	
	void OnSliderChange(float sliderPosition)
	{
        if(!hot)
        {
            return;
        }
		// With position 0.5 the value is 1 + 49 × 0.5 = 25.5.
		float range = max - min;
		range *= sliderPosition;
		
		sliderValue = min + range;
		valueLabel.text = string.Empty + sliderValue;
		
		gameObject.SendMessage("sliderValueDidChange",sliderValue,SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void sliderValueDidChange()
	{
		
	}
}
