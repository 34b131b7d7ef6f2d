/*
 * Shows the slider value in this object's label on every change: a floored percentage, or the
 * localized Values entry for the current step.
 */
using UnityEngine;

public class ProgressSliderDialogLabel : MonoBehaviour
{
	public string[] Values;

	public UISlider Slider;
	private UILabel label;
	
	void Awake()
	{
		label = GetComponent<UILabel>();
		EventDelegate.Add(Slider.onChange, new EventDelegate(this, "OnValueChanged"));
	}

	public void OnValueChanged()
	{
	    if (Values == null || Values.Length == 0)
	        label.text = string.Empty + Mathf.FloorToInt(Slider.value*100) + '%';
        else
	    {
            // With 5 steps and value 0.5, index is RoundToInt(4 * 0.5) = 2.
            int index = Mathf.RoundToInt((Slider.numberOfSteps - 1)*Slider.value);
            label.text = Localization.Get(Values[index]);
	    }
	}
}
