/*
 * Trigger volume that assigns itself to the CharacterPerspectiveHandler on the parent of an
 * entering foot or animal collider, and clears it on exit. GetScale maps a y coordinate between
 * farPoint and nearPoint onto the range farScale to nearScale.
 */
using UnityEngine;
using System;


[RequireComponent( typeof( Collider ) )]
public class CharacterScaleZone : MonoBehaviour {
    private string[] tagsToCheckAgainst = { "FootCollider", "AnimalCollider" };
    public Vector2 farPoint;
    public Vector2 nearPoint;
    private float distance;

    [Range( 0.0f, 1.2f )]
    public float farScale = 1;
    [Range( 0.0f, 1.2f )]
    public float nearScale = 1;

    [Range( 0.0f, 1.0f )]
    public float verticalSpeedModifier = 1.0f;

    void Reset()
    {
        // Reset runs when the component is added in the editor, making the collider a trigger on
        // the walking area layer.
        gameObject.layer = (int)Layers.WalkingArea;
        GetComponent<Collider>().isTrigger = true;
    }

    void Start()
    {
        distance = farPoint.y - nearPoint.y;
    }

    public void OnTriggerEnter(Collider col)
    {
        foreach (string tag in tagsToCheckAgainst)
        {
            if (col.CompareTag( tag ))
            {
                CharacterPerspectiveHandler pHandle = col.transform.parent.GetComponent<CharacterPerspectiveHandler>();
                if (pHandle != null)
                {
                    pHandle.currentScaleZone = this;
                }
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        foreach (string tag in tagsToCheckAgainst)
        {
            if (col.CompareTag( tag ))
            {
                CharacterPerspectiveHandler pHandle = col.transform.parent.GetComponent<CharacterPerspectiveHandler>();
                // Leaving clears the zone only when it is still the current one, so a zone entered
                // since then stays.
                if (pHandle != null && pHandle.currentScaleZone == this)
                {
                    pHandle.currentScaleZone = null;
                }
                return;
            }
        }
    }


    public float GetScale(float yCoordinate)
    {
        // Recomputed in the editor so point edits made during play apply at once.
        if (Application.isEditor) 
        {
            distance = farPoint.y - nearPoint.y;
        }

        // Example: far y 10, near y 0, farScale 0.5, nearScale 1; at y 4 the fraction is (10 - 4)
        // / 10 = 0.6, giving 0.8. Positions beyond either point get that point's scale.
        float y = farPoint.y - yCoordinate;
        y /= distance;
        y = Mathf.Clamp01( y );

        return Mathf.Lerp( farScale, nearScale, y );
    }

}
