// Stand-in for Unity's script messages: finds a method by name on a script's type or its base types, public or not,
// and calls it (lifecycle messages and Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            lock (cache)
            {
                if (cache.TryGetValue(key, out MethodInfo found))
                {
                    return found;
                }
            }
            MethodInfo result = null;
            for (Type t = type; t != null && result == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                    {
                        result = m;
                        break;
                    }
                }
            }
            lock (cache)
            {
                cache[key] = result;
            }
            return result;
        }

        public static Exception Unwrap(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            return e;
        }

        private static object Invoke(MethodInfo method, object target, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(Unwrap(e)).Throw();
                throw;
            }
        }

        // A lifecycle message: logged if it throws. IEnumerator Start runs as a coroutine.
        public static void Send(MonoBehaviour mb, string name)
        {
            MethodInfo method = Find(mb.GetType(), name, 0);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = Invoke(method, mb, null);
                // Any message whose method returns an IEnumerator starts as a coroutine if the
                // behaviour is not destroyed and its object is active. Unity accepts coroutines
                // only for Start and some event messages, and logs a script error for others such
                // as Awake or Update.
                if (result is IEnumerator routine && !mb.isDestroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e, mb);
            }
        }

        // Invoke by name: throws what the method throws.
        public static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo method = Find(mb.GetType(), name, 0);
            if (method == null)
            {
                throw new MissingMethodException(mb.GetType().Name, name);
            }
            return Invoke(method, mb, null);
        }
    }
}
