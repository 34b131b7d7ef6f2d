/*
 * Clicking sets the global Time.timeScale to fastenValue. With disableOnMatch, the button is
 * disabled while that speed is already in effect.
 */
using UnityEngine;

public class TimeFastener : MonoBehaviour
{
    public UIButton button;
    public float fastenValue = 3;
    public bool disableOnMatch = true;
    

    void Awake() => button = GetComponent<UIButton>();

    void Update()
    {
        if(disableOnMatch) button.isEnabled = !(Time.timeScale == fastenValue);
    }

    void OnClick() => Time.timeScale = fastenValue;
}
