using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Physics uses 3D trigger callbacks, so the colliders must be 3D BoxColliders.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class ProximityTrigger : SerialisationBehaviour
{

    public string[] tagToTriggerOn;
    public bool Triggered { get; set; }
    public bool TriggerIsStaying { get; set; }
    public bool TriggerExited { get; set; }
    public bool ActiveState;
    public BoxCollider[] colliders;

    virtual protected string gizmoIconName
    {
        get
        {
            return "Icons/ProximityInteractionIcon.png";
        }
    }

    virtual protected void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, gizmoIconName, true);
    }
    /// <summary>
    /// Runs when the component is added in the editor, marking existing boxes as triggers ahead of
    /// time.
    /// </summary>
    private void Reset()
    {
        colliders = GetComponents<BoxCollider>();

        foreach (BoxCollider col in colliders)
        {
            col.isTrigger = true;
        }
    }
    void Awake()
    {
        colliders = GetComponents<BoxCollider>();

        foreach (BoxCollider col in colliders)
        {
            col.isTrigger = true;
        }
        // Colliders are switched here so a zone starting inactive never fires enter events.
        SetActiveState(ActiveState);
    }

    // Use this for initialization
    public override void Start ()
    {
        base.Start();
        // Applied again after the base Start, which may have restored ActiveState from a save.
        SetActiveState(ActiveState);
    }

    // Update is called once per frame
    void Update ()
    {		
	}

    public void SetActiveState(bool state)
    {
        ActiveState = state;
        foreach (BoxCollider col in colliders)
        {
            col.enabled = state;
        }
    }

    /// <summary>
    /// A foot matches when either the foot itself or its parent carries one of the listed tags.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        //all foot colliders have the tag "FootCollider", rather than having to add 4 tags to be checked we can just check that tag +  whatever tag the parent object has
        if (other.CompareTag("FootCollider"))
        {

            foreach (string tagtocheck in tagToTriggerOn)
            {
                // Foot colliders must have a parent transform, otherwise this line throws.
                if (other.transform.parent.CompareTag(tagtocheck))
                {
                    Triggered = true;
                }
                if (other.CompareTag(tagtocheck))
                {
                    Triggered = true;
                }
            }
        }
        // Every enter, matching or not, clears Triggered after 0.1 seconds, so it behaves as a
        // short pulse.
        StartCoroutine(resetTriggered(false));
    }
    void OnTriggerExit(Collider other)
    {
        //all foot colliders have the tag "FootCollider", rather than having to add 4 tags to be checked we can just check that tag +  whatever tag the parent object has
        if (other.CompareTag("FootCollider"))
        {
            foreach (string tagtocheck in tagToTriggerOn)
            {
                if (other.transform.parent.CompareTag(tagtocheck))
                {
                    Triggered = false;
                    TriggerIsStaying = false;
                    TriggerExited = true;
                }
                if (other.CompareTag(tagtocheck))
                {
                    // A directly tagged collider clears its flags after the delay instead of
                    // straight away.
                    StartCoroutine(resetTriggered(true));
                }
            }
        }
            
    }
    void OnTriggerStay(Collider other)
    {
        //all foot colliders have the tag "FootCollider", rather than having to add 4 tags to be checked we can just check that tag +  whatever tag the parent object has
        if (other.CompareTag("FootCollider"))
        {
            foreach (string tagtocheck in tagToTriggerOn)
            {
                if (other.transform.parent.CompareTag(tagtocheck))
                {
                    TriggerIsStaying = true;
                }
                if (other.CompareTag(tagtocheck))
                {
                    TriggerIsStaying = true;
                }
            }
        }
    }
        /// <summary>
        /// Waits 0.1 seconds, then clears Triggered and TriggerExited; TriggerIsStaying is cleared
        /// only when stay is true.
        /// </summary>
        public IEnumerator resetTriggered(bool stay)
    {
        yield return new WaitForSeconds(.1f);
        TriggerExited = false;
        Triggered = false;
        if (stay == true)
        {
            TriggerIsStaying = false;
        }
    }


    override protected void DeserialiseTokens(string[] tokens)
    {
        // An empty token keeps the value set in the inspector.
        if (!string.IsNullOrEmpty(tokens[0]))
            ActiveState = SerialisationUtility.DeserialiseBool(tokens[0]);
    }
    override public void GetSerialisedString(StringBuilder sb)
    {
        sb.Append(SerialisationUtility.Serialise(ActiveState));
    }
    public override bool IsSingleInstance
    {
        get
        {
            return false;
        }
    }
}
