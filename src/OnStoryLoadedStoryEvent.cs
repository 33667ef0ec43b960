/*
 * Ends on entry only the first time it is the manager's firstEventAfterLoad. After that, or when
 * it is not that event, entering leaves it waiting.
 */
using UnityEngine;

public class OnStoryLoadedStoryEvent : StoryEvent
{
    bool doneFirstLoad = false;

    public OnStoryLoadedStoryEvent()
    {

    }

    public override void OnEventEnter()
    {
        if (!doneFirstLoad)
        {
            if (manager.firstEventAfterLoad == this)
            {
                doneFirstLoad = true;

                manager.EndCurrentEvent(this);
            }
        }
    }

    public override void OnFastForward()
    {
        doneFirstLoad = true;

        manager.EndCurrentEvent(this);
    }
}
