/*
 * Sequences UI tweeners. Enabling the object restarts FromStartTweeners together with random
 * delays, rewinds Tweeners and starts the first one. Each later Next call plays the following
 * tweener, forward or in reverse depending on whether PlayReverseAndDisable has set the reversed
 * flag. DoDisable clears that flag and deactivates the object.
 */
using UnityEngine;

public class EnabledTweenersActivator : MonoBehaviour {
    public UITweener[] Tweeners;
    public UITweener[] FromStartTweeners;
    public UITweener[] DisableTweeners;
    public float RandomDelaysRange;


    private int currentIndex = 0;
    private bool reversed;

	void OnEnable () {
        reversed = false;
        FromStartTweeners.ForEach(tweener =>
        {
            tweener.delay = Random.Range(0, RandomDelaysRange);
            tweener.ResetToBeginning();
            PlayForward(tweener);
        });

	    // Starting at -1 lets the increment inside Next land on index 0, the first tweener.
	    currentIndex = -1;
        Tweeners.ForEach(tweener => tweener.ResetToBeginning());
        Next();
    }

    public void PlayReverseAndDisable()
    {

        if (!gameObject.activeInHierarchy) return;
        reversed = true;
        
        DisableTweeners.ForEach(tweener => PlayReverse(tweener));
    }

    private void PlayForward(UITweener tweener)
    {
        tweener.delay = Random.Range(0, RandomDelaysRange);
        tweener.PlayForward();
        tweener.ResetToBeginning();
        tweener.enabled = true;
    }
    private void PlayReverse(UITweener tweener)
    {
        tweener.delay = Random.Range(0, RandomDelaysRange);
        tweener.PlayReverse();
        tweener.ResetToBeginning();
        tweener.enabled = true;
    }

    public void Next()
    {
        currentIndex++;
        // Once the index passes the last tweener, further Next calls do nothing until OnEnable
        // resets the index.
        if(currentIndex < Tweeners.Length)
        if(!reversed)
            PlayForward(Tweeners[currentIndex]);
        else
            PlayReverse(Tweeners[currentIndex]);
        
    }

    public void DoDisable()
    {
        reversed = false;
        gameObject.SetActive(false);
    }
}
