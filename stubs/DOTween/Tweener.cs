// Stand-in for DOTween's Tweener (one value tweened over time: delay, loops, ease, id, callbacks).
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween's Tweener, which is abstract and gets its settings from extension methods
    /// that return the tween's own type, this is a concrete class with instance setters.
    /// </summary>
    public class Tweener
    {
        internal object id;
        internal readonly Object target;
        internal Ease ease = Ease.OutQuad;
        readonly float duration;
        readonly int createdFrame = Time.frameCount;
        float delay;
        double elapsed;
        int loops = 1;
        LoopType loopType;
        bool unscaled;
        bool started;
        bool killed;
        TweenCallback onStart;
        TweenCallback onComplete;
        // Reads the start value when the tween starts; sets the value at an eased position 0..1;
        // swaps start and end for From().
        System.Action capture;
        System.Action<float> apply;
        System.Action reverse;

        Tweener(Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
        }

        internal static Tweener Make<T>(Object target, System.Func<T> get, System.Action<T> set, T endValue, float duration, System.Func<T, T, float, T> lerp)
        {
            Tweener tween = new Tweener(target, duration);
            T start = default(T);
            T end = endValue;
            tween.capture = () => start = get();
            tween.apply = p => set(lerp(start, end, p));
            tween.reverse = () =>
            {
                end = get();
                start = endValue;
            };
            DOTween.Add(tween);
            return tween;
        }

        // Tweens from the given end value back to the current one, jumping there at once.
        public Tweener From()
        {
            reverse();
            capture = null;
            apply(0f);
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        // loops -1: forever.
        public Tweener SetLoops(int loops, LoopType loopType = LoopType.Restart)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetId(object id)
        {
            this.id = id;
            return this;
        }

        // true: advances on unscaled time, so it runs while the game is paused.
        public Tweener SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tweener OnStart(TweenCallback action)
        {
            onStart = action;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Internal here, whereas DOTween lets game code kill any tween through a public Kill with
        /// an optional complete flag.
        /// </summary>
        internal void Kill()
        {
            killed = true;
            DOTween.Remove(this);
        }

        // One frame; a tween starts moving on the frame after it was made.
        internal void Step()
        {
            if (killed || Time.frameCount == createdFrame)
            {
                return;
            }
            if (!ReferenceEquals(target, null) && target == null)
            {
                Kill();
                return;
            }
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            try
            {
                if (delay > 0f)
                {
                    delay -= dt;
                    if (delay > 0f)
                    {
                        return;
                    }
                    dt = -delay;
                    delay = 0f;
                }
                if (!started)
                {
                    started = true;
                    if (capture != null)
                    {
                        capture();
                    }
                    if (onStart != null)
                    {
                        onStart();
                    }
                }
                elapsed += dt;
                bool complete = loops >= 0 && elapsed >= duration * loops - 1e-6;
                int loop = Mathf.Max(loops, 1) - 1;
                float fraction = 1f;
                if (!complete && duration > 0f)
                {
                    loop = (int)(elapsed / duration);
                    fraction = (float)(elapsed / duration - loop);
                }
                bool backward = loopType == LoopType.Yoyo && loop % 2 == 1;
                apply(Evaluate(backward ? 1f - fraction : fraction));
                if (complete)
                {
                    Kill();
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                Kill();
            }
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutBounce:
                    return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) * 0.5f : OutBounce(2f * t - 1f) * 0.5f + 0.5f;
                default:
                    return -t * (t - 2f);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
