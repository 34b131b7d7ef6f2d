/*
 * Hands this hull item's weapon view model to the manager view on the prefab it created.
 */
using UnityEngine;

public class WeaponHullItemView : WeaponHullItemViewViewBase
{
   
    public override void AfterBind()
    {
        base.AfterBind();
        // When the prefab exists but has no WeaponHullItemManagerView, nothing is passed and
        // nothing is logged.
        if (CreatedItemPrefab != null)
        {
            var managerView = CreatedItemPrefab.GetComponent<WeaponHullItemManagerView>();
            if (managerView != null)
                managerView.WeaponItem = WeaponItem;
        }
        else
        {
            Debug.LogError("CreatedItemPrefab is null");
        }
    }

}
