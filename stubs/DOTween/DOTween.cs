// Stand-in for DOTween's DOTween class, delegates and enums (keeps the tweens, advances them each frame).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three of DOTween's many eases exist in this stub.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            EngineLoop.AfterUpdate += Update;
            EngineLoop.OnReset += tweens.Clear;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Make(null, () => getter(), v => setter(v), endValue, duration, Mathf.LerpUnclamped);
        }

        // Kills the tweens whose id or target is the given object.
        public static void Kill(object targetOrId)
        {
            if (targetOrId == null)
            {
                return;
            }
            foreach (Tweener tween in tweens.ToArray())
            {
                if (Equals(tween.id, targetOrId) || Equals(tween.target, targetOrId))
                {
                    tween.Kill();
                }
            }
        }

        /// <summary>
        /// Unlike DOTween's KillAll, this returns no count of the killed tweens and takes no
        /// complete flag.
        /// </summary>
        public static void KillAll()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                tween.Kill();
            }
        }

        internal static void Add(Tweener tween)
        {
            tweens.Add(tween);
        }

        internal static void Remove(Tweener tween)
        {
            tweens.Remove(tween);
        }

        static void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                tween.Step();
            }
        }
    }
}
