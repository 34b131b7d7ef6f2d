/*
 * On quality levels at or above ANIMATED_BUTTONS_ENABLE_MIN_LEVEL, enabling starts Blink. Blink
 * pauses any tweener, hides the sprite, waits Delay, applies each BlinkTime color at its time, and
 * then re-enables the tweener.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AppearDisappearMarker : MonoBehaviour
{
	[Serializable]
	public class BlinkTime
	{
		public float Time;
		public Color Color;
	}

	private UI2DSprite sprite;
	private UITweener tweener;
	public List<BlinkTime> Blinks;
	public float Delay = 0;

	private void Awake()
	{
		sprite = GetComponent<UI2DSprite>();
		tweener = GetComponent<UITweener>();
	}

	private void OnEnable()
	{
		if (QualitySettings.GetQualityLevel() >= Consts.ANIMATED_BUTTONS_ENABLE_MIN_LEVEL) { StartCoroutine(Blink()); };
	}

	private void OnDisable()
	{
		if (QualitySettings.GetQualityLevel() >= Consts.ANIMATED_BUTTONS_ENABLE_MIN_LEVEL) StopCoroutine(Blink());
	}

	IEnumerator Blink()
	{
		if (tweener != null)
		{
			tweener.enabled = false;
		}

		sprite.color = new Color(0, 0, 0, 0);

		if (Delay > 0)
		{
			yield return new WaitForSeconds(Delay);
		}

		var lastTimer = 0f;

		foreach (var blink in Blinks)
		{
			// Blink times count from the end of Delay, so each wait is a difference: times 0.5
			// then 1.2 wait 0.5 then 0.7, and an earlier or repeated time waits nothing.
			var waitingTime = blink.Time - lastTimer;
			if (waitingTime > 0)
			{
				yield return new WaitForSeconds(waitingTime);
			}

			sprite.color = blink.Color;
			// Under linear color space each blink color's alpha is halved after it is applied.
			if (QualitySettings.activeColorSpace == ColorSpace.Linear)
				sprite.alpha = sprite.alpha/2;
			lastTimer = blink.Time;
		}

		if (tweener != null)
		{
			tweener.enabled = true;
		}
	}
}
