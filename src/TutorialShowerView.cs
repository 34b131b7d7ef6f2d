/*
 * Calls a named tutorial method on TutorialScript after a short delay and only once. The coroutine
 * waits delay plus 0.1 seconds, does nothing in story debug mode, and records MethodToShow in
 * TutorialFlags so later runs skip it.
 */
using System;
using System.Collections;
using UnityEngine;

public class TutorialShowerView : TutorialShowerViewViewBase
{
    public string MethodToShow;
    public float delay;

    private readonly float _baseDelay = 0.1f;

    public override void AfterBind()
    {
        base.AfterBind();
        
        // StartCoroutine needs an active object, so an inactive one waits for OnEnable to start
        // the tutorial.
        if (gameObject.activeInHierarchy)
            StartCoroutine(ShowTutorialIfNone());
    }

    public override void OnEnable()
    {
        base.OnEnable();
        if (GameRootManager != null && GameRootManager.PlayerFleet != null)
            StartCoroutine(ShowTutorialIfNone());
    }
    
    public IEnumerator ShowTutorialIfNone()
    {
        yield return new WaitForSeconds(delay + _baseDelay);
        
        if (Consts.STORY_DEBUG_MODE)
            yield break;
        
        if (!GameRootManager.TutorialFlags.Contains(MethodToShow) && TutorialScript.Instance != null)
        {
            // Because of DontRequireReceiver, a MethodToShow with no matching method raises no
            // error, and the flag is still added.
            TutorialScript.Instance.SendMessage(MethodToShow, SendMessageOptions.DontRequireReceiver);
            GameRootManager.TutorialFlags.Add(MethodToShow);
        }
    }
}
