// Stand-in for DOTween (DG.Tweening, third-party tween engine): tweens and sequences that interpolate over the stand-in clock and call their callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// The hidden object whose Update drives every tween (created on the first tween, kept across
    /// scene loads, created again if it was destroyed).
    /// </summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// Only a subset of DOTween's Ease values is declared here, so the eases that DOTween also
    /// offers, such as the Back, Elastic and Bounce families, cannot be chosen.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    /// <summary>
    /// CubicBezier, which DOTween also offers, is missing. DOPath here ignores the type anyway and
    /// always moves in straight lines.
    /// </summary>
    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Driver;

        static DOTween()
        {
            // a reset of the stand-in engine destroys every object: the tweens go with them
            Engine.Resetting += () =>
            {
                s_Tweens.Clear();
                s_Driver = null;
            };
        }

        /// <summary>
        /// This stub ignores all three arguments and only creates the driver object. DOTween.Init
        /// applies them as global settings and returns an object for further setup, but this stub
        /// returns nothing.
        /// </summary>
        public static void Init(bool recycleAllByDefault = false, bool useSafeMode = true, LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly)
        {
            EnsureDriver();
        }

        public static DG.Tweening.Sequence Sequence()
        {
            var sequence = new DG.Tweening.Sequence();
            Register(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b, null);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b, null);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(() => getter(), v => setter(v), endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b, null);
        }

        internal static Tweener Make<T>(Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, object target)
        {
            var tweener = new ValueTweener<T>(getter, setter, endValue, duration, lerp, add) { target = target };
            Register(tweener);
            return tweener;
        }

        internal static void Register(Tween tween)
        {
            EnsureDriver();
            s_Tweens.Add(tween);
        }

        static void EnsureDriver()
        {
            if (s_Driver != null)
                return;
            var go = new GameObject("[DOTween]");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            s_Driver = go.AddComponent<DOTweenComponent>();
        }

        /// <summary>Advances every playing tween that is not nested in a sequence by deltaTime seconds.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var tween in s_Tweens.ToArray())
            {
                if (!tween.active || !tween.isPlaying || tween.isComplete)
                    continue;
                if (tween.TargetIsDestroyed())
                {
                    tween.Kill();
                    continue;
                }

                float step = deltaTime * tween.timeScale;
                if (tween.elapsedDelay < tween.delay)
                {
                    tween.elapsedDelay += step;
                    if (tween.elapsedDelay < tween.delay)
                        continue;
                    step = tween.elapsedDelay - tween.delay;
                    tween.elapsedDelay = tween.delay;
                }

                try
                {
                    tween.Goto(tween.fullPosition + step, true, true);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("DOTween: a tween was killed because it failed to update: " + e.Message);
                    tween.Kill();
                    continue;
                }

                if (tween.active && tween.isComplete)
                {
                    tween.isPlaying = false;
                    if (tween.autoKill)
                        tween.Kill();
                }
            }
        }

        /// <summary>Whether a live tween works on the target (and, if asked, is playing).</summary>
        public static bool IsTweening(object target, bool alsoCheckIfIsPlaying = false)
        {
            return s_Tweens.Exists(t => t.target == target && t.active && !t.isComplete && (!alsoCheckIfIsPlaying || t.isPlaying));
        }

        internal static void Unregister(Tween tween)
        {
            s_Tweens.Remove(tween);
        }

        internal static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) * (-2f * t + 2f) / 2f;
                default: return t;
            }
        }

        internal static void SafeInvoke(TweenCallback callback)
        {
            if (callback == null)
                return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e);
            }
        }
    }

    /// <summary>
    /// A tween or a sequence. Time runs over the loops (fullPosition, 0 .. Duration()); the delay
    /// is counted before it. Tweens start playing on the frame after their creation.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.Unset;
        internal bool autoKill = true;
        internal bool isRelative;
        internal Sequence parent;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal float elapsedDelay;
        internal float fullPosition;
        internal int completedLoops;

        internal TweenCallback onComplete, onKill, onStepComplete, onRewind;

        internal abstract float LoopDuration { get; }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : LoopDuration * loops; }
        }

        /// <summary>Puts the values at time t01 (0..1) of the loop loopIndex.</summary>
        internal abstract void ApplyAt(float t01, int loopIndex, bool internalCallbacks);

        /// <summary>Puts the start values back (only if they were ever read).</summary>
        internal abstract void ResetToStart();

        internal virtual void OnLoopRestart() { }

        internal bool TargetIsDestroyed()
        {
            var unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        /// <summary>Moves forward to position p (clamped to the full duration) and fires the callbacks passed over.</summary>
        internal void Goto(float p, bool ownCallbacks, bool internalCallbacks)
        {
            if (!active || isComplete)
                return;
            float full = FullDuration;
            float d = LoopDuration;
            // Positions only move forward: a p below the current position is raised to it.
            // DOTween's Goto, by contrast, can also jump back.
            if (p < fullPosition) p = fullPosition;
            if (p > full) p = full;

            if (d <= 0f)
            {
                ApplyAt(1f, 0, internalCallbacks);
                p = full = 0f;
            }
            else
            {
                int targetLoop = p >= full ? loops - 1 : (int)(p / d);
                float targetLocal = p >= full ? d : p - targetLoop * d;
                while (completedLoops < targetLoop)
                {
                    ApplyAt(1f, completedLoops, internalCallbacks);
                    completedLoops++;
                    if (ownCallbacks) DOTween.SafeInvoke(onStepComplete);
                    if (!active) return;
                    OnLoopRestart();
                }
                ApplyAt(targetLocal / d, targetLoop, internalCallbacks);
            }
            if (!active)
                return;

            fullPosition = p;
            if (p >= full)
            {
                completedLoops = loops < 0 ? completedLoops + 1 : loops;
                isComplete = true;
                if (ownCallbacks)
                {
                    DOTween.SafeInvoke(onStepComplete);
                    DOTween.SafeInvoke(onComplete);
                }
            }
        }

        internal void RewindInternal(bool fireCallback)
        {
            ResetToStart();
            fullPosition = 0f;
            completedLoops = 0;
            isComplete = false;
            elapsedDelay = 0f;
            if (fireCallback) DOTween.SafeInvoke(onRewind);
        }

        internal void CompleteInternal(bool withCallbacks)
        {
            if (!active || parent != null)
                return;
            if (!isComplete)
            {
                elapsedDelay = delay;
                if (loops < 0)
                {
                    ApplyAt(1f, completedLoops, withCallbacks);
                    completedLoops++;
                    isComplete = true;
                    DOTween.SafeInvoke(onStepComplete);
                    DOTween.SafeInvoke(onComplete);
                }
                else
                {
                    Goto(FullDuration, true, withCallbacks);
                }
            }
            isPlaying = false;
            if (active && autoKill)
                KillInternal();
        }

        internal void KillInternal()
        {
            if (!active)
                return;
            active = false;
            isPlaying = false;
            DOTween.Unregister(this);
            OnKilled();
            DOTween.SafeInvoke(onKill);
        }

        internal virtual void OnKilled() { }
    }

    /// <summary>A tween of one value.</summary>
    public abstract class Tweener : Tween
    {
        internal float duration;

        internal override float LoopDuration
        {
            get { return duration; }
        }
    }

    sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> _getter;
        readonly Action<T> _setter;
        readonly Func<T, T, float, T> _lerp;
        readonly Func<T, T, T> _add;
        readonly T _endValue;
        T _start, _end;
        bool _startedUp;

        internal ValueTweener(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _lerp = lerp;
            _add = add;
            this.duration = duration;
        }

        internal override void ApplyAt(float t01, int loopIndex, bool internalCallbacks)
        {
            if (!_startedUp)
            {
                _startedUp = true;
                _start = _getter();
                _end = isRelative && _add != null ? _add(_start, _endValue) : _endValue;
            }
            // Only Yoyo reverses the odd loops. Incremental plays exactly like Restart here,
            // whereas DOTween shifts the values by the start-to-end difference on each Incremental
            // loop.
            float t = loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? 1f - t01 : t01;
            _setter(_lerp(_start, _end, DOTween.Evaluate(easeType == Ease.Unset ? Ease.OutQuad : easeType, t)));
        }

        internal override void ResetToStart()
        {
            if (_startedUp)
                _setter(_lerp(_start, _end, 0f));
        }
    }

    /// <summary>A timeline of tweens, intervals and callbacks, played as one tween.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        readonly List<Item> _items = new List<Item>();
        float _duration;
        float _lastInsertTime;

        internal Sequence()
        {
        }

        internal override float LoopDuration
        {
            get { return _duration; }
        }

        internal void Add(float time, Tween tween)
        {
            if (tween == null || !tween.active || tween.parent != null || ReferenceEquals(tween, this))
            {
                Debug.LogWarning("DOTween: a tween that is null, killed or already nested can't be added to a sequence");
                return;
            }
            DOTween.Unregister(tween);
            tween.parent = this;
            _items.Add(new Item { time = time, tween = tween });
            _lastInsertTime = time;
            _duration = Mathf.Max(_duration, time + tween.delay + tween.FullDuration);
        }

        internal void AddCallback(float time, TweenCallback callback)
        {
            _items.Add(new Item { time = time, callback = callback });
            _duration = Mathf.Max(_duration, time);
        }

        internal void AddInterval(float interval)
        {
            _duration += interval;
        }

        internal float EndTime
        {
            get { return _duration; }
        }

        internal float LastInsertTime
        {
            get { return _lastInsertTime; }
        }

        internal override void ApplyAt(float t01, int loopIndex, bool internalCallbacks)
        {
            float time = DOTween.Evaluate(easeType == Ease.Unset ? Ease.Linear : easeType, t01) * _duration;
            foreach (var item in _items.ToArray())
            {
                if (!active)
                    return;
                if (item.callback != null)
                {
                    if (!item.fired && time >= item.time)
                    {
                        item.fired = true;
                        if (internalCallbacks) DOTween.SafeInvoke(item.callback);
                    }
                    continue;
                }
                var tween = item.tween;
                if (!tween.active || time < item.time + tween.delay)
                    continue;
                tween.Goto(time - item.time - tween.delay, internalCallbacks, internalCallbacks);
            }
        }

        internal override void OnLoopRestart()
        {
            ResetToStart();
        }

        internal override void ResetToStart()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                var item = _items[i];
                item.fired = false;
                if (item.tween != null && item.tween.active)
                    item.tween.RewindInternal(false);
            }
        }

        internal override void OnKilled()
        {
            foreach (var item in _items)
            {
                if (item.tween != null)
                {
                    item.tween.active = false;
                    item.tween.isPlaying = false;
                }
            }
        }
    }

    /// <summary>Chained settings (DOTween's TweenSettingsExtensions).</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.easeType = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return t.SetLoops(loops, t == null ? LoopType.Restart : t.loopType);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            if (t.parent != null) Debug.LogWarning("DOTween: SetLoops on a nested tween has no effect on its sequence's length");
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            if (t != null) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (t != null) t.isRelative = isRelative;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onKill = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onStepComplete = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onRewind = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null) s.Add(s.EndTime, t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s != null) s.Add(s.LastInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s != null) s.Add(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null) s.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null) s.AddCallback(s.EndTime, callback);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (s != null) s.AddCallback(atPosition, callback);
            return s;
        }
    }

    /// <summary>Control and queries (DOTween's TweenExtensions).</summary>
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null && !t.isComplete) t.isPlaying = true;
            return t;
        }

        /// <summary>Kills the tween (calling OnKill); with complete true it first jumps to the end.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active) return;
            if (complete)
            {
                t.CompleteInternal(true);
                if (!t.active) return;
            }
            t.KillInternal();
        }

        /// <summary>Jumps to the end (OnComplete, then OnKill if auto-kill is on).</summary>
        public static void Complete(this Tween t)
        {
            t.Complete(false);
        }

        /// <summary>withCallbacks: also fire the callbacks inside a sequence on the way.</summary>
        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (t != null) t.CompleteInternal(withCallbacks);
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            // DOTween's Restart also takes a changeDelayTo argument, which this stub lacks, so the
            // delay can't be changed on restart.
            if (t == null || !t.active || t.parent != null) return;
            t.RewindInternal(false);
            if (!includeDelay) t.elapsedDelay = t.delay;
            t.isPlaying = true;
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.parent != null) return;
            t.RewindInternal(true);
            if (!includeDelay) t.elapsedDelay = t.delay;
            t.isPlaying = false;
        }

        /// <summary>Here the same as Rewind: the way back is not played.</summary>
        public static void SmoothRewind(this Tween t)
        {
            t.Rewind();
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            return includeLoops ? t.FullDuration : t.LoopDuration;
        }
    }
}
