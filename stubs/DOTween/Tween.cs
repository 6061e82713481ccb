// Replaces the DOTween library, not DOTween itself: tweens, sequences and the hidden object whose
// Update advances them once a frame, as DOTween does in Unity.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Unset eases out quadratically, DOTween's default.</summary>
    public enum Ease { Unset, Linear, InOutElastic }

    public enum LoopType { Restart, Yoyo }

    /// <summary>Only FastBeyond360 is used: the angle turns the whole way to its end.</summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal Object target;
        internal float delay, waited;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease;
        internal bool relative, started, killed, playing = true;
        internal TweenCallback onStart, onComplete;
        internal Sequence owner;

        /// <summary>
        /// Advances by dt: the delay, OnStart, then each loop, then OnComplete. Gives the time left
        /// over once the tween has finished, or -1 while it runs.
        /// </summary>
        internal float Step(float dt)
        {
            if (target is Object o && o == null) killed = true;
            if (killed) return -1;
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay) return -1;
                dt = waited - delay;
            }
            if (!started)
            {
                started = true;
                onStart?.Invoke();
            }
            while (true)
            {
                float before = dt;
                dt = Advance(dt, loopType == LoopType.Yoyo && completedLoops % 2 == 1);
                if (dt < 0 || loops < 0 && dt >= before) return -1;
                if (++completedLoops == loops)
                {
                    onComplete?.Invoke();
                    return dt;
                }
                Restart();
            }
        }

        /// <summary>Runs the current loop; gives the time left once it ends, else -1.</summary>
        internal abstract float Advance(float dt, bool backwards);

        internal abstract void Restart();

        internal virtual void Reset()
        {
            waited = 0;
            completedLoops = 0;
            started = false;
            Restart();
        }
    }

    /// <summary>Moves one value, read through getter and written through setter, over its duration.</summary>
    public class Tweener : Tween
    {
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Vector3 value, from, to;
        internal float duration, elasticity;
        internal int vibrato;
        internal bool fadeOut;
        internal TweenOptions options;
        float time;
        bool began;

        internal override float Advance(float dt, bool backwards)
        {
            if (!began && getter != null)
            {
                from = getter();
                to = relative || owner is { relative: true } ? from + value : value;
            }
            began = true;
            time += dt;
            float t = duration > 0 ? MathF.Min(time / duration, 1) : 1;
            Apply(backwards ? 1 - t : t);
            return time >= duration ? time - duration : -1;
        }

        void Apply(float t)
        {
            if (setter == null) return;
            if (options == TweenOptions.Punch)
            {
                float swing = MathF.Sin(MathF.PI * t * (vibrato + 1)) * (1 - t);
                setter(from + value * (swing < 0 ? swing * elasticity : swing));
            }
            else if (options == TweenOptions.Shake)
            {
                float strength = value.x * (fadeOut ? 1 - t : 1);
                setter(t < 1 ? from + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * strength : from);
            }
            else
            {
                setter(from + (to - from) * Eased(t));
            }
        }

        float Eased(float t)
        {
            if (ease == Ease.Linear) return t;
            if (ease != Ease.InOutElastic) return t * (2 - t);
            if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
            const float period = 0.45f, shift = period / 4;
            t = t * 2 - 1;
            float wave = MathF.Sin((t - shift) * 2 * MathF.PI / period);
            return t < 0 ? -0.5f * MathF.Pow(2, 10 * t) * wave : 0.5f * MathF.Pow(2, -10 * t) * wave + 1;
        }

        internal override void Restart() => time = 0;

        /// <summary>A new start reads the values again, so relative steps add to where they are.</summary>
        internal override void Reset()
        {
            base.Reset();
            began = false;
        }
    }

    /// <summary>Runs its tweens one after another, each with its own delay.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> steps = new List<Tween>();
        int index;

        public Sequence Append(Tween t)
        {
            TweenManager.active.Remove(t);
            t.owner = this;
            steps.Add(t);
            return this;
        }

        internal override float Advance(float dt, bool backwards)
        {
            for (; index < steps.Count; index++)
            {
                dt = steps[index].Step(dt);
                if (steps[index].killed) killed = true;
                if (dt < 0) return -1;
            }
            return dt;
        }

        internal override void Restart()
        {
            index = 0;
            steps.ForEach(s => s.Reset());
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        public static void KillAll() => TweenManager.active.Clear();
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback) => TweenManager.Add(new Tweener { delay = delay, onComplete = callback });
    }
}

namespace DG.Tweening.Core
{
    /// <summary>The hidden object's script: it advances every playing tween once a frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => TweenManager.Update(Time.deltaTime);
    }

    static class TweenManager
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static DOTweenComponent component;

        /// <summary>A new tween plays from the next advance unless paused; the hidden object survives scene loads.</summary>
        internal static T Add<T>(T t) where T : Tween
        {
            if (component == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                component = go.AddComponent<DOTweenComponent>();
            }
            active.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || !t.playing) continue;
                try
                {
                    if (t.Step(dt) >= 0) t.killed = true;
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.killed = true;
                }
            }
            active.RemoveAll(t => t.killed);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>How a Tweener moves its value: straight to the end, or a punch or shake about the start.</summary>
    public enum TweenOptions { Lerp, Punch, Shake }
}
