/*
 * Adds a background prefab under a button and shows it whenever the button is enabled, staggering
 * its appearance across buttons at higher quality levels. A static list of enabled animated
 * buttons sets each new button's delay, and OnDisable removes a button from that list. Below that
 * quality level the background appears at once, and a child sprite animation is shown on its last
 * frame. Each frame, the button's enabled state drives the widget alpha and the visibility of
 * background children whose names contain "Button".
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class AdvButtonManager : MonoBehaviour {

	public bool InstantShowing;

    public static readonly float APPEAR_DELAY = 0.2f;

    private GameObject CreatedBackground;
    
    private UI2DSpriteAnimation uiAnimation;
    private bool justAppeared;

    /// <summary>
    /// Shared by all instances, so the order in which buttons are enabled decides their delays.
    /// </summary>
    private static List<AdvButtonManager> animatedObjects = new List<AdvButtonManager>();
    private Component[] children;

    private UIButton button;
    private UIWidget widget;

	void Awake(){
		button = GetComponent<UIButton>();
		widget = GetComponent<UIWidget>();
	}

    void Start ()
    {
        CreatedBackground = Instantiate(GlobalColorsHolder.Instance.ButtonBackgroundPrefab);
        CreatedBackground.transform.AttachToParent(transform);

        uiAnimation = GetComponentInChildren<UI2DSpriteAnimation>();
        if(uiAnimation != null)
            uiAnimation.gameObject.SetActive(false); //hack
        CreatedBackground.SetActive(false);

        // Unity runs OnEnable before Start, while CreatedBackground is still null, so the first
        // enable does nothing and is repeated here.
        OnEnable();
    }

    void OnEnable()
    {
        if (CreatedBackground != null)
        {
            if (QualitySettings.GetQualityLevel() >= Consts.ANIMATED_BUTTONS_ENABLE_MIN_LEVEL)
            {
                // The delay uses the count before this button is added: with three buttons already
                // listed it is 0.6 s. InstantShowing gives 0, yet the button still joins the list.
                StartCoroutine(ShowDelay(!InstantShowing ? APPEAR_DELAY*animatedObjects.Count : 0));
                animatedObjects.Add(this);
            }
            else
            {
                CreatedBackground.SetActive(true);
                StartCoroutine("DirtyDelay");
            }

            if (uiAnimation != null)
            {
                uiAnimation.enabled = false;
                uiAnimation.gameObject.SetActive(true);
                // The idle sprite becomes the animation's final frame, so the button rests on its
                // end state.
                button.normalSprite2D = uiAnimation.frames[uiAnimation.frames.Length - 1];
            }
        }
    }

    void OnDisable()
    {
        // Removing this button from the list shortens the delays for buttons enabled later, even
        // where the quality level changed since it was enabled. The branch depends on the quality
        // level at disable time.
        animatedObjects.Remove(this);
        if (CreatedBackground != null && QualitySettings.GetQualityLevel() >= Consts.ANIMATED_BUTTONS_ENABLE_MIN_LEVEL) 
        {
            CreatedBackground.SetActive(false);
            StopCoroutine("ShowDelay");
        }
        else
            StopCoroutine("DirtyDelay");

        if (uiAnimation != null)
        {
            uiAnimation.Pause();
            uiAnimation.ResetToBeginning();
            uiAnimation.gameObject.SetActive(false);
        }
    }

    IEnumerator ShowDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        CreatedBackground.SetActive(true);
        if (uiAnimation != null)
        {
            uiAnimation.gameObject.SetActive(true);
            uiAnimation.Play();
        }
    }

    IEnumerator DirtyDelay()
    {
        yield return new WaitForSeconds(0.01f);
        if (uiAnimation != null)
        {
            var sprite = uiAnimation.GetComponent<UI2DSprite>();
            sprite.sprite2D = uiAnimation.frames[uiAnimation.frames.Length - 1];
            sprite.SetDirty();
        }
    }

    void Update()
    {
        if (button != null)
        {
            // Disabled buttons are drawn at half alpha.
            widget.alpha = button.isEnabled ? 1 : 0.5f;
            CreatedBackground.transform.ForEachChild(child =>
            {
                if (child.name.Contains("Button"))
                    child.gameObject.SetActive(button.isEnabled);
            });
        }
            
    }

	void OnClick(){
		MasterAudio.PlaySoundAndForget ("ButtonClick");
	}
}
