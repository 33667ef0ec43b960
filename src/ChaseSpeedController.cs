/*
 * Holds the shared chase speed multiplier that scrolling objects read through the static instance,
 * and records the highest value ever assigned.
 */
using UnityEngine;

public class ChaseSpeedController : MonoBehaviour 
{
    public static ChaseSpeedController instance { get; private set; }

    public float startSpeed = 1;
    float _speed;

    public float highestSpeed
    {
        get; private set;
    }

    public float speed
    {
        get { return _speed; }
        set
        {
            if (value > highestSpeed)
            {
                highestSpeed = value;
            }
            _speed = value;
        }
    }

	void Awake () 
	{
        speed = startSpeed;
        // Assigned directly so that highestSpeed equals startSpeed even when startSpeed is below
        // the default of zero.
        highestSpeed = startSpeed;

        instance = this;
	}
	
}
