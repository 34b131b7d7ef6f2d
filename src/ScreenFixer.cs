/*
 * On Awake, shifts the object by offset along its own axes when the screen's width-to-height ratio
 * is below fixRatio, for example 4:3 (1.33).
 */
using UnityEngine;

public class ScreenFixer : MonoBehaviour
{

	public Vector3 offset;
	public float fixRatio = 1.45f;

	void Awake()
	{
		if(((float)Screen.width/(float)Screen.height) < fixRatio)
		{
			transform.localPosition = transform.localPosition +
			                          (transform.forward*offset.z) + (transform.right*offset.x) + (transform.up*offset.y);
		}
	}
}
