using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frame-by-frame tweens on transforms, run by one hidden runner that survives scene loads. Animations of
/// a destroyed transform are dropped.
/// </summary>
public static class Animate
{
    class Animation
    {
        public Transform Target;
        public Action<Transform> OnStart;
        public Action<Transform, float> OnStep;
        public Action<Transform> OnEnd;
        public float Delay;
        public float Duration;
        public float Elapsed;
        public bool Started;
    }

    class Runner : MonoBehaviour
    {
        void Update()
        {
            foreach (Animation a in animations.ToArray())
            {
                if (a.Target == null)
                {
                    animations.Remove(a);
                    continue;
                }
                a.Elapsed += Time.deltaTime;
                if (a.Elapsed < a.Delay)
                    continue;
                if (!a.Started)
                {
                    a.Started = true;
                    a.OnStart?.Invoke(a.Target);
                }
                a.OnStep?.Invoke(a.Target, Time.deltaTime * Constants.AnimationSpeed);
                if (a.Elapsed >= a.Delay + a.Duration && animations.Remove(a))
                    a.OnEnd?.Invoke(a.Target);
            }
        }
    }

    static List<Animation> animations = new List<Animation>();
    static Runner runner;

    /// <summary>
    /// After delay seconds onStart, then onStep every frame with the frame-scaled step until duration has
    /// passed, then onEnd. Any callback may be null.
    /// </summary>
    public static void CustomAnimation(Transform t, Action<Transform> onStart, Action<Transform, float> onStep, Action<Transform> onEnd, float delay, float duration)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("Animate");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        animations.Add(new Animation { Target = t, OnStart = onStart, OnStep = onStep, OnEnd = onEnd, Delay = delay, Duration = duration });
    }

    public static void CancelAnimations(Transform t)
    {
        animations.RemoveAll(a => a.Target == t);
    }

    public static void Position(Transform t, Vector3 target, float duration)
    {
        CustomAnimation(t, null,
            (tr, c) => tr.position = Vector3.Lerp(tr.position, target, 0.1f * c),
            tr => tr.position = target, 0f, duration);
    }

    public static void DropIn(Transform t, float duration, float delay = 0f)
    {
        DropIn(t, Vector3.one, duration, delay);
    }

    /// <summary>
    /// Activates t and grows its scale from where it is to scale.
    /// </summary>
    public static void DropIn(Transform t, Vector3 scale, float duration, float delay)
    {
        CustomAnimation(t,
            tr => tr.gameObject.SetActive(true),
            (tr, c) => tr.localScale = Vector3.Lerp(tr.localScale, scale, 0.1f * c),
            tr => tr.localScale = scale, delay, duration);
    }

    /// <summary>
    /// Shrinks t to zero, then deactivates it.
    /// </summary>
    public static void DropOut(Transform t, float duration, float delay = 0f)
    {
        CustomAnimation(t, null,
            (tr, c) => tr.localScale = Vector3.Lerp(tr.localScale, Vector3.zero, 0.1f * c),
            tr =>
            {
                tr.localScale = Vector3.zero;
                tr.gameObject.SetActive(false);
            }, delay, duration);
    }
}
