/*
 * Sets the sky sprite's colour and saves it as one token, and can start a child cloud particle
 * system at the configured speed. Start applies the stored colour, first taking the colour already
 * on the sprite when useEditorColour is set. ChangeSky records a colour and then applies it.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SkySettings : SerialisationBehaviour
{
    [Header("Sky")]
    private Color skyColour;
    public bool useEditorColour;

    [Header("clouds")]
    public bool HasClouds = false; 
    public CloudType cloudtype;
    public float CloudSpeed = 2f;
    public Gradient CloudLifetimeColour;

    private ParticleSystem cloudParticles; 

    [HideInInspector]
    public SpriteRenderer skySprite;

    /// <summary>
    /// Start replaces this with the sprite's own colour when useEditorColour is set.
    /// </summary>
    public Color storedSkyColour = new Color(1,1,1,1);

    public enum CloudType
    {
        Default,
        Puffy,
        Whispy,
        Horizon
    }

	// Use this for initialization
	void Start ()
    {
        base.Start();
        if (HasClouds)
        {
            cloudParticles = GetComponentInChildren<ParticleSystem>();
            if (cloudParticles != null)
            {
                // Sets the particles' initial speed; this applies only when a child particle
                // system is found.
                cloudParticles.startSpeed = CloudSpeed;
                cloudParticles.Play();
            }
        }
        //sky section 
        skySprite = transform.Find("SkySprite").GetComponent<SpriteRenderer>();
        if (useEditorColour)
        {
            storedSkyColour = skySprite.color;
        }
        ChangeSky(storedSkyColour);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    private void Awake()
    {
    }

    public void ChangeSky(Color newSky)
    {
        storedSkyColour = newSky;
        // The colour is stored before the coroutine starts, so a save made right after this call
        // holds the new value.
        StartCoroutine(ChangeSkyColour(newSky));
    }

    IEnumerator ChangeSkyColour(Color newColour)
    {
        // Set before the yield, so the colour changes in the same frame StartCoroutine is called;
        // the wait only ends the coroutine.
        skySprite.color = newColour;
        yield return new WaitForEndOfFrame();
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        storedSkyColour = SerialisationUtility.DeserialiseColor(tokens[0]);
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(SerialisationUtility.Serialise(storedSkyColour));
    }

    public override bool IsSingleInstance { get { return true; } } 


}
