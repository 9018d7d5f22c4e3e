// Stand-in for Unity's UnityEngine.Object: the base of every engine object (game objects, components, assets).
// A destroyed object compares equal to null, as in Unity. Instantiate, Destroy and the Find functions live here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;

        [NonSerialized] private string objectName = "";
        [NonSerialized] private int instanceId = nextInstanceId++;
        [NonSerialized] internal bool isDestroyed;
        [NonSerialized] internal bool isDying;

        // A component's name is its GameObject's name.
        public string name
        {
            get
            {
                GameObject go = (this as Component)?.gameObject;
                return !ReferenceEquals(go, null) ? go.name : objectName;
            }
            set
            {
                GameObject go = (this as Component)?.gameObject;
                if (!ReferenceEquals(go, null))
                {
                    go.name = value;
                }
                else
                {
                    objectName = value ?? "";
                }
            }
        }

        // An asset's copy for Instantiate.
        internal Object ShallowCopy()
        {
            // MemberwiseClone leaves the copy sharing every list, array and other reference-typed
            // field with the original asset, while Unity's Instantiate gives the copy its own
            // copies of the serialized fields.
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = nextInstanceId++;
            copy.isDestroyed = false;
            copy.isDying = false;
            return copy;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && isDestroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(b, null))
            {
                return ReferenceEquals(a, null) || a.isDestroyed;
            }
            if (ReferenceEquals(a, null))
            {
                return b.isDestroyed;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.isDestroyed;
        }

        // Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)SceneFields.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)SceneFields.Clone(original, parent);
        }

        // Destroy

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null)
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
            {
                return;
            }
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectOfType(type, false);
        }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in FindAll(type, includeInactive))
            {
                return o;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>(false);
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in FindAll(typeof(T), includeInactive))
            {
                found.Add((T)o);
            }
            return found.ToArray();
        }

        private static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                // When the type is GameObject or a base of it such as Object, only game objects
                // are yielded and their components are skipped, while Unity's
                // FindObjectsOfType(typeof(Object)) also returns components and loaded assets.
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (!c.isDestroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }
    }
}
