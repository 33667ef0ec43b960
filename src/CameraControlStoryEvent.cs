/*
 * Drives the main camera for one story step: on entry it can start a zoom through CameraZoomer and
 * a pan through CameraPanner, both components looked up on the object named Main Camera. The pan
 * goal is panCoordinates, which is overwritten by a named target's x and y when FocusOnTarget is
 * on and CameraTargetName is set. waitType picks how long the step lasts. None ends it inside
 * OnEventEnter, while ZoomTime or PanTime copies that time into duration, which OnEventUpdate
 * compares against an accumulating count.
 */
using UnityEngine;

public class CameraControlStoryEvent : StoryEvent
{
    public bool ZoomCamera;
    public bool PanCamera;

    [Tooltip("With this enabled the camera will focus on a Transform")]
    public bool FocusOnTarget;

    public string CameraTargetName;
    Transform CameraTargetTransform;

    public Vector2 panCoordinates;

    [Tooltip("Determines how long to wait before ending the Story Event, or not wait at all")]
    public WaitType waitType;

    /// <summary>
    /// count adds up frame time since entry. duration is assigned only in OnEventEnter when
    /// waitType is ZoomTime or PanTime, so with None it keeps its default of zero.
    /// </summary>
    float count, duration;

    CameraZoomer camZoomer;
    CameraPanner camPanner;

    [Tooltip("Higher number = further zoom")]
    public float zoom = 1;
    public float zoomTime = 0.5f;
    public float panTime = 0.5f;

    public enum WaitType { None, ZoomTime, PanTime }

    public CameraControlStoryEvent()
    {

    }

    public override void OnEventEnter()
    {
        if (waitType == WaitType.PanTime)
        {
            duration = panTime;
        }

        if (waitType == WaitType.ZoomTime)
        {
            duration = zoomTime;
        }

        if (ZoomCamera)
        {
            camZoomer = GameObject.Find("Main Camera").GetComponent<CameraZoomer>();
            camZoomer.isZooming = true;
            camZoomer.SetTargetPoint(zoom, zoomTime);
        }

        if (PanCamera)
        {
            camPanner = GameObject.Find("Main Camera").GetComponent<CameraPanner>();

            if (FocusOnTarget)
            {
                if (!string.IsNullOrEmpty(CameraTargetName))
                {
                    CameraTargetTransform = GameObject.Find(CameraTargetName).GetComponent<Transform>();
                    Debug.Log("camera pan to " + CameraTargetTransform.position.x + " " + CameraTargetTransform.position.y);
                    // Only x and y of the target are kept; its z is dropped, and the result
                    // replaces any panCoordinates set in the inspector.
                    panCoordinates = new Vector2(CameraTargetTransform.position.x, CameraTargetTransform.position.y);
                }

                if (string.IsNullOrEmpty(CameraTargetName))
                {
                    Debug.Log("You didn't name a target. Setting to default coordinates");
                    camPanner.SetTargetPoint(panCoordinates, panTime);
                }
            }

            camPanner.isPanning = true;
            camPanner.SetTargetPoint(panCoordinates, panTime);
        }

        if (waitType == WaitType.None)
        {
            manager.EndCurrentEvent(this);
        }
    }

    public override void OnEventUpdate()
    {
        count += Time.deltaTime;
        // The comparison is strict, so with panTime 0.5 the step ends on the first frame where
        // count is above 0.5, not on the frame that reaches it exactly.
        if (count > duration)
        {
            manager.EndCurrentEvent(this);
        }
    }

    public override string description
    {
        get
        {
            return "to " + panCoordinates + " : " + panTime + "s & " + zoom + "x zoom :" + zoomTime + "s";
        }
    }

    public override void OnRewind()
    {
        // Only the timer is reset; this does not move the camera or change its zoom.
        count = 0;
    }

    public override void OnFastForward()
    {
        manager.EndCurrentEvent(this);
    }
}
