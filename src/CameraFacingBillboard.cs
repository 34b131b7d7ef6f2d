/*
 * Each frame, after updates, turns this object to face the main camera.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	private void LateUpdate()
	{
		transform.LookAt(Camera.main.transform, transform.up);
	}
}
