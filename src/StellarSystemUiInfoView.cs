/*
 * Shows the localized name of a star system in a UILabel.
 */
using UnityEngine;

public class StellarSystemUiInfoView : StellarSystemUiInfoViewViewBase
{
    public UILabel Name;

    public override void AfterBind()
    {
        base.AfterBind();
        // Applies the current key at once, without waiting for a change.
        NameKeyChanged(StellarSystem.NameKey);
    }

    public override void NameKeyChanged(string value)
    {
        base.NameKeyChanged(value);
        // A null key leaves the label showing its previous text.
        if (value != null)
            Name.text = Localization.Get(value);
    }

}
