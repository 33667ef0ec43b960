using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sets parameters on the Animator beside it and remembers them, so they are set again when the
/// object is re-enabled (an Animator forgets its parameters then).
/// </summary>
public class SpriteAnimationParamaters : MonoBehaviour
{
    /// <summary>
    /// Set by whoever pushes parameters, to say the animation was driven at least once.
    /// </summary>
    public bool BeenTriggered;

    private Animator animator;
    private Dictionary<string, bool> bools = new Dictionary<string, bool>();
    private Dictionary<string, float> floats = new Dictionary<string, float>();
    private Dictionary<string, int> ints = new Dictionary<string, int>();

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
        if (animator == null)
        {
            return;
        }
        foreach (KeyValuePair<string, bool> p in bools)
        {
            animator.SetBool(p.Key, p.Value);
        }
        foreach (KeyValuePair<string, float> p in floats)
        {
            animator.SetFloat(p.Key, p.Value);
        }
        foreach (KeyValuePair<string, int> p in ints)
        {
            animator.SetInteger(p.Key, p.Value);
        }
    }

    public void setBool(string name, bool value)
    {
        bools[name] = value;
        if (animator != null)
        {
            animator.SetBool(name, value);
        }
    }

    public void setFloat(string name, float value)
    {
        floats[name] = value;
        if (animator != null)
        {
            animator.SetFloat(name, value);
        }
    }

    public void setInt(string name, int value)
    {
        ints[name] = value;
        if (animator != null)
        {
            animator.SetInteger(name, value);
        }
    }

    /// <summary>
    /// Triggers are consumed by the Animator, so they are not remembered.
    /// </summary>
    public void setTrigger(string name)
    {
        if (animator != null)
        {
            animator.SetTrigger(name);
        }
    }
}
