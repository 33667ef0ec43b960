/*
 * Gives the named character's mover a new navigation graph and ends; fast-forward does nothing.
 */
using UnityEngine;

public class SetNavGraphStoryEvent : StoryEvent
{
	public GraphProvider navGraph;
	public string characterName = "Bertram";


    public override string description
    {
        get
        {
			return characterName + " " + navGraph.name;
        }
    }

	public override void OnEventEnter()
	{
		// characterName must match a character that CharacterManager can return.
		CharacterManager.instance.GetCharacter(characterName).mover.SetGraph(navGraph);
		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
	}
}
