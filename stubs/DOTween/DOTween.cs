// Stand-in for the DOTween library: Vector3 tweens that the engine stand-in's frames advance, with
// only the members the client calls.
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
    public class Tweener
    {
        internal DOGetter<Vector3> getter;
        internal DOSetter<Vector3> setter;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal bool started;

        // Tweens play as soon as they are made, so this has nothing more to start.
        public void PlayForward()
        {
        }

        /// <summary>Moves on by deltaTime with an out-quad ease; true once it has reached its end.</summary>
        internal bool Step(float deltaTime)
        {
            if (!started)
            {
                started = true;
                from = getter();
            }
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : System.Math.Min(1, elapsed / duration);
            setter(Vector3.Lerp(from, to, t * (2 - t)));
            return t >= 1;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            Engine.lateFrame += deltaTime => tweens.RemoveAll(tween => tween.Step(deltaTime));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var tween = new Tweener { getter = getter, setter = setter, to = endValue, duration = duration };
            tweens.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, value => target.position = value, endValue, duration);
        }
    }
}
