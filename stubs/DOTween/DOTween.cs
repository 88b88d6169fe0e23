// Replacement for DOTween (DG.Tweening), written from this project's calls: tweens move transforms
// and image colours frame by frame, driven by a runner MonoBehaviour kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InOutSine,
        OutQuad,
        OutExpo
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        internal Object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool active = true, complete;
        internal TweenCallback<int> onWaypointChange;
        internal Func<Action<float>> startup;
        private Action<float> apply;
        internal readonly TaskCompletionSource<bool> done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>Start values are taken on the first step; a destroyed target kills the tween.</summary>
        internal void Step(float deltaTime)
        {
            if (!target)
            {
                End();
                return;
            }
            apply ??= startup();
            elapsed += deltaTime;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(Evaluate(ease, t));
            if (t >= 1)
            {
                complete = true;
                End();
            }
        }

        internal void End()
        {
            active = false;
            DOTween.tweens.Remove(this);
            done.TrySetResult(true);
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1) / 2;
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static Runner runner;

        /// <summary>Kills the tweens of this target; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            var killed = tweens.FindAll(t => ReferenceEquals(t.target, targetOrId));
            killed.ForEach(t => t.End());
            return killed.Count;
        }

        internal static Tweener Add(Object target, float duration, Func<Action<float>> startup)
        {
            if (!runner)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<Runner>();
            }
            var tween = new Tweener { target = target, duration = duration, startup = startup };
            tweens.Add(tween);
            return tween;
        }

        private class Runner : MonoBehaviour
        {
            private void Update()
            {
                foreach (var tween in tweens.ToArray())
                {
                    if (tween.active) tween.Step(Time.deltaTime);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            t.onWaypointChange = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Tweens play when made, so this only hands the tween on.</summary>
        public static T Play<T>(this T t) where T : Tween => t;

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.active) t.End();
        }

        public static bool IsComplete(this Tween t) => t.complete;

        /// <summary>Ends when the tween completes or is killed.</summary>
        public static Task AsyncWaitForCompletion(this Tween t) => t.done.Task;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                var from = target.position;
                return e => target.position = from + (endValue - from) * e;
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return target.DORotateQuaternion(Quaternion.Euler(endValue), duration);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                var from = target.rotation;
                return e => target.rotation = Quaternion.Slerp(from, endValue, e);
            });
        }

        /// <summary>
        /// Moves through the current position and the waypoints at constant speed; each waypoint's
        /// index goes to OnWaypointChange as it is reached.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            Tweener tween = null;
            tween = DOTween.Add(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                points.AddRange(path);
                var samples = new List<Vector3> { points[0] };
                var lengths = new List<float> { 0 };
                var reachedAt = new float[path.Length];
                for (int i = 0; i + 1 < points.Count; i++)
                {
                    for (int s = 1; s <= 10; s++)
                    {
                        var p = pathType == PathType.CatmullRom ? CatmullRom(points, i, s / 10f) : Vector3.Lerp(points[i], points[i + 1], s / 10f);
                        lengths.Add(lengths[lengths.Count - 1] + Vector3.Distance(samples[samples.Count - 1], p));
                        samples.Add(p);
                    }
                    reachedAt[i] = lengths[lengths.Count - 1];
                }
                int reached = 0;
                return e =>
                {
                    float d = e * lengths[lengths.Count - 1];
                    int k = 1;
                    while (k < lengths.Count - 1 && lengths[k] < d) k++;
                    float span = lengths[k] - lengths[k - 1];
                    target.position = span <= 0 ? samples[k] : Vector3.Lerp(samples[k - 1], samples[k], (d - lengths[k - 1]) / span);
                    while (reached < path.Length && reachedAt[reached] <= d + 1e-4f) tween.onWaypointChange?.Invoke(reached++);
                };
            });
            return tween;
        }

        private static Vector3 CatmullRom(List<Vector3> p, int i, float t)
        {
            Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, p.Count - 1)];
            return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                var from = target.color;
                return e => target.color = new Color(from.r, from.g, from.b, from.a + (endValue - from.a) * e);
            });
        }
    }
}
