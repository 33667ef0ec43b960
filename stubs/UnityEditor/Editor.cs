// Stand-in for the Unity editor (UnityEditor.Editor): the inspector base class with the object it inspects.
using UnityEngine;

namespace UnityEditor
{
    public class Editor : ScriptableObject
    {
        public UnityEngine.Object target;
    }
}
