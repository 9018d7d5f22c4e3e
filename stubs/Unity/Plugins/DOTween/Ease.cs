// Stand-in for DOTween's Ease, LoopType and RotateMode enums and its easing curves (Robert Penner's equations).
using System;

namespace DG.Tweening
{
    /// <summary>
    /// The numeric values differ from DOTween's Ease, which has more members (InSine and others),
    /// so OutQuad is 2 here but 6 there.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
        OutCubic, InOutCubic,
        OutQuart,
        InExpo, OutExpo, InOutExpo,
        InBack, OutBack,
        OutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        // Shortest way to the end rotation
        Fast,
        // Goes through the given angles, even past 360
        FastBeyond360,
        // Adds the given angles around the world axes
        WorldAxisAdd,
        // Adds the given angles around the object's own axes
        LocalAxisAdd
    }

    internal static class EaseCurves
    {
        const float Back = 1.70158f;

        // Eased fraction of the way for the time fraction t (0..1); Back overshoots.
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.Unset:
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow(-2f * t + 2f, 3) / 2f;
                case Ease.OutQuart: return 1f - Pow(1f - t, 4);
                case Ease.InExpo: return t <= 0f ? 0f : (float)Math.Pow(2, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return t < 0.5f ? (float)Math.Pow(2, 20f * t - 10f) / 2f : (2f - (float)Math.Pow(2, -20f * t + 10f)) / 2f;
                case Ease.InBack: return (Back + 1f) * t * t * t - Back * t * t;
                case Ease.OutBack: return 1f + (Back + 1f) * Pow(t - 1f, 3) + Back * Pow(t - 1f, 2);
                case Ease.OutBounce: return OutBounce(t);
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f;
            const float d = 2.75f;
            if (t < 1f / d)
            {
                return n * t * t;
            }
            if (t < 2f / d)
            {
                t -= 1.5f / d;
                return n * t * t + 0.75f;
            }
            if (t < 2.5f / d)
            {
                t -= 2.25f / d;
                return n * t * t + 0.9375f;
            }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        static float Pow(float x, int n)
        {
            float r = 1f;
            for (int i = 0; i < n; i++)
            {
                r *= x;
            }
            return r;
        }
    }
}
