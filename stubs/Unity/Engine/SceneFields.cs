// Stand-in for what Unity's scene and prefab serialization gives scripts: AddComponent fills the serialized fields
// that are still null (a blank child object or asset named after the field, empty arrays and lists), and Instantiate
// copies an object with its components and children, remapping references inside the copied hierarchy to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// [Serializable] and [NonSerialized] are the marks Unity's serializer reads.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    internal static class SceneFields
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, List<FieldInfo>> serializedFields = new Dictionary<Type, List<FieldInfo>>();
        private static readonly Dictionary<Type, List<FieldInfo>> copiedFields = new Dictionary<Type, List<FieldInfo>>();

        public static Component AddComponent(GameObject go, Type type, HashSet<Type> path)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.transform;
            }
            if (type.IsAbstract)
            {
                Debug.LogError("Cannot add component of type '" + type.Name + "' because it is abstract.");
                return null;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type named by RequireComponent is added here, while Unity adds
                // every type the attribute names.
                Type required = require.m_Type0;
                if (required != null && go.GetComponent(required) == null)
                {
                    AddComponent(go, required, path);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.AttachTo(go);
            go.components.Add(component);
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null)
            {
                EngineLoop.Track(mb);
            }

            HashSet<Type> fieldPath = path == null ? new HashSet<Type>() : new HashSet<Type>(path);
            fieldPath.Add(type);
            Fill(component, fieldPath);

            if (mb != null)
            {
                EngineLoop.Awaken(mb);
            }
            return component;
        }

        // Fields Unity would serialize: public or [SerializeField], not static, readonly or [NonSerialized].
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            lock (serializedFields)
            {
                if (serializedFields.TryGetValue(type, out List<FieldInfo> cached))
                {
                    return cached;
                }
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        fields.Add(f);
                    }
                }
            }
            lock (serializedFields)
            {
                serializedFields[type] = fields;
            }
            return fields;
        }

        private static void Fill(Component component, HashSet<Type> path)
        {
            foreach (FieldInfo f in SerializedFields(component.GetType()))
            {
                if (f.GetValue(component) != null)
                {
                    continue;
                }
                Type ft = f.FieldType;
                object value = null;
                if (ft == typeof(string))
                {
                    value = "";
                }
                else if (ft.IsArray)
                {
                    value = Array.CreateInstance(ft.GetElementType(), 0);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    value = Activator.CreateInstance(ft);
                }
                else if (ft == typeof(GameObject))
                {
                    value = NewChild(component, f.Name);
                }
                else if (typeof(Transform).IsAssignableFrom(ft))
                {
                    value = NewChild(component, f.Name).transform;
                }
                else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !path.Contains(ft)
                    && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))
                {
                    value = AddComponent(NewChild(component, f.Name), ft, path);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Object))
                {
                    Object asset = (Object)Activator.CreateInstance(ft, true);
                    asset.name = f.Name;
                    value = asset;
                }
                if (value != null)
                {
                    f.SetValue(component, value);
                }
            }
        }

        private static GameObject NewChild(Component owner, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            return child;
        }

        // Instantiate

        public static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object asset = original.ShallowCopy();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            EngineLoop.Hold(() =>
            {
                List<(Component, Component)> pairs = new List<(Component, Component)>();
                copy = CopyTree(source, map, pairs);
                copy.name = source.name + "(Clone)";
                foreach ((Component from, Component to) in pairs)
                {
                    foreach (FieldInfo f in CopiedFields(from.GetType()))
                    {
                        f.SetValue(to, DeepCopy(f.GetValue(from), map));
                    }
                }
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
            });
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.transform.CopyLayout(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.AttachTo(copy);
                copy.components.Add(cc);
                map[c] = cc;
                pairs.Add((c, cc));
                if (c is Behaviour b)
                {
                    ((Behaviour)cc).enabledFlag = b.enabledFlag;
                }
                if (cc is MonoBehaviour mb)
                {
                    EngineLoop.Track(mb);
                }
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.isDestroyed)
                {
                    continue;
                }
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        // The engine's own types keep all their state (but [NonSerialized] bookkeeping); the game's types copy what Unity serializes.
        private static List<FieldInfo> CopiedFields(Type type)
        {
            lock (copiedFields)
            {
                if (copiedFields.TryGetValue(type, out List<FieldInfo> cached))
                {
                    return cached;
                }
            }
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                    {
                        continue;
                    }
                    if (t.Assembly == engineAssembly)
                    {
                        fields.Add(f);
                    }
                    else if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                    {
                        fields.Add(f);
                    }
                }
            }
            lock (copiedFields)
            {
                copiedFields[type] = fields;
            }
            return fields;
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract)
            {
                return false;
            }
            return t.Assembly == engineAssembly || ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly);
        }

        private static object DeepCopy(object value, Dictionary<object, object> map)
        {
            // A null field stays null in the copy here, while Unity's serializer has no null for
            // plain [Serializable] class fields and gives such a field a new default instance.
            if (value == null)
            {
                return null;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            // A struct comes back as the same boxed value, so a list or array held inside it stays
            // shared between the original and the copy, while Unity copies a serialized struct's
            // fields one by one.
            if (t.IsValueType)
            {
                return value;
            }
            // A reference object met a second time returns its first copy, so shared references
            // and cycles carry over into the clone, while Unity's serializer, outside
            // [SerializeReference], gives each field its own separate copy.
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate single in d.GetInvocationList())
                {
                    Delegate remapped = single;
                    if (single.Target is Object target && map.TryGetValue(target, out object newTarget))
                    {
                        remapped = Delegate.CreateDelegate(single.GetType(), newTarget, single.Method);
                    }
                    result = Delegate.Combine(result, remapped);
                }
                return result;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(DeepCopy(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in list)
                {
                    copy.Add(DeepCopy(item, map));
                }
                return copy;
            }
            if (value is IDictionary dictionary && t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[DeepCopy(entry.Key, map)] = DeepCopy(entry.Value, map);
                }
                return copy;
            }
            if (t.Assembly == engineAssembly || ((t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly))
            {
                object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true)
                    : RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                foreach (FieldInfo f in CopiedFields(t))
                {
                    f.SetValue(copy, DeepCopy(f.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }
    }
}
