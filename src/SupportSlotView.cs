/*
 * UI rules for a support slot: which dragged items it accepts, whether it is drawn large, and its
 * colour.
 */
using UnityEngine;
using System;
using UniRx;

public class SupportSlotView : SupportSlotViewViewBase
{
    /// <summary>
    /// Accepts only support item slot views whose item type equals this slot's type. Example: a
    /// SHIELD item fits a SHIELD slot and is refused by an ENGINE slot.
    /// </summary>
    public override bool CanReceive(SlotItemView slotItemView)
    {
        if (!(slotItemView is SupportItemSlotView)) return false;
        var item = slotItemView.Item as SupportItemViewModel;
        return item.Type == ItemSlot.Type;
    }

    /// <summary>
    /// Only CREW slots are big.
    /// </summary>
    public override bool IsBig()
    {
        return ItemSlot.Type == SupportItemType.CREW;
    }

    /// <summary>
    /// Uses the same type-to-colour mapping as the support item views; unmapped types throw.
    /// </summary>
    public override Color GetSlotColor()
    {
        var holder = GlobalColorsHolder.Instance;
        switch (ItemSlot.Type)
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
