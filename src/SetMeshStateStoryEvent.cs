/*
 * Sets the assigned mesh handler to the enable flag and ends the step at once, whether entered or
 * fast-forwarded.
 */
using UnityEngine;

public class SetMeshStateStoryEvent : StoryEvent
{
	public MeshStateHandler mesh;
	public bool enable = true;


	public override string description{
		get{return (enable ? "enable " : "disable ") + mesh.name;}
	}

	public override void OnEventEnter()
	{

		mesh.SetState(enable);

		manager.EndCurrentEvent(this);
	}

	public override void OnFastForward()
	{
		this.OnEventEnter();
	}
}
