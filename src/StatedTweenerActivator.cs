/*
 * Plays named groups of NGUI tweeners. Choosing a state disables the previous state's tweeners,
 * starts all of its FromStartTweeners together, then starts only the first of its Tweeners. Each
 * later entry plays when Next is called again, so currentState and currentIndex carry the sequence
 * between calls. The reverse variant reverses only the FromStartTweeners; the sequence still plays
 * forward.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class StatedTweenerActivator : MonoBehaviour
{
	[Serializable]
	public class TweenState
	{
		public string Name;
		public UITweener[] Tweeners;
		public UITweener[] FromStartTweeners;
		public bool GetStateFromCurrent;
	}

	public List<TweenState> States;
	
	private int currentIndex;
	private TweenState currentState;

	public void PlayState(string stateName)
	{
		ClearOldState();
		
		// The name must match a configured state, because newState is dereferenced without a
		// check.
		var newState = States.FirstOrDefault(stateOther => stateOther.Name == stateName);
		
		currentState = newState;
		
		newState
			.FromStartTweeners
			.ForEach(tweener => Play(tweener));
		
		// Set to -1 so the increment in Next lands on index 0.
		currentIndex = -1;
		Next();
	}
	
	public void PlayStateReverse(string stateName)
	{
		ClearOldState();
		
		var newState = States.FirstOrDefault(stateOther => stateOther.Name == stateName);
		
		currentState = newState;
		
		newState
			.FromStartTweeners
			.ForEach(tweener => PlayReverse(tweener));
		
		currentIndex = -1;
		Next();
	}

	private void Play(UITweener tweener)
	{
		tweener.ResetToBeginning();
		// After the reset, the start value is taken from the object's present value, so the tween
		// begins from where it is now.
		tweener.SetStartToCurrentValue();
		tweener.enabled = true;
		tweener.PlayForward();
	}
	
	private void PlayReverse(UITweener tweener)
	{
		tweener.ResetToBeginning();
		tweener.SetStartToCurrentValue();
		tweener.enabled = true;
		tweener.PlayReverse();
	}
	
	private void ClearOldState()
	{
		// Union drops duplicates, so a tweener listed in both arrays is disabled once.
		if (currentState != null)
			currentState
				.Tweeners
				.Union(currentState.FromStartTweeners)
				.ForEach(tweener => tweener.enabled = false);
	}

	public void Next()
	{
		// Requires a state chosen by PlayState or PlayStateReverse first. Past the last tweener,
		// Next only advances the index and plays nothing.
		currentIndex++;

		if (currentIndex < currentState.Tweeners.Length)
		    Play(currentState.Tweeners[currentIndex]);
	}
}
