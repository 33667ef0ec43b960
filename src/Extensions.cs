using UnityEngine;
using System.Collections.Generic;

public static class Extensions
{
    public static Vector2 GetPosition2D(this Transform transform)
    {
        Vector3 position = transform.position;
        return new Vector2(position.x, position.y);
    }

    /// <summary>
    /// Sets x and y and keeps z, the depth derived from y.
    /// </summary>
    public static void SetPosition2D(this Transform transform, Vector2 position)
    {
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public static T GetRandom<T>(this List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    public static T GetLast<T>(this List<T> list)
    {
        return list[list.Count - 1];
    }

    public static void FisherYatesShuffle<T>(this List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// Time of the curve's last key, the curve's duration; 0 for a curve without keys.
    /// </summary>
    public static float lastTime(this AnimationCurve curve)
    {
        Keyframe[] keys = curve.keys;
        if (keys.Length == 0)
        {
            return 0f;
        }
        return keys[keys.Length - 1].time;
    }
}
