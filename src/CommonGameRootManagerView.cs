/*
 * Binds the player fleet and base views to the game root's current fleet and base, and drives the
 * turn clock. Populate runs on Start and again after a new game or a return home. Play steps once
 * at once, then keeps stepping and refreshing the date label on a sampled update stream until Stop
 * disposes it or IsPlaying turns false. Start may also offer a rate popup once per run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UniRx;

public class CommonGameRootManagerView: CommonGameRootManagerViewViewBase
{
	/// <summary>
	/// Static, so the popup is offered at most once per process run, even if this view is created
	/// again.
	/// </summary>
	private static bool ShowedRateThisTime = false;
	public List<FleetViewBase> PlayerFleetsViews;
	public List<PlayerBaseViewBase> PlayerBasesViews;
	public float TimeMult = 1;
	private bool IsPlaying = false;
	private IDisposable _playSubscription;
	public UILabel DateLabel;
	public GameObject PlayButton;
	public GameObject StopButton;

	public override void Start()
	{
		base.Start();

		Populate();

		UpdateDate();

		if (!ShowedRateThisTime && PlayerPrefs.GetInt("RATE_POPUP", 0) == 0)
		{
			// The popup needs at least three completed quests and no final answer already stored
			// under RATE_POPUP.
			if (GameRootManager.PlayerBase.Quests.Count(quest => quest.Completed) >= 3)
			{
				var rateUsPopUp = AndroidRateUsPopUp.Create(Localization.Get("LABEL_RATE_US"), Localization.Get("LABEL_RATE_US_DESC"),
					"https://play.google.com/store/apps/details?id=com.belvato.spacefantasy");
				rateUsPopUp.ActionComplete += OnRatePopUpClose;
				ShowedRateThisTime = true;
			}
		}
	}

	public override void GeneratetNewGameExecuted()
	{
		base.GeneratetNewGameExecuted();

		Populate();
	}

	public override void ReturnToHomeBaseExecuted()
	{
		base.ReturnToHomeBaseExecuted();

		Populate();
	}

	void Populate()
	{
		PlayerFleetsViews.ForEach(fleetView => fleetView.Fleet = GameRootManager.PlayerFleet);
		PlayerBasesViews.ForEach(playerBaseView => playerBaseView.PlayerBase = GameRootManager.PlayerBase);
	}

	public void ToggleTime()
	{
		if (IsPlaying)
		{
			Stop();
		}
		else
		{
			Play();
		}
	}

	public void Stop()
	{
		IsPlaying = false;
		if (_playSubscription != null)
		{
			_playSubscription.Dispose();
			_playSubscription = null;
		}
		PlayButton.SetActive(true);
		StopButton.SetActive(false);
	}

	public void Play()
	{
		if (!IsPlaying)
		{
			float rowMultiplier = 1;

				// rowMultiplier is always 4 here, so each step waits
				// ONE_TURN_TRANSMISSION_REAL_TIME * TimeMult * 4 seconds.
				rowMultiplier *= 4;

			IsPlaying = true;

			StopButton.SetActive(true);
			PlayButton.SetActive(false);

			ExecuteNextStep();
			UpdateDate();

			// Stop disposes the subscription at once. DisposeWith ties it to this view's lifetime.
			_playSubscription = UpdateAsObservable()
				.Sample(TimeSpan.FromSeconds(Consts.ONE_TURN_TRANSMISSION_REAL_TIME*TimeMult*rowMultiplier))
				.TakeWhile(_ => IsPlaying)
				.Subscribe(x =>
				{
					ExecuteNextStep();
					UpdateDate();
				});
			_playSubscription.DisposeWith(this);
		}
	}
	
	private void UpdateDate()
	{
		DateLabel.text = GameRootManager.Date.ToString();
	}

	private void OnRatePopUpClose(AndroidDialogResult e)
	{
		// Any answer but REMIND stores the flag so the popup is not offered again, while REMIND
		// leaves it for a later run.
		if ((e != AndroidDialogResult.REMIND))
		{
			PlayerPrefs.SetInt("RATE_POPUP", 1);
		}

		if (e == AndroidDialogResult.RATED)
		{
			Analytics.CustomEvent("USER_RATED", new Dictionary<string, object>()
			{
				{"RATED", true}
			});
		}
		else if (e != AndroidDialogResult.REMIND)
		{
			Analytics.CustomEvent("USER_RATED", new Dictionary<string, object>()
			{
				{"RATED", false}
			});
		}
	}
}
