/*
 * Staggers appear tweens for objects that share a group name: each object that is enabled waits
 * APPEAR_DELAY for every member of its group already enabled. A static map keyed by group tracks
 * the enabled members, and disabling removes the object and rewinds its tweens.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AppearSequenceAnimation : MonoBehaviour
{
	public static readonly float APPEAR_DELAY = 0.2f;
	private static Dictionary<string, List<AppearSequenceAnimation>> animatedObjects = new Dictionary<string, List<AppearSequenceAnimation>>();

	public string AppearGroup;
	public UITweener[] AppearTween;
	public AnimatedAlpha AnimatedAlpha;

	void OnEnable()
	{
		if (AnimatedAlpha != null)
			AnimatedAlpha.alpha = 0;

		// Count is read before Add, so the third member enabled in a group gets 0.2 * 2 = 0.4
		// seconds.
		ShowDelay(APPEAR_DELAY * GetForGroup(AppearGroup).Count);

		GetForGroup(AppearGroup).Add(this);
	}

	private void OnDisable()
	{
		GetForGroup(AppearGroup).Remove(this);
		AppearTween.ForEach(tween => tween.ResetToBeginning());
		StopCoroutine("ShowItem");
	}

	void ShowDelay(float delay)
	{
		AppearTween.ForEach(tween =>
		{
			tween.delay = delay;
			tween.ResetToBeginning();
			tween.PlayForward();
		});

		StartCoroutine(ShowItem(delay));
	}

	private IEnumerator ShowItem(float delay)
	{
		// Without AnimatedAlpha nothing waits here, because the tweens already carry the delay
		// themselves.
		if (AnimatedAlpha != null)
		{
			yield return new WaitForSeconds(delay);
			AnimatedAlpha.alpha = 1;
		}
	}

	List<AppearSequenceAnimation> GetForGroup(string group)
	{
		if (animatedObjects.ContainsKey(group))
		{
			return animatedObjects[group];
		}

		var result = new List<AppearSequenceAnimation>();
		animatedObjects[group] = result;
		return result;
	}
}
