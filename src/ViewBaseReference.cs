/*
 * Keeps an assigned ViewBase, else finds one on its own GameObject at Awake.
 */
using UnityEngine;

public class ViewBaseReference : MonoBehaviour
{
	public ViewBase ViewBase;

	public ViewBaseReference ()
	{
	}

	void Awake()
	{
		if (ViewBase == null)
			ViewBase = GetComponent<ViewBase> ();
	}
}
