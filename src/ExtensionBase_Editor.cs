using UnityEditor;

/// <summary>
/// Base for the game's inspectors: mB is the inspected object, typed.
/// </summary>
public class ExtensionBase_Editor<T> : Editor where T : UnityEngine.Object
{
    protected T mB
    {
        get { return (T)target; }
    }
}
