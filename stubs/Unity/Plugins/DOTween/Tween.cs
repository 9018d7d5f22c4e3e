// Stand-in for DOTween's Tween, Tweener and TweenerCore: a value moved from its start to its end over a duration,
// after a delay, with an ease and loops, advanced every frame by the tween manager below.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object id;
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;
        internal bool ignoreTimeScale;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;
        internal TweenCallback onComplete;

        internal bool active = true;
        bool started;
        float delayElapsed;
        float position;
        int completedLoops;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        // Reads the start value (when the tween starts, after its delay)
        internal abstract void Startup();

        // Sets the value at the given eased fraction of the way from start to end
        internal abstract void Apply(float eased);

        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        internal void Step(float deltaTime)
        {
            if (TargetDestroyed)
            {
                active = false;
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!started)
            {
                started = true;
                if (!SafeStartup())
                {
                    return;
                }
                Invoke(onStart);
                if (!active)
                {
                    return;
                }
            }

            position += deltaTime;
            int stepsDone = 0;
            bool finished = false;
            while (position >= duration)
            {
                completedLoops++;
                stepsDone++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    finished = true;
                    position = duration;
                    break;
                }
                if (duration <= 0f)
                {
                    position = 0f;
                    break;
                }
                position -= duration;
            }

            if (!SafeApply(finished))
            {
                return;
            }
            Invoke(onUpdate);
            for (int i = 0; i < stepsDone && active; i++)
            {
                Invoke(onStepComplete);
            }
            if (finished && active)
            {
                active = false;
                Invoke(onComplete);
            }
        }

        // Goes to the end of the last loop and runs the callbacks; a tween that loops forever cannot complete
        internal void Complete()
        {
            if (!active || loops < 0)
            {
                return;
            }
            if (!started)
            {
                started = true;
                delayElapsed = delay;
                if (!SafeStartup())
                {
                    return;
                }
            }
            completedLoops = loops;
            position = duration;
            if (!SafeApply(true))
            {
                return;
            }
            Invoke(onUpdate);
            Invoke(onStepComplete);
            active = false;
            Invoke(onComplete);
        }

        bool SafeStartup()
        {
            try
            {
                Startup();
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                active = false;
                return false;
            }
        }

        bool SafeApply(bool finished)
        {
            // A loop running backwards (the odd loops of a yoyo) eases from the end back to the start
            float t = finished || duration <= 0f ? 1f : position / duration;
            bool backwards = loopType == LoopType.Yoyo
                && (finished ? completedLoops % 2 == 0 : completedLoops % 2 != 0);
            if (backwards)
            {
                t = 1f - t;
            }
            try
            {
                Apply(EaseAt(t));
                return true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                active = false;
                return false;
            }
        }

        float EaseAt(float t)
        {
            if (easeCurve != null)
            {
                return easeCurve.Evaluate(t);
            }
            return EaseCurves.Evaluate(ease, t);
        }

        static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A tween with only its callbacks (DOVirtual.DelayedCall)
    internal sealed class CallbackTween : Tween
    {
        internal override void Startup()
        {
        }

        internal override void Apply(float eased)
        {
        }
    }

    // Keeps the running tweens and advances them once a frame
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            EngineLoop.FrameUpdate += Update;
            EngineLoop.Resetting += Clear;
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
        }

        internal static Tween[] Snapshot()
        {
            return tweens.ToArray();
        }

        static void Update()
        {
            float scaled = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active)
                {
                    tween.Step(tween.ignoreTimeScale ? unscaled : scaled);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        static void Clear()
        {
            foreach (Tween tween in tweens)
            {
                tween.active = false;
            }
            tweens.Clear();
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    // A tween of one value of type T through its getter and setter
    public class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        internal T startValue;
        internal T endValue;
        internal Func<T, T, float, T> lerp;
        // Adjusts the end once the start is known (the shortest way round for rotations)
        internal Func<T, T, T> adjustEnd;
        internal Action onStartup;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            onStartup?.Invoke();
            startValue = getter();
            if (adjustEnd != null)
            {
                endValue = adjustEnd(startValue, endValue);
            }
        }

        internal override void Apply(float eased)
        {
            setter(lerp(startValue, endValue, eased));
        }
    }
}
