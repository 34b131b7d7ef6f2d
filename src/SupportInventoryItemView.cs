/*
 * Colours a support inventory item by its type, using the palette in GlobalColorsHolder.
 */
using System;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

public class SupportInventoryItemView : SupportInventoryItemViewViewBase
{

    /// <summary>
    /// Each of the four support types has its own colour. Any other value throws
    /// ArgumentOutOfRangeException, so adding a type requires a new case here.
    /// </summary>
    public override Color GetColor()
    {
        var holder = GlobalColorsHolder.Instance;
        switch (SupportItem.Type)
        {
            case SupportItemType.SIMPLE:
                return holder.ItemColorSimple;
            case SupportItemType.SHIELD:
                return holder.ItemColorShield;
            case SupportItemType.ENGINE:
                return holder.ItemColorEngine;
            case SupportItemType.CREW:
                return holder.ItemColorCrew;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

 

}
