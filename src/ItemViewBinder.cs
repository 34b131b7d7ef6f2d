/*
 * Hands an item model to the weapon view when it is a WeaponItemViewModel, and to the support view
 * otherwise.
 */
using UnityEngine;

public class ItemViewBinder : MonoBehaviour 
{
	public ItemViewBase WeaponItemView;
	public ItemViewBase SupportItemView;

	public void DoBind(ItemViewModel item)
	{
		if (item is WeaponItemViewModel)
		{
			WeaponItemView.Item = item;
		}
		else
		{
			SupportItemView.Item = item;
		}
	}
}
