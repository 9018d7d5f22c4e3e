// Stand-in for DOTween's static DOTween class (generic tweens through a getter and a setter, Kill by id or target)
// and DOVirtual (delayed calls).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, Lerp.Float);
        }

        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration, Lerp.Int);
        }

        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(getter, setter, endValue, duration, Lerp.Vector2);
        }

        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(getter, setter, endValue, duration, Lerp.Vector3);
        }

        public static TweenerCore<Color> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new TweenerCore<Color>(getter, setter, endValue, duration, Lerp.Color);
        }

        // Kills every tween with this id or this target, first sending it to its end when complete is true.
        // Returns how many were killed.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
            {
                return 0;
            }
            List<Tween> found = new List<Tween>();
            foreach (Tween tween in TweenManager.Snapshot())
            {
                if (tween.active && (ReferenceEquals(tween.target, targetOrId) || targetOrId.Equals(tween.id)))
                {
                    found.Add(tween);
                }
            }
            foreach (Tween tween in found)
            {
                if (complete)
                {
                    tween.Complete();
                }
                tween.active = false;
            }
            return found.Count;
        }
    }

    public static class DOVirtual
    {
        // Calls the callback after the delay (real time when ignoreTimeScale is true)
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            CallbackTween tween = new CallbackTween();
            tween.duration = delay;
            tween.ignoreTimeScale = ignoreTimeScale;
            tween.onStepComplete = callback;
            return tween;
        }
    }

    // How each value type moves from start to end
    internal static class Lerp
    {
        internal static float Float(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        internal static int Int(int a, int b, float p)
        {
            return (int)System.Math.Round(a + (b - a) * (double)p);
        }

        internal static Vector2 Vector2(Vector2 a, Vector2 b, float p)
        {
            return new Vector2(Float(a.x, b.x, p), Float(a.y, b.y, p));
        }

        internal static Vector3 Vector3(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Float(a.x, b.x, p), Float(a.y, b.y, p), Float(a.z, b.z, p));
        }

        internal static Color Color(Color a, Color b, float p)
        {
            return new Color(Float(a.r, b.r, p), Float(a.g, b.g, p), Float(a.b, b.b, p), Float(a.a, b.a, p));
        }

        internal static Color Alpha(Color a, Color b, float p)
        {
            return new Color(a.r, a.g, a.b, Float(a.a, b.a, p));
        }
    }
}
