using UnityEngine;

/// <summary>
/// Very simple script that tries to localize the labels it's attached to using the specified key.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Localize")]
[RequireComponent(typeof(UIWidget))]
public class UILocalize : MonoBehaviour
{
	public string key;
	
	/// <summary>
	/// Localize the widget on enable, but only if it has been localized already.
	/// </summary>
	
	void OnEnable () { if (mStarted) OnLocalize(); }
	
	/// <summary>
	/// Localize the widget on start.
	/// </summary>
	
	void Start ()
	{
		// The flag is set before localizing, so later OnEnable calls re-localize. An enable that
		// comes before Start is skipped, and Start does the first pass.
		mStarted = true;
		OnLocalize();
	}

    private bool mStarted;

    /// <summary>
    /// Manually set the label's value.
    /// </summary>

    public string value
    {
        set
        {
            // A null or empty translation leaves the widget unchanged.
            if (string.IsNullOrEmpty(value)) return;

            UIWidget w = GetComponent<UIWidget>();

            UILabel lbl = w as UILabel;
            UISprite sp = w as UISprite;

            if (lbl != null)
            {
                // If this is an input field, also set the default text
                UIInput input = NGUITools.FindInParents<UIInput>(lbl.gameObject);
                
                // For an input's own label, the placeholder is set instead of the text, so typed
                // input is not overwritten.
                if (input != null && input.label == lbl)
                {
                    input.defaultText = value;
                }
                else lbl.text = value;
            }
			else if(sp != null)
			{
			    UIButton btn = NGUITools.FindInParents<UIButton>(sp.gameObject);
					
				// When the sprite is the button's tween target, normalSprite is updated too.
				// Otherwise the button's state changes would restore the old sprite.
				if (btn != null && btn.tweenTarget == sp.gameObject)
				{
					btn.normalSprite = value;
				}	

				sp.spriteName = value;
				// Resizes the widget to the new sprite's native size.
				sp.MakePixelPerfect();
			}
        }
    }

    /// <summary>
    /// Localize the label on localization events.
    /// </summary>

    void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            // If no key was specified, use the label's current text
            UILabel lbl = GetComponent<UILabel>();

            // The label's original text is stored as the key. Later localizations then use it
            // rather than the already translated text.
            if (lbl != null) key = lbl.text;
        }
 
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }
}
