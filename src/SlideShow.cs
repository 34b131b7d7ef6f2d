/*
 * Plays a list of slides, each with a sprite and a localized caption. For each slide, the
 * darkening overlay fades out over HalfFadeTime, the slide stays for SlideTime, the overlay fades
 * back in, and the next slide starts. After the last slide the object deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlideShow : MonoBehaviour
{
	[System.Serializable]
	public class SlideItem
	{
		public Sprite slide;
		public string textLocalized;
	}

	public UI2DSprite DarkenSprite;
	public UI2DSprite Slide;
	public UILabel Text;

	public float SlideTime = 8.0f;
	public float HalfFadeTime = 0.5f;

	public List<SlideItem> Slides;

	/// <summary>
	/// Starts at -1 so the first NextSlide call shows index 0.
	/// </summary>
	private int currentSlideIndex = -1;
	private UIRoot[] otherRoots;

	void Start()
	{
		NextSlide();
		StartCoroutine(SlideAnimation());
	}

	public void NextSlide()
	{
		// Stopping every coroutine first means a manual call skips the current animation rather
		// than running two at once.
		StopAllCoroutines();
		currentSlideIndex++;
		if (currentSlideIndex >= Slides.Count)
		{
			gameObject.SetActive(false);
		}
		else
		{
			var slide = Slides[currentSlideIndex];
			SetNewSlide(slide);
			StartCoroutine(SlideAnimation());
		}
	}

	private IEnumerator SlideAnimation()
	{
		var timePassedFadeOut = 0.0f;
		while (timePassedFadeOut < HalfFadeTime)
		{
			timePassedFadeOut += Time.deltaTime;
			// Alpha falls from 1 toward 0; with HalfFadeTime 0.5, after 0.25 seconds it is 0.5.
			DarkenSprite.alpha = 1 - timePassedFadeOut / HalfFadeTime;
			yield return null;
		}

		yield return new WaitForSeconds(SlideTime);

		var timePassedFadeIn = 0.0f;
		while (timePassedFadeIn < HalfFadeTime)
		{
			timePassedFadeIn += Time.deltaTime;
			DarkenSprite.alpha = timePassedFadeIn / HalfFadeTime;
			yield return null;
		}

		NextSlide();
	}

	private void SetNewSlide(SlideItem slide)
	{
		Slide.sprite2D = slide.slide;
		Text.text = Localization.Get(slide.textLocalized);
	}
}
