// Stand-in for NGUI (NGUITools): the global sound volume and SetActive.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Global sound effect level, 0 to 1.</summary>
    public static float soundVolume { get; set; } = 1f;

    public static void SetActive(GameObject go, bool state)
    {
        if (go)
        {
            go.SetActive(state);
        }
    }
}
