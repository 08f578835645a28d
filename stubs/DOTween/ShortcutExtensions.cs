// Stand-in for DOTween's shortcut extension methods (DG.Tweening, third-party): DOMove, DOScale, DORotate, DOFade, DOColor ... on Unity objects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Kills every live tween that works on the target; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            var tweens = DOTween.s_Tweens.FindAll(t => t.target == target && t.active);
            foreach (var tween in tweens)
                tween.Kill(complete);
            return tweens.Count;
        }

        // ---- Transform ----

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // The snapping argument is ignored here and in DOMoveX, DOLocalMoveY and
            // DOPunchPosition. DOTween rounds the values to whole numbers when snapping is true.
            return DOTween.Make(() => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b, target);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.position.x, x => { var p = target.position; p.x = x; target.position = p; },
                endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b, target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.localPosition.y, y => { var p = target.localPosition; p.y = y; target.localPosition = p; },
                endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b, target);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>World rotation to the given euler angles (or by them, with the *AxisAdd modes).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        /// <summary>Local rotation to the given euler angles (or by them, with the *AxisAdd modes).</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            System.Func<Quaternion> get = () => local ? target.localRotation : target.rotation;
            System.Action<Quaternion> set = q => { if (local) target.localRotation = q; else target.rotation = q; };
            switch (mode)
            {
                case RotateMode.LocalAxisAdd:
                    // start * rotation by (endValue * t) about the object's own axes
                    return DOTween.Make(() => new RotationState(get()), s => set(s.Value), new RotationState(endValue), duration,
                        (s, e, t) => new RotationState(s.Start, s.Start * Quaternion.Euler(e.Euler * t)), null, target);
                case RotateMode.WorldAxisAdd:
                    return DOTween.Make(() => new RotationState(get()), s => set(s.Value), new RotationState(endValue), duration,
                        (s, e, t) => new RotationState(s.Start, Quaternion.Euler(e.Euler * t) * s.Start), null, target);
                case RotateMode.FastBeyond360:
                    return DOTween.Make(() => get().eulerAngles, v => set(Quaternion.Euler(v)), endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b, target);
                default:
                    return DOTween.Make(get, set, Quaternion.Euler(endValue), duration, Quaternion.SlerpUnclamped, (a, b) => b * a, target);
            }
        }

        /// <summary>The start rotation together with the current one, for the additive rotate modes.</summary>
        struct RotationState
        {
            public Quaternion Start;
            public Quaternion Value;
            public Vector3 Euler;

            public RotationState(Quaternion start)
            {
                Start = start;
                Value = start;
                Euler = Vector3.zero;
            }

            public RotationState(Vector3 euler)
            {
                Start = Quaternion.identity;
                Value = Quaternion.identity;
                Euler = euler;
            }

            public RotationState(Quaternion start, Quaternion value)
            {
                Start = start;
                Value = value;
                Euler = Vector3.zero;
            }
        }

        /// <summary>Shakes the position along punch and settles back where it started.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            // Elasticity and snapping are ignored here, unlike in DOTween. The shake is a sine
            // wave of vibrato half-swings (10 by default) whose size shrinks linearly to zero, not
            // DOTween's own punch pattern.
            float swings = Mathf.Max(1, vibrato);
            return DOTween.Make(() => target.localPosition, v => target.localPosition = v, target.localPosition, duration,
                (start, end, t) => start + punch * (Mathf.Sin(t * swings * Mathf.PI) * (1f - t)), null, target)
                .SetEase(Ease.Linear);
        }

        /// <summary>Moves through the path's points in order (straight lines between them).</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored. The target always moves
            // in straight lines, split by length, from where it stood through each waypoint,
            // whereas DOTween curves a CatmullRom path.
            var waypoints = new List<Vector3>(path ?? new Vector3[0]);
            return DOTween.Make(() => target.position, v => target.position = v, waypoints.Count > 0 ? waypoints[waypoints.Count - 1] : target.position, duration,
                (start, end, t) => PointOnPath(start, waypoints, t), null, target);
        }

        static Vector3 PointOnPath(Vector3 start, List<Vector3> waypoints, float t)
        {
            if (waypoints.Count == 0)
                return start;
            var points = new List<Vector3>(waypoints.Count + 1) { start };
            points.AddRange(waypoints);
            float total = 0f;
            for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
            if (total <= 0f)
                return points[points.Count - 1];
            float wanted = Mathf.Clamp01(t) * total;
            for (int i = 1; i < points.Count; i++)
            {
                float length = Vector3.Distance(points[i - 1], points[i]);
                if (wanted <= length && length > 0f)
                    return Vector3.LerpUnclamped(points[i - 1], points[i], wanted / length);
                wanted -= length;
            }
            return points[points.Count - 1];
        }

        /// <summary>Pauses every tween whose target is this object; returns how many.</summary>
        public static int DOPause(this Component target)
        {
            int count = 0;
            foreach (var tween in DOTween.s_Tweens)
            {
                if (tween.active && tween.isPlaying && ReferenceEquals(tween.target, target))
                {
                    tween.isPlaying = false;
                    count++;
                }
            }
            return count;
        }

        // ---- UI ----

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Make(() => target.alpha, a => target.alpha = a, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b, target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Make(() => target.color.a, a => { var c = target.color; c.a = a; target.color = c; },
                endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b, target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Make(() => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped, (a, b) => a + b, target);
        }
    }
}
