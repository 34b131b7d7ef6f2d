/*
 * Star info panel whose name is the localized text for the star's NameKey.
 */
using UnityEngine;

public class StarUiInfoView : StarUiInfoViewViewBase
{
    public override string GetName()
    {
        return Localization.Get(Star.NameKey);
    }
}
