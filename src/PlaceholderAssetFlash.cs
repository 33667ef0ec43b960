using UnityEngine;

/// <summary>
/// Pulses sprites between their colour and red while the static switch is on, keeping their alpha.
/// </summary>
public class PlaceholderAssetFlash : MonoBehaviour
{
	/// <summary>
	/// Static, so one switch turns flashing on or off for every instance at once.
	/// </summary>
	public static bool FlashEnabled = false;

	private const string PlaceholderMessage = "This will affect the red flashing for placeholder assets. Continue?";

	SpriteRenderer spriteRenderer;
	float flashSpeed = 1.0f;
	Color colour;
	
	// Use this for initialization
	void Start ()
	{
		spriteRenderer = transform.GetComponent<SpriteRenderer>();
		colour = spriteRenderer.color;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (FlashEnabled)
		{
			// PingPong over Time.time gives 0 to 1 and back; at speed 1 a full colour-red-colour
			// cycle takes 2 seconds.
			float lerp = Mathf.PingPong(Time.time * flashSpeed, 1.0f);

			float a = spriteRenderer.color.a;

			var startColour = new Color(colour.r, colour.g, colour.b, a);
			var endColour = new Color(1, 0, 0, a);

			spriteRenderer.color = Color.Lerp(startColour, endColour, lerp);
		}
	}
}
