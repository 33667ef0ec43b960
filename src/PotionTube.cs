/*
 * Drives one burner tube. ChangeColor either sets the fill sprite at once or starts a 0.25 s
 * real-time blend that Update runs, and the particle helpers set bubble emission to 10 or 2.
 */
using UnityEngine;

public class PotionTube : MonoBehaviour 
{
	public SpriteRenderer fillSR;
	public ParticleSystem bubblePS;
	
	private bool changingColor;
	private float changeColorTime;
	private Color previousColor = Color.white;
	private Color nextColor = Color.white;
	
	public void ChangeColor(Color newColor, bool animate = true)
	{
		// A call during a blend retargets it and restarts the timer, while the starting colour
		// stays previousColor.
		nextColor = newColor;
		
		if (animate)
		{
			changingColor = true;
			changeColorTime = Time.realtimeSinceStartup;
		}
		else
		{
			// previousColor is set as well, so a later animated change starts from this colour.
			previousColor = newColor;
			fillSR.color = newColor;
		}
	}
	
	public void SetParticlesToSlow()
	{
		ChangeParticleEmissionSpeed(2);
	}
	
	public void SetParticlesToFast()
	{
		ChangeParticleEmissionSpeed(10);
	}
	
	void ChangeParticleEmissionSpeed(int speed)
	{
		ParticleSystem.EmissionModule newEmission = bubblePS.emission;
		ParticleSystem.MinMaxCurve newRate = bubblePS.emission.rate;
		newRate.constant = speed;
		
		newEmission.rate = newRate;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (changingColor)
		{
			float elapsedTime = Time.realtimeSinceStartup - changeColorTime;
			float lerpProgress = elapsedTime / 0.25f;
			
			if (lerpProgress >= 1)
			{
				changingColor = false;
				lerpProgress = 1;
				previousColor = nextColor;
			}
			
			fillSR.color = Color.Lerp(previousColor, nextColor, lerpProgress);
		}
	}
}
