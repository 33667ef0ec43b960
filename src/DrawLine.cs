using UnityEngine;

/// <summary>
/// Keeps a two-point LineRenderer stretched between origin and destination every frame.
/// </summary>
public class DrawLine : MonoBehaviour
{
    private LineRenderer lineRenderer;
    private float counter;
    private float dist;
    public Transform origin;
    public Transform destination;

    public float lineDrawSpeed = 6f;


    // Use this for initialization
    void Start ()
    {
        lineRenderer = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update ()
    {
    // Both transforms must be assigned or this throws each frame.
    lineRenderer.SetPosition(0, origin.position);
    lineRenderer.SetPosition(1, destination.position);

    }
}
