using UnityEngine;
using System.Text;

/// <summary>
/// Each frame sets the character's z to its y so depth follows vertical position. While a
/// CharacterScaleZone is assigned, it also scales the character by its y within that zone.
/// currentScale and verticalSpeedModifier are read by CharacterMover to adjust step length, and are
/// saved and restored.
/// </summary>
public class CharacterPerspectiveHandler : SerialisationBehaviour {

    private Transform cachedTransform;
    public CharacterScaleZone currentScaleZone {get; set;}
    public float currentScale { get; private set; }
    public float verticalSpeedModifier { get; private set; }
    private Vector3 startScale;
    private Character character;

    private void Awake()
    {
        cachedTransform = transform;
        currentScale = 1.0f;
        verticalSpeedModifier = 1.0f;
        startScale = Vector3.one;
        character = GetComponent<Character>();
    }

    private void SetScale(float scale)
    {
        // startScale is always one, so any scale set in the editor is replaced by the zone's
        // value.
        cachedTransform.localScale = startScale * scale;
    }

    private void Update()
    {
        Vector3 newZ = cachedTransform.position;

        // Objects without a Character always follow y; a Character's z stays put while it is
        // hidden or not visible at runtime.
        if (character == null)
        {
            newZ.z = newZ.y;
        }
        else
        {
            if (character.visible && character.RuntimeVisible)
            {
                newZ.z = newZ.y;
            }
        }

        cachedTransform.position = newZ;

		if (currentScaleZone != null)
		{
			currentScale = currentScaleZone.GetScale(cachedTransform.position.y);
			verticalSpeedModifier = currentScaleZone.verticalSpeedModifier;
			SetScale(currentScale);
		}
    }
    protected override void DeserialiseTokens(string[] tokens)
    {
        currentScale = SerialisationUtility.DeserialiseFloat( tokens[0] );
        verticalSpeedModifier = SerialisationUtility.DeserialiseFloat( tokens[1] );
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append( SerialisationUtility.Serialise( currentScale ) );
        sb.Append( serialisationSeparator );
        sb.Append( SerialisationUtility.Serialise( verticalSpeedModifier ) );
    }
    public override bool IsSingleInstance { get{return false;} }
}
