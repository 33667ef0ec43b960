/*
 * Leaves a message that names the interactive character and the optional arrival door, ends the
 * step, then loads sceneName.
 */
using UnityEngine;

public class EnterSceneStoryEvent : StoryEvent
{
    public string sceneName;
    public string otherSceneDoor;
    /// <summary>
    /// Set to true once a non-empty door name is seen and never cleared, so it stays true on later
    /// entries.
    /// </summary>
    bool usingSpecDoor;
    public bool hideIris;

    public EnterSceneStoryEvent()
    {

    }

    public override string description
    {
        get
        {
            return "\"" + sceneName + "\"";
        }
    }

    public override void OnEventEnter()
    {
        // Any non-empty door name marks the arrival as using a specific door.
        if(!string.IsNullOrEmpty(otherSceneDoor))
        {
            usingSpecDoor = true;
        }

        CameFromSceneMessage.CreateMessage(CharacterManager.instance.interactiveCharacterName
            , usingSpecDoor, otherSceneDoor, string.Empty);

        manager.EndCurrentEvent(this);

        LevelLoadManager.LoadLevel(sceneName, hideIris);
    }

    public override void OnFastForward()
    {
        OnEventEnter();
    }
}
