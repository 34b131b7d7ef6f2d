/*
 * Styles a draggable support item in a slot. It tints the item's first child by support type and
 * shows an extra marker when the item has a variable effect.
 */
using UnityEngine;
using System.Linq;
using UniRx;
using System;

public class SupportItemSlotView : SupportItemSlotViewViewBase
{
    public GameObject CrewAllItems;
   
    public override void AfterBind()
    {
        base.AfterBind();
        // The marker is active when at least one influence effect's type carries the VARIABLE
        // flag; with no influences it stays hidden.
        CrewAllItems.SetActive(Item.Influence.Any(item => item.Type.Flags.Contains(EffectFlag.VARIABLE)));
    }

    public override void ApplyStyle()
    {
        base.ApplyStyle();
        // Requires the first child transform to carry a UI2DSprite; the tint is applied to that
        // sprite.
        var sprite = transform.GetChild(0).GetComponent<UI2DSprite>();
        var holder = GlobalColorsHolder.Instance;
        switch (SupportItem.Type)
        {
            case SupportItemType.SIMPLE:
                sprite.color = holder.ItemColorSimple;
                break;
            case SupportItemType.SHIELD:
                sprite.color = holder.ItemColorShield;
                break;
            case SupportItemType.ENGINE:
                sprite.color = holder.ItemColorEngine;
                break;
            case SupportItemType.CREW:
                sprite.color = holder.ItemColorCrew;
                break;
            default:
                // Types with no colour case throw, just as in GetColor elsewhere.
                throw new ArgumentOutOfRangeException();
        }
    }
}
