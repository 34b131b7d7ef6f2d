/*
 * Pushes the serialized alpha into any UIWidget or UIPanel on this object every LateUpdate, in
 * edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AnimatedAlpha : MonoBehaviour
{
	UIWidget mWidget;
	UIPanel mPanel;

	[Range(0, 1)]
	public float alpha = 1f;

	void OnEnable()
	{
		mWidget = GetComponent<UIWidget>();
		mPanel = GetComponent<UIPanel>();
		LateUpdate();
	}

	void LateUpdate()
	{
		if (mWidget != null) { mWidget.alpha = alpha; }
		if (mPanel != null) { mPanel.alpha = alpha; }
	}
}
