/*
 * Support hull slot whose installed item is shown as a SupportHullItemView.
 */
using UnityEngine;

public class SupportSlotHullView : SupportSlotHullViewViewBase
{
    public override HullItemView CreateViewFromValue(ItemViewModel value)
    {
        return CreateView<SupportHullItemView>(value);
    }
}
