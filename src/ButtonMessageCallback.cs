/*
 * Invokes the delegate set by SetAction on each OnClick message, if one is set.
 */
using UnityEngine;
using System;

public class ButtonMessageCallback : MonoBehaviour {

	public Action action;

	public void SetAction(Action action) {
		this.action = action;
	}

	void OnClick () {
		if (action != null) action();
	}
}
