// Stand-in for Unity's Component and Behaviour: something attached to a GameObject; a Behaviour can be enabled and disabled.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] private GameObject owner;

        internal void AttachTo(GameObject go)
        {
            owner = go;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        /// <summary>
        /// Here an unattached component gives a null transform. In Unity every live Component
        /// belongs to a GameObject, so its transform is never null.
        /// </summary>
        public Transform transform
        {
            get { return owner?.transform; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (this is MonoBehaviour mb)
                {
                    EngineLoop.EnabledChanged(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !isDestroyed && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
