// Stand-in for DOTween (DG.Tweening): scale tweens run on the engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutElastic
    }

    public class Tweener
    {
        internal static readonly List<Tweener> Active = new List<Tweener>();
        internal readonly Transform target;
        readonly Vector3 from, to;
        readonly float duration;
        float elapsed;
        Ease ease;

        static Tweener()
        {
            Host.Resetting += () =>
            {
                foreach (var t in Active.ToArray())
                    t.Kill();
            };
        }

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            from = target.localScale;
            this.to = to;
            this.duration = duration;
            Active.Add(this);
            Host.Updating += Tick;
        }

        public Tweener SetEase(Ease ease)
        {
            // SetEase only stores the ease, and Tick never reads it, so every tween follows the
            // OutElastic curve in Evaluate. DOTween applies the ease it is given and uses OutQuad
            // when none is set.
            this.ease = ease;
            return this;
        }

        public void Kill(bool complete = false)
        {
            if (complete && target)
                target.localScale = to;
            Active.Remove(this);
            Host.Updating -= Tick;
        }

        void Tick()
        {
            if (!target)
            {
                Kill();
                return;
            }
            elapsed += Time.deltaTime;
            float p = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            target.localScale = from + (to - from) * Evaluate(p);
            if (p >= 1f)
                Kill();
        }

        // OutElastic, the only ease set.
        float Evaluate(float p)
        {
            if (p <= 0f || p >= 1f)
                return p;
            const float period = 0.3f;
            return (float)(Math.Pow(2, -10 * p) * Math.Sin((p - period / 4) * 2 * Math.PI / period) + 1);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, endValue, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            var tweens = Tweener.Active.FindAll(t => t.target == target);
            foreach (var t in tweens)
                t.Kill(complete);
            return tweens.Count;
        }
    }
}
