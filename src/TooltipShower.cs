/*
 * Shows a localized tooltip from a key, with an optional second line from a sub-key wrapped in
 * NGUI colour markup. Populate sets the keys that OnTooltip uses when NGUI sends that message.
 */
using UnityEngine;

public class TooltipShower : MonoBehaviour {

	public string Key;
	public string SubKey;

	public static void ShowTooltipRuntime(string key, string subKey = "")
	{
		string tooltipLocalized = Localization.Get(key);
		if (!string.IsNullOrEmpty(subKey))
			tooltipLocalized += "\n[999999]" + Localization.Get(subKey) + "[-]";
		UITooltip.Show(tooltipLocalized);
	}

	public void Populate(string key, string subKey = "")
	{
		Key = key;
		SubKey = subKey;
	}

	void OnTooltip()
	{
		ShowTooltipRuntime(Key, SubKey);
	}
}
