/*
 * Holds objects in a static map keyed by Id, so they outlive a scene load; Statistics stores
 * itself here at game over. Add requires a new key and Replace an existing one. Get throws for a
 * missing key, and Clear empties the store.
 */
using System.Collections.Generic;

namespace sdk
{
    class DataTransporter
    {
        public enum Id
        {
            Statistics
        }
        
        private static Dictionary<Id, object> data = new Dictionary<Id, object>();

        public static void Add(Id id, object value)
        {
            PreventAddingUnityObjects(value);
            if(data.ContainsKey(id)) throw new System.InvalidOperationException("Key "+id+" is already used.");
            data[id] = value;
        }

        public static void Replace(Id id, object value)
        {
            PreventAddingUnityObjects(value);
            if (!data.ContainsKey(id)) throw new System.InvalidOperationException("Key " + id + " not found.");
            data[id] = value;
        }

        public static object Get(Id id)
        {
            return data[id];
        }

        public static void Clear()
        {
            data.Clear();
        }

        /// <summary>
        /// Only values that are themselves a GameObject or Component are rejected. Other objects
        /// pass even if they reference one.
        /// </summary>
        private static void PreventAddingUnityObjects(object value)
        {
            if (value is UnityEngine.GameObject || value is UnityEngine.Component)
            {
                throw new System.InvalidOperationException("Don't use this class to safe/transport entities which are managed by unity (gameobjects, components, ...)");
            }
        }
    }
}
