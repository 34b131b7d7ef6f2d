/*
 * Root game screen view. Start gives the player fleet to the fleet sub-views, the galaxy to the
 * galaxy screen and the story event manager to the events displayer. It then shows the date and
 * quest name, and sends the fleet home when no quest is active. Play runs the time loop: one step
 * at once, then one per sampled interval while IsPlaying holds. Stop and any battle change end the
 * loop. ReturnToBase asks for confirmation before finishing a quest.
 */
using System;
using UniRx;
using UnityEngine;

public class GameRootManagerView : GameRootManagerViewViewBase {

	public FleetNewStatusPopup newFleetStatusPopupUi;
	public StellarSystemFleetView stellarSystemFleetView;
	public CloseFleetView closeFleetView;
	public FleetResourcesUiView fleetResources;
	public FleetShipsSelectionView FleetShipSelection;
	public PlanetActionsDialogsView PlanetActions;
	public FleetTravelUiView FleetTravel;
	public EventsDisplayer EventsDisplayer;
	public GalaxyScreenView GalaxyScreenView;
	public PlayerBattleEventView playerBattleEventView;
	public NavigationView NavigationView;
	private bool IsPlaying;
	private IDisposable playStream;
	public GameObject PlayButton;
	public GameObject StopButton;
	public UILabel DateLabel;
	public UILabel QuestNameLabel;

	// Use this for initialization
	public override void Start() {
		base.Start();
		this.newFleetStatusPopupUi.Fleet = GameRootManager.PlayerFleet;
		this.stellarSystemFleetView.Fleet = GameRootManager.PlayerFleet;
		this.closeFleetView.Fleet = GameRootManager.PlayerFleet;
		fleetResources.Fleet = GameRootManager.PlayerFleet;
		FleetShipSelection.Fleet = GameRootManager.PlayerFleet;
		PlanetActions.Fleet = GameRootManager.PlayerFleet;
		FleetTravel.Fleet = GameRootManager.PlayerFleet;
		this.GalaxyScreenView.Galaxy = GameRootManager.Galaxy;
		UpdateDate();
		
		if (GameRootManager.CurrentQuest != null)
		QuestNameLabel.text = Localization.Get (GameRootManager.CurrentQuest.NameKey + "_NAME");
		
		EventsDisplayer.StoryEventManager = GameRootManager.StoryEventManager;
		if (GameRootManager.CurrentQuest == null && GameRootManager.PlayerFleet != null) {
			// A fleet without a current quest triggers the ReturnToHomeBase command through the
			// controller.
			GameRootManager.Controller.ExecuteCommand(GameRootManager.ReturnToHomeBase);
		}
	}

	public void ToggleTime() {
		if (IsPlaying) {
			Stop();
		} else {
			Play();
		}
	}

	/// <summary>
	/// Hides the stop button, clears the flag and disposes the running stream at once.
	/// </summary>
	public void Stop() {
		IsPlaying = false;
		if (playStream != null) {
			playStream.Dispose();
			playStream = null;
		}
		PlayButton.SetActive(true);
		StopButton.SetActive(false);
	}

	public void Play() {
		// This guard keeps a second Play from creating a second stream.
		if (!IsPlaying) {
			IsPlaying = true;
			StopButton.SetActive(true);
			PlayButton.SetActive(false);
			NavigationView.TravelRoot.mode = TravelScreenMode.SYSTEM;
			ExecuteNextStep();
			UpdateDate();
			fleetResources.RecalculateValues();

			// Sample emits at most once per interval from the per-frame stream. TakeWhile also
			// ends the stream as soon as IsPlaying turns false.
			playStream = UpdateAsObservable()
				.Sample(TimeSpan.FromSeconds(Consts.ONE_TURN_TRANSMISSION_REAL_TIME))
				.TakeWhile(_ => IsPlaying)
				.Subscribe(x => {
					ExecuteNextStep();
					UpdateDate();
					fleetResources.RecalculateValues();
				});
			playStream.DisposeWith(this);
		}
	}

	public override void CurrentBattleChanged(Battle value) {
		base.CurrentBattleChanged(value);
		// Any battle change stops time, including when the battle is cleared; the battle view is
		// shown only for a non-null battle.
		playerBattleEventView.gameObject.SetActive(value != null);
		Stop();
	}

	private void UpdateDate() {
		DateLabel.text = GameRootManager.Date.ToString();
	}

	#region New Navigation

	public void ReturnToBase() {
		//coming from events
		if (GameRootManager.CurrentQuest == null) {
			// With no quest, finishing happens without a confirmation dialog.
			ExecuteFinishCurrentQuest();
			return;
		}

		bool freeRoam = GameRootManager.CurrentQuest.FreeRoam;
		// The title and subtitle keys depend on FreeRoam. Confirming turns off ship status
		// notifications before the quest is finished.
		DialogWindowHolder popup = DialogWindowManager.Instance.ShowDialog()
			.PopulateTitle(Localization.Get(freeRoam ? "MENU_TITLE_LEAVE_ROAM_QUEST" : "MENU_TITLE_LEAVE_QUEST"))
			.PopulateSubTitle(Localization.Get(freeRoam ? "MENU_SUBTITLE_LEAVE_ROAM_QUEST" : "MENU_SUBTITLE_LEAVE_QUEST"))
			.SetPositiveAction("MENU_BUTTON_LEAVE_QUEST", () => {
				newFleetStatusPopupUi.NotifyShipStatuses = false;
				ExecuteFinishCurrentQuest();
			})
			.SetNegativeTitle("MENU_BUTTON_CLOSE");
		// The layout is finalized only after all parts of the dialog are set.
		popup.FinalizeLayout();
	}

	#endregion
}
