using UnityEngine;

// Convinces the editor to draw a gizmo indicating where a slot should be placed on a ship
public class SlotPositioner : MonoBehaviour {
	public Vector3 displayOffset = Vector3.zero;

	/// <summary>
	/// The color comes from the name prefix, so "Turret2" is yellow and any unmatched name is gray.
	/// </summary>
	void OnDrawGizmos() {
		if (name.StartsWith ("Machinegun"))
			Gizmos.color = Color.green;
		else if (name.StartsWith ("Turret"))
			Gizmos.color = Color.yellow;
		else if (name.StartsWith ("Cannon"))
			Gizmos.color = Color.red;
		else if (name.StartsWith ("Rocket"))
			Gizmos.color = Color.blue;
		else if (name.StartsWith ("Torpedo"))
			Gizmos.color = Color.cyan;
		else
			Gizmos.color = Color.gray;
		// The sphere has a fixed radius of 0.1 world units.
		Gizmos.DrawSphere (transform.position, 0.1f);
	}
}
