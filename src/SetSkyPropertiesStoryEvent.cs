/*
 * Finds the scene object named Sky and, when AffectColour is set and it has SkySettings, changes
 * the sky to newColour, then ends the step at once.
 */
using UnityEngine;

public class SetSkyPropertiesStoryEvent : StoryEvent {

	[HideInInspector]
	public SkySettings SkySettings;

	[Header("Clouds")]
	public bool AffectClouds;

	[Header("Colour")]
	public bool AffectColour = true;
	public Color newColour = new Color(1,1,1,1);
	
	
	public override string description
	{
		get
		{
			// With both flags set the text is Change Colour ,Clouds; with neither it is Change
			// followed by a space.
			string colourString = AffectColour?"Colour " : string.Empty;
			string cloudsString = AffectClouds? ",Clouds " : string.Empty;
			return "Change " + colourString + cloudsString;
		}
	}
	
	public override void OnEventEnter()
	{
		SkySettings = GameObject.Find ("Sky").GetComponent<SkySettings>();
		if(SkySettings != null && AffectColour == true){
			SkySettings.ChangeSky(newColour);
		}


		manager.EndCurrentEvent(this);
	}
	
	public override void OnFastForward()
	{
		OnEventEnter();
	}
}
