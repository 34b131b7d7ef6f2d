/*
 * Anchors this object's widget to the target widget so it sits just above the target and matches
 * its width; UpdateHover relies on Awake having cached the widget.
 */
using UnityEngine;

public class HoverAboveWidget : MonoBehaviour {
	private UIWidget widgetCurrent;
	public UIWidget widgetTarget;

	void Awake() {
		this.widgetCurrent = GetComponent<UIWidget>();
	}

	public void UpdateHover () {
		// This height is read before anchoring, so the widget keeps its own height whatever
		// UpdateAnchors does to its size.
		var heightHover = widgetCurrent.height;
		var heightButton = widgetTarget.height;
		var widthButton = widgetTarget.width;

		widgetCurrent.SetAnchor(widgetTarget.transform);
		// Bottom sits one target height up and top that plus this widget's height, so heights 40
		// and 30 give offsets 40 and 70.
		widgetCurrent.bottomAnchor.absolute = heightButton;
		widgetCurrent.topAnchor.absolute = heightButton + heightHover;
		// Integer division halves the width, so a width of 121 gives edges at -60 and 60.
		widgetCurrent.leftAnchor.absolute = -widthButton/2;
		widgetCurrent.rightAnchor.absolute = widthButton/2;
		widgetCurrent.UpdateAnchors();
	}
}
