/*
 * Turns mouse or touch input into messages sent up the hierarchy of the object under the pointer
 * on the mask layers. Each frame, Update first handles the space key highlight toggle and dialogue
 * interruption. It then returns early if the pointer is over a GUI layer or input is disabled. A
 * press picks an object and sends OnTouchStart. Holding the button sends OnSwipe with the
 * per-frame delta and runs circular swipe detection, and a release sends OnTouchEnd and resets.
 * Holding past a time threshold shows every interaction highlight. Only inputEnabled is
 * serialised.
 */
using UnityEngine;

//Main class for the game input
public class TouchManager : SerialisationBehaviour
{
    //filters to seperate input from gui and regular interactive objects
    public  LayerMask                       guiMask;
    public  LayerMask                       mask;

    public  bool                            inputEnabled = true;
    /// <summary>
    /// Input is blocked while this counter is not Empty, independently of inputEnabled.
    /// </summary>
    public  TokenCounter                    disabledTokenCounter = new TokenCounter();

    private Transform                       currentPickedObject;
    public  Transform                       lastPickedObject{get;private set;}

    /// <summary>
    /// Touch positions and deltaTouch are static so the static SwipeAllignment can read them; every
    /// instance writes the same values.
    /// </summary>
    private static Vector3                  startTouchPosition;
    private static Vector3                  currentTouchPosition;
    private Vector3                         lastTouchPosition;
    private static Vector3                  deltaTouch;

    public static TouchManager              instance {get;private set;}

    //Circular swipe detection varrriables:
	private const float                     circularSwipeTickSensitivity    = 0.95f;
	/// <summary>
	/// Eight unit directions in the XY plane, 45 degrees apart, starting at +X with the index
	/// rising counterclockwise when Y points up.
	/// </summary>
	private Vector3[]                       directionWheel                  = new Vector3[]{new Vector3( 1, 0,0),
                                                        new Vector3( 1, 1,0).normalized,
                                                        new Vector3( 0, 1,0),
                                                        new Vector3(-1, 1,0).normalized,
                                                        new Vector3(-1, 0,0).normalized,
                                                        new Vector3(-1,-1,0).normalized,
                                                        new Vector3( 0,-1,0),
                                                        new Vector3( 1,-1,0).normalized
    };
    /// <summary>
    /// -1 means no circular gesture is being tracked.
    /// </summary>
    private int                             currentClosestDirection         = -1;
    private int                             circularSwipeDirectionThreshold;
    /// <summary>
    /// Net count of neighbour steps: it rises for counterclockwise steps and falls for clockwise
    /// steps, so reversing undoes progress.
    /// </summary>
    private int                             circularSwipeCounter            = 0;


    /// <summary>
    /// True after a press or drag on a picked object and false after release; it drives the hold
    /// messages.
    /// </summary>
    private bool                            HoldDown;
    

    private int                             adjacentCounterClockwiseDirection;
    private int                             adjacentClockwiseDirection;
    
    public float                            highlightInteractionTimeTreshold = 1;
    float                                   timeTouchHeld;
    bool                                    triggeredHighlightShow;
    
    public bool InputDisabled
    {
        get{return !inputEnabled ||  !disabledTokenCounter.Empty;}
    }

    void Awake()
    {
        instance = this;
        // With eight directions the threshold is 4 steps, which is 180 degrees.
        circularSwipeDirectionThreshold = directionWheel.Length / 2; //the swipe will be counted as circular if half of the circle was completed
    }


    void OnDrawGizmos()
    {
        if (currentPickedObject != null)
        {
            for (int i = 0; i < directionWheel.Length; i++)
            {
                if (i == currentClosestDirection)
                    Gizmos.color = Color.red;
                else if (i == adjacentClockwiseDirection || i == adjacentCounterClockwiseDirection)
                    Gizmos.color = Color.blue;
                else
                    Gizmos.color = Color.white;

                Gizmos.DrawLine(currentPickedObject.position, currentPickedObject.position + directionWheel[i] * 6);
            }

            Gizmos.DrawLine(currentPickedObject.position, currentTouchPosition);
            Gizmos.DrawLine(Camera.main.transform.position, currentTouchPosition);
        }
    }

