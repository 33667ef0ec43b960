// Stand-in for the Unity engine (UnityEngine): the serializer's defaults. A component or asset made by
// the engine never holds a null string, list, array or serializable class in a serialized field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldsByType = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Gives each null serialized field of those kinds its empty value, as a scene or asset
        /// loaded by the engine has it.</summary>
        public static void FillDefaults(object target, int depth = 0)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                if (field.GetValue(target) != null)
                    continue;
                Type type = field.FieldType;
                if (type == typeof(string))
                    field.SetValue(target, string.Empty);
                else if (type.IsArray)
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    field.SetValue(target, Activator.CreateInstance(type));
                else if (depth < 7 && IsSerializableClass(type))
                {
                    object value = Activator.CreateInstance(type, true);
                    FillDefaults(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IEnumerable).IsAssignableFrom(type)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (fieldsByType.TryGetValue(type, out fields))
                return fields;
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t.Assembly != typeof(Serializer).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsNotSerialized && !field.IsInitOnly)
                        fields.Add(field);
                }
            }
            fieldsByType[type] = fields;
            return fields;
        }
    }
}
