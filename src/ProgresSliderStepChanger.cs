/*
 * Moves the slider one step up or down per click; with numberOfSteps 5 the step is 1/4 = 0.25.
 */
using UnityEngine;

public class ProgresSliderStepChanger : MonoBehaviour
{
    public bool IsAdding;
    public UISlider slider;

    void OnClick()
    {
        float step = 1.0f / (slider.numberOfSteps - 1);

        if(IsAdding)
            slider.value += step;
        else
            slider.value -= step;
    }
}
