using UnityEngine;

/// <summary>
/// The ring shown on an interaction, on a scene object named "&lt;interaction name&gt;Highlight".
/// ShowPrompt moves it and plays a scale curve: a curve ending above zero leaves it shown, one
/// ending at zero hides it. The object stays active so GameObject.Find keeps finding it.
/// </summary>
public class TouchPromptCircle : MonoBehaviour
{
    public bool shown { get; private set; }

    AnimationCurve scaleCurve;
    float time;
    bool animating;

    public void ShowPrompt(Vector3 position, AnimationCurve animation)
    {
        transform.position = position;
        scaleCurve = animation;
        time = 0;
        animating = true;
        ApplyScale();
    }

    void Update()
    {
        if (animating)
        {
            time += Time.deltaTime;
            ApplyScale();
        }
    }

    void ApplyScale()
    {
        if (time >= scaleCurve.lastTime())
        {
            time = scaleCurve.lastTime();
            animating = false;
        }
        float scale = scaleCurve.Evaluate(time);
        transform.localScale = new Vector3(scale, scale, 1);
        shown = scale > 0;
        foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
        {
            spriteRenderer.enabled = shown;
        }
    }
}
