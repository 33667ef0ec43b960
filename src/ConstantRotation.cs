/*
 * Spins the object around any chosen local axes at a fixed speed each frame. When an axis's random
 * flag is also set, Awake replaces that axis's speed with a value drawn once from its range.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour
{

    public bool RotateX = false;
    public bool RotateY = false;
    public bool RotateZ = false;

    public bool RandomX = false;
    public bool RandomY = false;
    public bool RandomZ = false;

    /// <summary>
    /// Used as set unless both the matching Random and Rotate flags are true.
    /// </summary>
    public int Xspeed = 0;
    public int Yspeed = 0;
    public int Zspeed = 0;

    public Vector2 XspeedRange;
    public Vector2 YspeedRange;
    public Vector2 ZspeedRange;
    
    // Use this for initialization
    void Start()
    {

    }

    void Awake()
    {
        if (RandomX && RotateX)
        {
            // Random.Range with floats returns a value between x and y, and rounding makes it
            // whole; for example, range (10, 20) drawing 14.6 gives a speed of 15.
            Xspeed = Mathf.RoundToInt(UnityEngine.Random.Range(XspeedRange.x, XspeedRange.y));
        }
        if (RandomY && RotateY)
        {
            Yspeed = Mathf.RoundToInt(UnityEngine.Random.Range(YspeedRange.x, YspeedRange.y));
        }
        if (RandomZ && RotateZ)
        {
            Zspeed = Mathf.RoundToInt(UnityEngine.Random.Range(ZspeedRange.x, ZspeedRange.y));
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (RotateX)
        {
            transform.Rotate(Xspeed * Time.deltaTime, 0, 0);
        }

        if (RotateY)
        {
            transform.Rotate(0, Yspeed * Time.deltaTime, 0);
        }

        // Each speed is scaled by Time.deltaTime, so each axis turns its speed in degrees per second.
        if (RotateZ)
        {
            transform.Rotate(0, 0, Zspeed * Time.deltaTime);
        }
    }
}
