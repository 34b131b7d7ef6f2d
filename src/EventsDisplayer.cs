/*
 * Shows pending story events one at a time as a light dialog. Each added event calls Show, and
 * removing the event on screen clears currentEvent and shows the next one. Show always displays
 * the head of PendingEvents; Populate pauses the game root and lists only the options whose
 * availability keys are all held.
 */
using UnityEngine;
using System.Linq;

public class EventsDisplayer : EventsDisplayerViewBase
{
	public GameRootManagerView GameRootManagerView;

	private StoryEventViewModel currentEvent;

	public override void PendingEventsAdded(StoryEventViewModel item)
	{
		base.PendingEventsAdded(item);
		Show();
	}

	public override void PendingEventsRemoved(StoryEventViewModel item)
	{
		base.PendingEventsRemoved(item);
		if (currentEvent == item)
		{
			currentEvent = null;
			Show();
		}
	}

	public void Show()
	{
		if (StoryEventManager.PendingEvents.Count > 0)
		{
			// Appending an event behind the one on screen leaves the head unchanged, so this
			// returns instead of rebuilding the dialog.
			if(currentEvent == StoryEventManager.PendingEvents[0])
				return;

			var happendEvent = StoryEventManager.PendingEvents[0];
			Populate(happendEvent);
			currentEvent = StoryEventManager.PendingEvents[0];
		}
	}

	public void Populate(StoryEventViewModel happendEvent)
	{
		GameRootManagerView.Stop();

		var builder = DialogWindowManager.Instance
			.ShowLightDialog()
			.PopulateTitle(Localization.Get("TITLE_WARNING_EVENT"))
			.PopulateSubTitle(Localization.Get(happendEvent.GetName()))
			.AddText(Localization.Get(happendEvent.GetDescription()))
			.AddText("\n");

		// An option with a null or empty clause always shows; otherwise every key must be in the
		// story flags or the current quest keys. Example: a clause {A, B} with flag A and quest
		// key B shows the option, but a missing B hides it.
		happendEvent.Options.Where(option =>
		{
			if (option.AvailabilityClause == null || option.AvailabilityClause.Count == 0)
				return true;

			var manager = GameRootManagerView.GameRootManager;
			var allKeys = manager.StoryFlags.ToList().Concat(manager.CurrentQuest.CurrentKeys).ToList();
			return option.AvailabilityClause.All(item => allKeys.Contains(item));
		}).Each((x, index) =>
		{
			// The delegate calls OnOptionSelected by name with the option as its only parameter,
			// so renaming that method breaks the buttons.
			var eventDelegate = new EventDelegate(this, "OnOptionSelected");
			eventDelegate.parameters[0].value = x;
			builder.AddInsideButton("\n" + Localization.Get(x.TitleKey) + "\n",
				eventDelegate);
		});

		builder.HideDialogButtons();
		builder.FinalizeLayout();
		return;
	}

	public void OnOptionSelected(StoryEventOption option)
	{
		// Applies the option through the shown event's controller, then fires this view's
		// ApplySelectedOption command; currentEvent must still be set when this runs.
		currentEvent.Controller.ExecuteCommand(currentEvent.ApplyOption, option);
		ExecuteApplySelectedOption(option);
	}
}
