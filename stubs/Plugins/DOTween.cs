// Stand-in for the DOTween plug-in (namespace DG.Tweening): the tweens src/ starts, stepped on the
// engine's frames through Host.OnFrame. A tween whose target object is destroyed, or whose setter
// throws, stops without completing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two of DOTween's eases are here, whereas the real Ease enum has many more, Linear among
    /// them. The default of OutQuad is the same as DOTween's.
    /// </summary>
    public enum Ease { OutQuad, OutBack }

    public class Tweener
    {
        static readonly List<Tweener> running = new List<Tweener>();
        readonly object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;

        // begin runs on the first step: it reads the start value and returns what applies progress.
        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
            Host.OnFrame -= StepAll;
            Host.OnFrame += StepAll;
        }

        static void StepAll(float deltaTime)
        {
            foreach (Tweener t in running.ToArray()) t.Step(deltaTime);
        }

        void Step(float deltaTime)
        {
            if (target is UnityEngine.Object o && o == null) { Kill(); return; }
            elapsed += deltaTime;
            float p = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            try
            {
                if (apply == null) apply = begin();
                apply(Evaluate(p));
                if (p < 1) return;
                Kill();
                if (onComplete != null) onComplete();
            }
            catch (Exception e)
            {
                Kill();
                Debug.LogError(e);
            }
        }

        float Evaluate(float p)
        {
            if (ease == Ease.OutBack)
            {
                const float s = 1.70158f;
                p -= 1;
                return p * p * ((s + 1) * p + s) + 1;
            }
            return 1 - (1 - p) * (1 - p);
        }

        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }

        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>
        /// Takes no argument and never completes the tween, whereas DOTween's Kill has an optional
        /// complete flag that, when true, jumps to the end and calls OnComplete.
        /// </summary>
        public void Kill() { running.Remove(this); }
    }

    public static class DOTween
    {
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tweener(setter.Target, duration, () =>
            {
                float from = getter();
                return e => setter(from + (endValue - from) * e);
            });
        }

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            return new Tweener(setter.Target, duration, () =>
            {
                int from = getter();
                return e => setter((int)Math.Round(from + (endValue - from) * e));
            });
        }

        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return new Tweener(setter.Target, duration, () =>
            {
                float from = getter().a;
                return e => { Color c = getter(); c.a = from + (endValue - from) * e; setter(c); };
            });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform transform, float endValue, float duration)
        {
            return new Tweener(transform, duration, () =>
            {
                float from = transform.position.y;
                return e => { Vector3 p = transform.position; p.y = from + (endValue - from) * e; transform.position = p; };
            });
        }

        public static Tweener DOLocalMove(this Transform transform, Vector3 endValue, float duration)
        {
            return new Tweener(transform, duration, () =>
            {
                Vector3 from = transform.localPosition;
                return e => transform.localPosition = from + (endValue - from) * e;
            });
        }
    }
}
