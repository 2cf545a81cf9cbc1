// Stand-in for DOTween's shortcut extension methods (DOFade, DOScale, DOMove, DOColor, DOShakePosition).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, Mathf.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, Vector3.LerpUnclamped);
        }

        /// <summary>
        /// DOTween's DOMove also takes an optional snapping flag, which this stub lacks.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Tweener.Make(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);
        }

        // Moves the camera to a new random offset vibrato times over the duration, the offsets
        // shrinking from strength to nothing, then puts it back. Directions are fully random
        // (randomness is not narrowed).
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f)
        {
            // DOTween's camera shake also takes a fadeOut flag; this stub has none, so the fading
            // cannot be turned off.
            Transform transform = target.transform;
            int shake = -1;
            Vector3 offset = Vector3.zero;
            Tweener tween = Tweener.Make(target, () => transform.localPosition, v => transform.localPosition = v, Vector3.zero, duration, (start, unused, p) =>
            {
                if (p >= 1f)
                {
                    return start;
                }
                int current = (int)(p * vibrato);
                if (current != shake)
                {
                    shake = current;
                    offset = Random.insideUnitSphere.normalized * strength * (1f - p);
                }
                return start + offset;
            });
            tween.ease = Ease.Linear;
            return tween;
        }
    }
}
