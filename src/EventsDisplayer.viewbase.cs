/*
 * Base view for the story event manager, with empty virtual hooks for subclasses. Bind routes each
 * AddEvent execution and every change to the PendingEvents collection to those hooks.
 */
using UnityEngine;

public class EventsDisplayerViewBase : StoryEventManagerViewBase
{
	public override ViewModel CreateModel() { return RequestViewModel(GameManager.Container.Resolve<StoryEventManagerController>()); }
	public virtual void AddEventExecuted() { }
	public virtual void PendingEventsAdded(StoryEventViewModel item) { }
	public virtual void PendingEventsRemoved(StoryEventViewModel item) { }

	/// <summary>
	/// Both toggles default to true; clearing one in serialized data skips its binding in Bind.
	/// </summary>
	[HideInInspector]
	[UFToggleGroup("AddEvent")]
	public bool _BindAddEvent = true;
	[HideInInspector]
	[UFToggleGroup("PendingEvents")]
	public bool _BindPendingEvents = true;

	public override void Bind()
	{
		base.Bind();
		if (_BindAddEvent) this.BindCommandExecuted(StoryEventManager.AddEvent, AddEventExecuted);
		if (_BindPendingEvents) this.BindCollection(StoryEventManager._PendingEventsProperty, PendingEventsAdded, PendingEventsRemoved);
	}
}
