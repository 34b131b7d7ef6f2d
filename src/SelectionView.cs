/*
 * Turns multi-tap gestures into selections of stellar systems, bodies, fleets or ships. It
 * raycasts from the tap through the main camera, or through mainCameraOverload when that is set.
 * The view listens for gestures only while enabled and resets the selection on both enable and
 * disable. On enable it also records itself as the current selection view. The two fleet filters
 * restrict which ships a tap may select.
 */
using UnityEngine;

public class SelectionView : SelectionViewViewBase
{
	public static SelectionView CurrentSeletionView;

	public Camera mainCameraOverload;
	public Camera uiCamera;
	public LayerMask uiMask;
	public LayerMask selectableObjectMask;

	public bool deselectOnEmptyTap = false;

	public FleetViewModel ShipFleetSelectionExcludingFilter;
	public FleetViewModel ShipFleetSelectionIncludingFilter;

	private bool IsCursorOnUI(Vector3 point)
	{
		return point.IsCursorOnUI(uiCamera, uiMask);
	}

	public override void Bind()
	{
		base.Bind();
	}

	public override void OnEnable()
	{
		base.OnEnable();
		IT_Gesture.onMultiTapE += OnMultiTap;
		ExecuteReset();
		CurrentSeletionView = this;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		IT_Gesture.onMultiTapE -= OnMultiTap;
		ExecuteReset();
	}

	private void OnMultiTap(Tap tap)
	{
		// Taps that land on UI are ignored, so buttons do not also select world objects.
		if(IsCursorOnUI(tap.pos)) return;

		if(Camera.main == null && mainCameraOverload == null) return;
		var currentCamera = (mainCameraOverload == null) ? Camera.main : mainCameraOverload;

		var ray = currentCamera.ScreenPointToRay(tap.pos);
		RaycastHit hit;

		if(Physics.Raycast(ray, out hit, Mathf.Infinity, selectableObjectMask))
		{
			var hittedObject = hit.collider.transform.gameObject;
			// Every selectable collider is expected to carry a ViewBaseReference that leads back
			// to its view.
			var hitView = hittedObject.GetComponent<ViewBaseReference>().ViewBase;

			if(hitView is StellarSystemViewBase)
			{
				ExecuteSelectStellarSystem(((StellarSystemViewBase)hitView).StellarSystem);
			}
			else if(hitView is ExplorableBodyViewBase)
			{
				ExecuteSelectExplorableBody(((ExplorableBodyViewBase)hitView).ExplorableBody);
			}
			else if(hitView is FleetViewBase)
			{
				ExecuteSelectFleet(((FleetViewBase)hitView).Fleet);
			}
			else if(hitView is ShipHullViewBase)
			{
				// A hull's ship comes from the hull view's parent ship view.
				var shipViewModel = ((ShipViewBase)hitView.ParentView).Ship;

				// A null filter allows everything. An excluding fleet blocks its own ships, and an
				// including fleet allows only its own ships; both must pass.
				var isShipFleetSelectableExcluding = (ShipFleetSelectionExcludingFilter == null || ShipFleetSelectionExcludingFilter != shipViewModel.ParentFleet);
				var isShipFleetSelectableIncluding = (ShipFleetSelectionIncludingFilter == null || ShipFleetSelectionIncludingFilter == shipViewModel.ParentFleet);

				if(isShipFleetSelectableIncluding && isShipFleetSelectableExcluding) ExecuteSelectShip(shipViewModel);
			}
			else
			{
				Debug.LogError("Strange object selected: " + hittedObject.name);
			}
		}
		else if(deselectOnEmptyTap)
		{
			ExecuteReset();
		}
	}
}
