using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Wraps its holder to the child objects extents, and causes wrapped scoll views to re-evaluate their breadbth
/// 
/// Wraps holder widget to content in its child grids, then informs a local ScrollView of wrappin in holder widget 
/// 
/// scroll view may need to be restarted after repositioning
/// </summary>
public class ResizerToWrap : MonoBehaviour {
	UIScrollView _localScrollView;
	UIWidget _holderWidget;

    /// <summary>
    /// Throws unless this object has a UIWidget and a UIScrollView is on it or a parent.
    /// </summary>
    void init() {
        _holderWidget = gameObject.GetComponent<UIWidget>();
        if (_holderWidget == null)
            throw new Exception("No holder widget in wrapper to resize");

        _localScrollView = GetComponentInParent<UIScrollView>();
        if (_localScrollView == null)
            throw new Exception("No scroll in wrapper to resize");
    }
    // Need to wait until the end of the frame to wrap the content
    [ContextMenu("Execute")]
	public void WrapContent() {
        // References are looked up on first use.
        if (_holderWidget == null || _localScrollView == null) init();
        
		updateAllChildrenTables();

		wrapContentInner();

		alignContentInner();

        //not a 2nd call during reposition
        if (gameObject.activeInHierarchy)
            StartCoroutine(DoReposition());
	}

    private IEnumerator DoReposition() {
        // Repeats the layout at frame end, after the rest of this frame's updates have run.
        yield return new WaitForEndOfFrame();

        updateAllChildrenTables();

        wrapContentInner();

        //Aligns the content
        //it doesn't look like this is wrapping too the content, need to recenter and repack
        alignContentInner();

        // Waits two more frames before aligning once more.
        yield return null;
        yield return null;

        //go again
        alignContentInner();
    }

	private void updateAllChildrenTables() {
		//we need to update all grids to get their positions
        BroadcastMessage("CreatePanel", SendMessageOptions.DontRequireReceiver);
        foreach(var grid in GetComponentsInChildren<UIGrid>()) grid.Reposition();
        foreach(var table in GetComponentsInChildren<UITable>()) table.Reposition();
		
		//then refresh 
		_holderWidget.Update();
		_holderWidget.GetComponentInParent<UIPanel>().Update();
	}

	private void alignContentInner() {
		//Aligns the content
		_localScrollView.ResetPosition();
	}

	private void wrapContentInner() {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        // Rounds up so content is never cut off: bounds of 120.2 by 80.5 give 121 by 81.
        _holderWidget.SetDimensions(Mathf.CeilToInt(bounds.size.x), Mathf.CeilToInt(bounds.size.y));

		_holderWidget.ResizeCollider();
	}
}
