/*
 * Loads the one scene picked by index LevelToLoad from sceneName, ending the step before the load
 * starts. Fast-forward does the same.
 */
using UnityEngine;

public class EnterEitherScenesStoryEvent : StoryEvent
{
    public int LevelToLoad;
    public string[] sceneName;
    public bool hideIris;

    public EnterEitherScenesStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return "Load " + sceneName[LevelToLoad];
        }
    }


    public override void OnEventEnter()
    {
        manager.EndCurrentEvent(this);

        LevelLoadManager.LoadLevel(sceneName[LevelToLoad], hideIris);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
