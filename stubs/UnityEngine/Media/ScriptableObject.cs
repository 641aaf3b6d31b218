// Stand-in for UnityEngine's ScriptableObject (plain data assets made in code).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(o);
            Engine.Find(type, "Awake")?.Invoke(o, null);
            Engine.Find(type, "OnEnable")?.Invoke(o, null);
            return o;
        }
    }
}