    void CircularDetectionStart()
    {
        Vector3 pointToTouch = (currentTouchPosition - currentPickedObject.position);
        pointToTouch.z = 0;
        pointToTouch.Normalize();

        // Start below any dot product of unit vectors so the first direction always wins; ties
        // keep the earlier index. A touch up and right of the object, (0.707, 0.707), gives dot 1
        // with index 1.
        float maxValue = -1;

        for (int i = 0; i < directionWheel.Length; i++)
        {
            // A press on the object's position itself (zero vector) picks direction 0.
            if (Vector3.Dot(pointToTouch, directionWheel[i]) > maxValue)
            {
                maxValue = Vector3.Dot(pointToTouch, directionWheel[i]);
                currentClosestDirection = i;
            }
        }
    }
    void CircularrSwipeEnd()
    {
        currentClosestDirection = -1;
        circularSwipeCounter = 0;
    }
    void CircularSwipeUpdate()
    {
        Vector3 pointToTouch = (currentTouchPosition - currentPickedObject.position);
        pointToTouch.z = 0;
        pointToTouch.Normalize();

        
        // Neighbours wrap around the wheel: those of 0 are 1 and 7, and those of 7 are 0 and 6.
        if(currentClosestDirection == 0)
        {
            adjacentCounterClockwiseDirection = 1;
            adjacentClockwiseDirection = directionWheel.Length -1;
        }
        else if (currentClosestDirection == directionWheel.Length - 1)
        {
            adjacentCounterClockwiseDirection = 0;
            adjacentClockwiseDirection = currentClosestDirection - 1;

        }
        else
        {
            adjacentClockwiseDirection = currentClosestDirection - 1;
            adjacentCounterClockwiseDirection = currentClosestDirection + 1;

        }

        // A step only counts when the touch direction comes within about 18 degrees of a neighbour
        // (cosine above 0.95). Counterclockwise is tested first.
        if (Vector3.Dot(pointToTouch, directionWheel[adjacentCounterClockwiseDirection]) > circularSwipeTickSensitivity)
        {
            currentClosestDirection = adjacentCounterClockwiseDirection;

            // The check happens before the increment, so from 0 the first four steps only count
            // and the fifth and each later step fire. Clockwise mirrors this at -4.
            if ( circularSwipeCounter >= circularSwipeDirectionThreshold)
            {
                // The speed is deltaTouch, which Update sets before calling this.
                currentPickedObject.SendMessageUpwards("OnCircularSwipe", new OnCircularSwipeData(deltaTouch.magnitude, OnCircularSwipeData.SwipeDirection.counterClockwise), SendMessageOptions.DontRequireReceiver);
                
            }
            circularSwipeCounter ++;
        }
        else if (Vector3.Dot(pointToTouch, directionWheel[adjacentClockwiseDirection]) > circularSwipeTickSensitivity)
        {
            currentClosestDirection = adjacentClockwiseDirection;
            if (circularSwipeCounter <= - circularSwipeDirectionThreshold)
            {
                currentPickedObject.SendMessageUpwards("OnCircularSwipe", new OnCircularSwipeData(deltaTouch.magnitude, OnCircularSwipeData.SwipeDirection.clockwise), SendMessageOptions.DontRequireReceiver);
                
            }

            circularSwipeCounter--;
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        // Space toggles highlights regardless of dialogue or input state.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            HighlightManager.instance.ShowAllInteractHighlights();

        }
        else if (Input.GetKeyUp(KeyCode.Space))
        {
            HighlightManager.instance.HideAllInteractHighlights();
        }

        // Without a DialogueManager no touch handling runs at all.
        if(DialogueManager.instance == null)
            return;

        // A click during a pausing dialogue interrupts it; there is no return, so the same click
        // still goes on to the raycasts below.
        if (Input.GetMouseButtonDown(0) && DialogueManager.instance.IsRunningDialouge && !DialogueManager.instance.DialogueNotPausingGame)
        {
            
            DialogueManager.instance.Interrupt();
        }
        else if (Input.GetMouseButtonUp(0) && triggeredHighlightShow)
        {
            if (triggeredHighlightShow)
            {
                HighlightManager.instance.HideAllInteractHighlights();
                triggeredHighlightShow = false;
            }
        }
        else if (!Input.GetMouseButton(0))
            timeTouchHeld = 0;

        // A hit on a GUI layer through the UICamera consumes the whole frame, before the disabled
        // check.
        Ray ray = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray,Mathf.Infinity,guiMask))
        {
            return;
        }
        

        if (!inputEnabled || !disabledTokenCounter.Empty)
            return;
        if (Input.GetMouseButton(0))
        {
            // Dividing by timeScale counts unscaled time: at timeScale 0.5 a 16 ms frame gives
            // deltaTime 0.008, which becomes 0.016.
            timeTouchHeld += Time.deltaTime / Time.timeScale;

            if (timeTouchHeld > highlightInteractionTimeTreshold && !triggeredHighlightShow)
            {
                HighlightManager.instance.ShowAllInteractHighlights();
                triggeredHighlightShow = true;
            }
        }

        // Once highlights show, every held frame takes this branch and re-picks, so OnTouchStart
        // repeats and the drag branch no longer runs.
        if ( Input.GetMouseButtonDown(0) || (triggeredHighlightShow == true && Input.GetMouseButton(0)))
        {
            Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit2D hit2D = Physics2D.GetRayIntersection(r, Mathf.Infinity, mask);

            if (hit2D != null && hit2D.collider != null)
            {


                currentPickedObject = hit2D.collider.transform;
                // A screen point pushed 10 units forward gives a world point 10 units in front of
                // the camera, then z is flattened to 0.
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 10);   //depth hardcoded...

                pos.z = 0;
                startTouchPosition = pos;
                currentTouchPosition = pos;
                lastTouchPosition = pos;
                currentPickedObject.SendMessageUpwards("OnTouchStart", new OnTapData(pos), SendMessageOptions.DontRequireReceiver);
                // This must follow setting currentPickedObject and currentTouchPosition, since it
                // reads both.
                CircularDetectionStart();


                HoldDown = true;
            }
        }
        else if (Input.GetMouseButton(0) && currentPickedObject != null)
        {
            
            currentTouchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 10);
            currentTouchPosition.z = 0;

            // The delta is movement since the previous frame, not since the press; the start point
            // travels separately in OnSwipe.
            deltaTouch = currentTouchPosition - lastTouchPosition;

            CircularSwipeUpdate();


            // Updated only after the delta and the circular update have used the old value.
            lastTouchPosition = currentTouchPosition;
            OnSwipeData swipeData = new OnSwipeData(startTouchPosition, currentTouchPosition, deltaTouch);
            currentPickedObject.SendMessageUpwards("OnSwipe", swipeData, SendMessageOptions.DontRequireReceiver);

            HoldDown = true;
        }
        else if (Input.GetMouseButtonUp(0) && currentPickedObject != null)
        {
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 10);
            pos.z = 0;
            currentPickedObject.SendMessageUpwards("OnTouchEnd", new OnTapData(pos), SendMessageOptions.DontRequireReceiver);

            // The released object stays reachable for other code after currentPickedObject is
            // cleared.
            lastPickedObject = currentPickedObject;

            CircularrSwipeEnd();
            currentPickedObject = null;


            HoldDown = false;
        }

        // Holding uses a 3D raycast, unlike the 2D pick. A hit replaces the picked object and
        // sends the flattened pointer in OnTouchHold and the real hit point in
        // OnTouchHoldWorldPos.
        if (HoldDown)
        {
            Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            int distance = 10000;
            if (Physics.Raycast(ray2, out hit, distance, mask))
            {
                Debug.DrawRay(hit.point, Vector3.forward * 10f);
                currentPickedObject = hit.collider.transform;
                Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 10);
                v.z = 0;
                currentPickedObject.SendMessageUpwards("OnTouchHold", new OnTapData(v), SendMessageOptions.DontRequireReceiver);
                currentPickedObject.SendMessageUpwards("OnTouchHoldWorldPos", new OnTapData(hit.point), SendMessageOptions.DontRequireReceiver);

            }
        }


    }
    /// <summary>
    /// Returns the cosine between a direction and the latest frame delta: 1 aligned, -1 opposite, 0
    /// with no movement. A delta of (0.3,0,0) against (0,2,0) gives 0.
    /// </summary>
    public static float SwipeAllignment(Vector3 direction)
    {

        Vector3 tdelta = deltaTouch.normalized;
        tdelta.z = 0;
        return Vector3.Dot(direction.normalized, tdelta);
    }

    /// <summary>
    /// Token 0 restores inputEnabled, matching GetSerialisedString, which writes only that value.
    /// </summary>
    protected override void DeserialiseTokens(string[] tokens)
    {
        inputEnabled = SerialisationUtility.DeserialiseBool(tokens[0]);
    }

    public override void GetSerialisedString(System.Text.StringBuilder sb)
    {
        sb.Append(SerialisationUtility.Serialise(inputEnabled));
    }

    public override bool IsSingleInstance
    {
        get { return false; }
    }
}
