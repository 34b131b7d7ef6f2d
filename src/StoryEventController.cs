/*
 * Finishes story events. A finished event removes itself from its origin's event list. A finished
 * battle event also finishes the event and, when a won-event id is set, asks the story event
 * manager to add that event.
 */
using System.Collections.Generic;
using UniRx;

public class StoryEventController : StoryEventControllerBase
{
    public StoryEventController()
    {
    }

    public override void InitializeStoryEvent(StoryEventViewModel storyEvent)
    {

    }

    public override void ApplyOption(StoryEventViewModel storyEvent, StoryEventOption arg)
    {
        base.ApplyOption(storyEvent, arg);
    }

    public override void EventIsFinished(StoryEventViewModel storyEvent, StoryEventOption arg)
    {
        base.EventIsFinished(storyEvent, arg);
        if (storyEvent.Origin != null)
            storyEvent.Origin.Events.Remove(storyEvent);
    }

    public override void BattleEventIsFinished(StoryEventViewModel storyEvent, StoryEventOption arg)
    {
        base.BattleEventIsFinished(storyEvent, arg);
        ExecuteCommand(storyEvent.EventIsFinished, arg);
        // arg and arg.BattleDesc must be non-null here; a null or empty WonEventId adds no event.
        if (!string.IsNullOrEmpty(arg.BattleDesc.WonEventId)) GameRootManager.StoryEventManager.Controller.ExecuteCommand(GameRootManager.StoryEventManager.AddEvent, arg.BattleDesc.WonEventId);
    }
}
