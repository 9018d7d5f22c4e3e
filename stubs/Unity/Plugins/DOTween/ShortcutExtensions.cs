// Stand-in for DOTween's shortcut extensions (ShortcutExtensions and DOTweenModuleUI): the DO... methods on
// Transform, RectTransform, the UI graphics, CanvasGroup and Slider, and DOKill. Each tween's target is the
// component it moves, so DOKill and DOTween.Kill(target) find it, and it dies with the component's object.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static TweenerCore<Vector3> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Snapped(snapping, Targeted(target, DOTween.To(() => target.position, x => target.position = x, endValue, duration)));
        }

        public static TweenerCore<float> DOMoveX(this Transform target, float endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.position.x, x =>
            {
                Vector3 p = target.position;
                p.x = x;
                target.position = p;
            }, endValue, duration));
        }

        public static TweenerCore<Vector3> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Snapped(snapping, Targeted(target, DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration)));
        }

        public static TweenerCore<float> DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration));
        }

        public static TweenerCore<float> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Snapped(snapping, Targeted(target, DOTween.To(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration)));
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration));
        }

        public static TweenerCore<Vector3> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static TweenerCore<Vector3> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        public static TweenerCore<Vector3> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            // The quaternion is turned into Euler angles and tweened per axis the shortest way
            // round. That can take a different path than DOTween, which tweens the rotation as a
            // quaternion.
            return Rotate(target, endValue.eulerAngles, duration, RotateMode.Fast, false);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return target.DOShakeRotation(duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        // Turns the object to random angles within the strength, vibrato times a second, and back to where it was
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            // The randomness argument is never read here. Each axis gets its own offset, drawn
            // evenly between minus and plus its strength and scaled by the decay. In DOTween,
            // randomness sets how random the shake is.
            int count = Math.Max(2, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[count + 1];
            System.Random random = new System.Random();
            for (int i = 1; i < count; i++)
            {
                float decay = fadeOut ? 1f - (float)i / count : 1f;
                offsets[i] = new Vector3(
                    strength.x * decay * (float)(random.NextDouble() * 2 - 1),
                    strength.y * decay * (float)(random.NextDouble() * 2 - 1),
                    strength.z * decay * (float)(random.NextDouble() * 2 - 1));
            }
            Vector3 start = new Vector3(0f, 0f, 0f);
            TweenerCore<float> tween = DOTween.To(() => 0f, p =>
            {
                float f = Math.Clamp(p, 0f, 1f) * count;
                int i = Math.Min((int)f, count - 1);
                Vector3 o = Lerp.Vector3(offsets[i], offsets[i + 1], f - i);
                target.localRotation = Quaternion.Euler(new Vector3(start.x + o.x, start.y + o.y, start.z + o.z));
            }, 1f, duration);
            tween.onStartup = () => start = target.localEulerAngles;
            tween.ease = Ease.Linear;
            return Targeted(target, tween);
        }

        public static TweenerCore<Vector2> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration));
        }

        public static TweenerCore<float> DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Snapped(snapping, Targeted(target, DOTween.To(() => target.anchoredPosition.x, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = x;
                target.anchoredPosition = p;
            }, endValue, duration)));
        }

        public static TweenerCore<float> DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.anchoredPosition.y, y =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = y;
                target.anchoredPosition = p;
            }, endValue, duration));
        }

        public static TweenerCore<Vector3> DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Snapped(snapping, Targeted(target, DOTween.To(() => target.anchoredPosition3D, x => target.anchoredPosition3D = x, endValue, duration)));
        }

        public static TweenerCore<Vector2> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration));
        }

        public static TweenerCore<Color> DOColor(this Graphic target, Color endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.color, x => target.color = x, endValue, duration));
        }

        public static TweenerCore<Color> DOFade(this Graphic target, float endValue, float duration)
        {
            Color end = target.color;
            end.a = endValue;
            TweenerCore<Color> tween = target.DOColor(end, duration);
            tween.lerp = Lerp.Alpha;
            return tween;
        }

        public static TweenerCore<float> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration));
        }

        public static TweenerCore<float> DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Clamp(endValue, 0f, 1f);
            return Targeted(target, DOTween.To(() => target.fillAmount, x => target.fillAmount = x, endValue, duration));
        }

        public static TweenerCore<float> DOValue(this Slider target, float endValue, float duration)
        {
            return Targeted(target, DOTween.To(() => target.value, x => target.value = x, endValue, duration));
        }

        static TweenerCore<Vector3> Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            TweenerCore<Vector3> tween;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                // The tweened value is the angle added so far to the start rotation
                Quaternion start = Quaternion.identity;
                bool world = mode == RotateMode.WorldAxisAdd;
                tween = DOTween.To(() => new Vector3(0f, 0f, 0f), x =>
                {
                    Quaternion add = Quaternion.Euler(x);
                    Quaternion r = world ? add * start : start * add;
                    if (local)
                    {
                        target.localRotation = r;
                    }
                    else
                    {
                        target.rotation = r;
                    }
                }, endValue, duration);
                tween.onStartup = () => start = local ? target.localRotation : target.rotation;
            }
            else
            {
                tween = DOTween.To(() => local ? target.localEulerAngles : target.eulerAngles, x =>
                {
                    if (local)
                    {
                        target.localRotation = Quaternion.Euler(x);
                    }
                    else
                    {
                        target.rotation = Quaternion.Euler(x);
                    }
                }, endValue, duration);
                if (mode == RotateMode.Fast)
                {
                    tween.adjustEnd = (s, e) => new Vector3(Shortest(s.x, e.x), Shortest(s.y, e.y), Shortest(s.z, e.z));
                }
            }
            return Targeted(target, tween);
        }

        // The end angle reached from the start the shortest way round
        static float Shortest(float start, float end)
        {
            float d = (end - start) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return start + d;
        }

        // Snapping rounds the moving value to whole numbers
        static TweenerCore<float> Snapped(bool snapping, TweenerCore<float> tween)
        {
            if (snapping)
            {
                tween.lerp = (a, b, p) => (float)Math.Round(Lerp.Float(a, b, p));
            }
            return tween;
        }

        static TweenerCore<Vector3> Snapped(bool snapping, TweenerCore<Vector3> tween)
        {
            if (snapping)
            {
                tween.lerp = (a, b, p) =>
                {
                    Vector3 v = Lerp.Vector3(a, b, p);
                    return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                };
            }
            return tween;
        }

        static T Targeted<T>(object target, T tween) where T : Tween
        {
            tween.target = target;
            return tween;
        }
    }
}
