/*
 * Moves a character's transform over a walkable polygon graph with coroutines. The public
 * MoveToPoint clamps the target into the graph and starts Move. Move steps straight there when the
 * segment stays inside the polygon, and otherwise follows a GraphPathfinder node path through
 * FollowPath. FollowHardcodedPath walks a fixed point list instead, and all of these end in the
 * private MoveToPoint stepping loop. Each new move or Teleport first stops every running
 * coroutine, so only one movement is active at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using System.Text;

public class CharacterMover : SerialisationBehaviour
{
    public GraphProvider graphProvider;

    private Graph navGraph;
    private GraphPathfinder pathfinder;

    [HideInInspector]
    public float CharacterSpeed;

    public float walkSpeed = 3.0f;
    public float runSpeed = 6.0f;
    public float speed = 3.0f;    

    private Vector2 lastInput;

    private Character character;
    private string graphProviderName;

    const float forcedDistanceToEdge = 0.01f;
    const float sameLocationThreshold = 0.1f;

    public void SetGraph(GraphProvider provider)
    {
        // The pathfinder copies the node list, so it is rebuilt together with the graph.
        navGraph = provider.GetGraph();
        graphProvider = provider;
        graphProviderName = provider.name;

        pathfinder = new GraphPathfinder( navGraph.nodes );
    }

    public Vector2 currentDirection { get; private set; }
    public bool isMoving { get; private set; }

    private void Awake()
    {
        if (graphProvider == null)
        {
            // With no provider set in the inspector, the object named WalkableArea supplies it;
            // this also records the name GetSerialisedString saves.
            SetGraph( GameObject.Find("WalkableArea").GetComponent<GraphProvider>() );
        }

        CharacterSpeed = speed;
        character = GetComponent<Character>();
        isMoving = false;
    }

    public override void Start()
    {
        base.Start();
        // The graph is fetched again here, after every Awake has run, since PolygonGraphContainer
        // builds its graph in its own Awake; a name from SetGraph or DeserialiseTokens wins over
        // the inspector reference.
        if (String.IsNullOrEmpty( graphProviderName ))
        {
            navGraph = graphProvider.GetGraph();
        }
        else
        {
            SetGraph( GameObject.Find( graphProviderName ).GetComponent<PolygonGraphContainer>().GetComponent<GraphProvider>() );
        }
        pathfinder = new GraphPathfinder( navGraph.nodes );
    }

    public override bool IsSingleInstance { get{return false;} }


    protected override void DeserialiseTokens(string[] tokens)
    {
        // Tokens come in the order GetSerialisedString writes them: last input, moving flag,
        // provider name.
        lastInput = SerialisationUtility.DeserialiseVector2( tokens[0] );
        isMoving = SerialisationUtility.DeserialiseBool( tokens[1] );
        graphProviderName = tokens[2];
    }

    public override void GetSerialisedString(StringBuilder sb)
    {
        sb.Append( SerialisationUtility.Serialise( lastInput ) );
        sb.Append( serialisationSeparator );
        sb.Append( SerialisationUtility.Serialise( isMoving ) );
        sb.Append( serialisationSeparator );
        sb.Append( graphProviderName );
    }

    public bool WarrantsMove(Vector2 input)
    {
        // Example: with the character at (0, 0), a tap at (0.05, 0) is within 0.1 and warrants no
        // move; a point outside the polygon is first pulled to its nearest edge.
        input = navGraph.EnsurePointInsideGraph( input, forcedDistanceToEdge );

        return (Vector3.Distance( input, transform.GetPosition2D() ) > sameLocationThreshold);
    }

    public void MoveToPoint(Vector2 input, Action onDoneAction = null, bool isRunning = false)
    {
        // Stopping the running move also means its completion callback never fires.
        StopMovement();

        input = navGraph.EnsurePointInsideGraph(input, forcedDistanceToEdge);
        isMoving = true;
        if (isRunning)
        {
            speed = runSpeed;
        }
        else
        {
            speed = walkSpeed;
        }
        StartCoroutine( Move(input, onDoneAction, isRunning));
    }

    private IEnumerator Move(Vector2 destination, Action onDoneAction = null, bool isRunning = false)
    {
        // Both branches wait at least one frame before onDoneAction, and isMoving turns false only
        // after the callback runs.
        if ((transform.GetPosition2D() - destination).magnitude > sameLocationThreshold) 
        {          
            Vector2 currentPos = transform.GetPosition2D();

            Debug.DrawLine(currentPos, destination, Color.green, 1);

            if (navGraph.LineInsideGraph(currentPos, destination))
            {
                yield return StartCoroutine(MoveToPoint(currentPos, destination, isRunning: isRunning));
            }
            else
            {
                List<Vector2> path = pathfinder.GetPath( currentPos, destination );
                yield return StartCoroutine(FollowPath(path, destination, isRunning));
            }
            // Stepping ends slightly past the target, so the position is snapped onto it.
            transform.SetPosition2D(destination);
            character.lastActivePosition = transform.position;
            yield return 0;
            if (onDoneAction != null)
                onDoneAction();

            isMoving = false;
        }
        else
        {
            yield return 0;

            if (onDoneAction != null)
                onDoneAction();
            isMoving = false;
        }
           
    }

    public void Teleport(Vector2 destination)
    {
        StopMovement();

        Vector3 newPos = transform.position;
        newPos.x = destination.x;
        newPos.y = destination.y;
        Debug.DrawLine( transform.position, newPos, Color.magenta, 10 );
        character.lastActivePosition = newPos;

        transform.position = newPos;
    }

    public void StopMovement()
    {
        StopAllCoroutines();
        isMoving = false;
    }

    private IEnumerator FollowPath(List<Vector2> path, Vector2 destination, bool isRunning = false)
    {
        // The pathfinder's list ends at the node nearest the destination, so the destination is
        // appended as the final target.
        path.Add(destination);
        for (int i = 0; i < path.Count-1; i++)
        {
            Debug.DrawLine(path[i], path[i + 1], Color.blue, 1);
        }

        int targetNode = 0;
        Vector2 pathPseudoPos = new Vector2();

        while(targetNode < path.Count - 1)
        {
            Vector2 currentPos = transform.GetPosition2D();

            // Each round keeps the furthest remaining point reachable in a straight line, so
            // corners already in view are skipped: for nodes A, B, C and the destination, if C is
            // visible the character walks straight to C. The loop ends once the destination was
            // the chosen target.
            for (int i = targetNode; i < path.Count; i++)
            {
                pathPseudoPos = navGraph.EnsureEdgePointInside(path[i], forcedDistanceToEdge);

                Debug.DrawLine(currentPos, pathPseudoPos, Color.yellow, 1);
                if (navGraph.LineInsideGraph( currentPos, pathPseudoPos ))
                {
                    Debug.DrawLine(currentPos, pathPseudoPos, Color.white, 1);

                    targetNode = i;
                }
                else
                {
                    Debug.DrawLine(currentPos, pathPseudoPos, Color.grey);
                }
            }

            pathPseudoPos = navGraph.EnsurePointInsideGraph(path[targetNode], forcedDistanceToEdge);
            yield return StartCoroutine(MoveToPoint(currentPos, pathPseudoPos, isRunning: isRunning));
        }
    }

    public void FollowHardcodedPath(Vector2[] path, Action callback = null)
    {
        StopAllCoroutines();
        isMoving = true;
        StartCoroutine(FollowHardcodedPathCoroutine( path, callback ));
    }

    private IEnumerator FollowHardcodedPathCoroutine(Vector2[] path, Action callback)
    {
        // The character is placed on the first point and walks each segment with graph clamping
        // off, so points may lie outside the polygon; at least one point is required.
        transform.SetPosition2D(path[0]);

        for (int i = 0; i <= path.Length - 2; i++)
        {
            Debug.DrawLine(path[i], path[i + 1], Color.red, 3);
            yield return StartCoroutine(MoveToPoint(path[i], path[i + 1], false));
        }
        // Snaps onto the last point, as MoveTo does, to remove the overshoot of the frame steps.
        transform.SetPosition2D(path[path.Length - 1]);
        character.lastActivePosition = transform.position;
        isMoving = false;
        if (callback != null)
            callback();
    }

    private IEnumerator MoveToPoint(
		Vector2 current,
		Vector2 destination,
		bool forceToBeInsideGraph = true,
		bool isRunning = false)
    {
        // The direction is fixed from the given start, and the loop ends only once the character
        // is more than one step past the destination along it. Example: heading +x to x = 5 at 0.1
        // per frame, at 5.05 the test gives 0.05 and it steps to 5.15, where it gives -0.05 and
        // stops.
        currentDirection = (destination - current).normalized;
		character.characterHeading.SetHeading(currentDirection.GetHeading());

        while(true)
        {
            // interpolation is 0 for horizontal and 1 for vertical movement: with currentScale
            // 0.8, verticalSpeedModifier 0.5 and walkSpeed 3, moving straight up covers 3 × 0.8 ×
            // 0.5 = 1.2 units per second.
            float interpolation = Mathf.Abs(Vector2.Dot(currentDirection, Vector2.up));
            float modification = character.perspectiveHandler.currentScale * Mathf.Lerp( 1, character.perspectiveHandler.verticalSpeedModifier, interpolation );
            if (isRunning)
            {
                speed = runSpeed;
            }
            else
            {
                speed = walkSpeed;
            }
            Vector2 deltaDistance = currentDirection * speed * modification * Time.deltaTime;

            if (Vector2.Dot(currentDirection, destination - transform.GetPosition2D() + deltaDistance) < 0)
            {
                if (forceToBeInsideGraph)
                {
                    Vector2 clampedPosition = navGraph.EnsurePointInsideGraph( transform.GetPosition2D(), forcedDistanceToEdge );
                    transform.SetPosition2D( clampedPosition );
                }
                break;
            }
            transform.Translate(deltaDistance);
            yield return 0;
            character.lastActivePosition = transform.position;
        }

		character.lastActivePosition = transform.position;
        currentDirection = Vector2.zero;
    }

}
