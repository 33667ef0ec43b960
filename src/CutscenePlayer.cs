/*
 * On Start, asks LevelLoadManager to load levelToGoTo and then plays the movie at moviePath full
 * screen on the device. The movie is fitted to the screen by aspect ratio, shown over
 * backgroundColor and cancelled by input.
 */
using UnityEngine;

public class CutscenePlayer : MonoBehaviour 
{

    public string moviePath;
    public string levelToGoTo = string.Empty;

    public Color backgroundColor = Color.black;
    FullScreenMovieControlMode controlMode = FullScreenMovieControlMode.CancelOnInput;
    FullScreenMovieScalingMode scalingMode = FullScreenMovieScalingMode.AspectFit;

	void Start () 
	{
        LevelLoadManager.LoadLevel(levelToGoTo, false);

  
            Handheld.PlayFullScreenMovie(moviePath, backgroundColor, controlMode, scalingMode);
 
	}
	
}
