// Stand-in for the Unity editor (UnityEditor.Editor): the inspector base class with the object it inspects.
using UnityEngine;

namespace UnityEditor
{
    public class Editor : ScriptableObject
    {
        public UnityEngine.Object target;

        /// <summary>Opens an editor of editorType on targetObject: target is set before its Awake and OnEnable run, as in Unity.</summary>
        public static Editor CreateEditor(UnityEngine.Object targetObject, System.Type editorType)
        {
            var editor = (Editor)System.Activator.CreateInstance(editorType, true);
            editor.target = targetObject;
            World.CallMessage(editor, "Awake");
            World.CallMessage(editor, "OnEnable");
            return editor;
        }
    }
}
