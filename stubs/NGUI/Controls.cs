// Stand-in for NGUI's controls and layout containers: buttons hold their onClick delegates, sliders keep a stepped value and report changes; layout is not computed since nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>The button being clicked; headless nothing clicks, so it stays null.</summary>
    public static UIButton current;

    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white, disabledColor = Color.gray, hover = Color.white, pressed = Color.white;
    public GameObject tweenTarget;
    public string normalSprite;
    public Sprite normalSprite2D;
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    public bool value;
}

public class UISlider : MonoBehaviour
{
    float mValue = 1f;
    public int numberOfSteps;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>0..1, snapped to numberOfSteps positions when there are more than one; a change runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            var v = Mathf.Clamp01(value);
            if (numberOfSteps > 1) v = Mathf.RoundToInt(v * (numberOfSteps - 1)) / (float)(numberOfSteps - 1);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    public string defaultText;
}

public class UITable : MonoBehaviour
{
    public bool repositionNow;
    public void Reposition() { }
}

public class UIGrid : MonoBehaviour
{
    public bool repositionNow;
    public float cellWidth, cellHeight;
    public void Reposition() { }
}

public class UIScrollView : MonoBehaviour { public void ResetPosition() { } }

public static class UITooltip { public static void Show(string text) { } }
