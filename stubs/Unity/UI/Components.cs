// Stand-in for Unity's Canvas, CanvasGroup, Camera, AudioSource, Animation, AnimationCurve, ParticleSystem and
// Collider2D: components that hold their settings as plain values. Nothing is drawn, heard or simulated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        private Camera m_WorldCamera;
        private int m_SortingOrder;

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        private bool m_Interactable = true;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object, or null.
        public static Camera main
        {
            // Unlike Unity, which looks for an enabled camera tagged MainCamera, no tag is checked
            // here.
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.isActiveAndEnabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // With nothing rendered, screen and world coordinates are the same.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private float m_Pitch = 1f;
        private bool m_Loop;
        private bool m_Mute;
        [NonSerialized] private bool m_Playing;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        // Clips have no length here: a source with a clip plays until stopped.
        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            m_Playing = m_Clip != null;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        // A one-shot sound does not change the source's clip or playing state; nothing is heard.
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class AnimationState
    {
        public float normalizedTime;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            // Any name gets a state, made on first use; Unity returns null for a clip that the
            // component lacks.
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        /// <summary>
        /// Reports success with nothing playing, so no state's normalizedTime advances; Unity
        /// returns false when there is no clip to play.
        /// </summary>
        public bool Play()
        {
            return true;
        }

        public bool Play(string animation)
        {
            return true;
        }

        public void Stop()
        {
        }
    }

    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = (Keyframe[])(keys ?? new Keyframe[0]).Clone();
            Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        // Cubic Hermite between the keys, with their tangents; clamped before the first and after the last key.
        public float Evaluate(float time)
        {
            if (m_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= m_Keys[0].time)
            {
                return m_Keys[0].value;
            }
            Keyframe last = m_Keys[m_Keys.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            int i = 1;
            while (m_Keys[i].time < time)
            {
                i++;
            }
            Keyframe k0 = m_Keys[i - 1];
            Keyframe k1 = m_Keys[i];
            float dt = k1.time - k0.time;
            if (dt <= 0f || float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * m0
                + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * m1;
        }
    }

    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float simulationSpeed
            {
                get { return system.m_SimulationSpeed; }
                set { system.m_SimulationSpeed = value; }
            }
        }

        private float m_SimulationSpeed = 1f;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
        }
    }

    // No physics runs, so no trigger messages are sent.
    public class Collider2D : Behaviour
    {
    }
}
