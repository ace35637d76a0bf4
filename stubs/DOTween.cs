// Stands in for DOTween 1.x (namespaces DG.Tweening, DG.Tweening.Core, DG.Tweening.Core.Enums, DG.Tweening.Plugins,
// DG.Tweening.Plugins.Options, DG.Tweening.Plugins.Core.PathCore) and for DOTween Pro's DOTweenAnimation component.
// A plain stand-in: our own code, written from the calls the game's scripts make, not the vendor's.
// Tweens move their values frame by frame over their duration (scaled time, or unscaled with SetUpdate(true)),
// with delay, loops (Restart/Yoyo, -1 = infinite), a few eases, callbacks, Kill/Restart/ChangeEndValue,
// paths as straight legs between waypoints, and sequences that play their tweens in turn.
// They are advanced by the Update of a hidden component on a DontDestroyOnLoad object, made on first use and
// made again when it was destroyed (the tweens it held go with it). New tweens play on the next update.
// A tween whose target object has been destroyed is killed without callbacks (safe mode).
// DG.Tweening.DOTweenAnimationExtensions is declared in src/, so it is not declared here.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    // OutQuad is the default ease, as in DOTween.
    public enum Ease { Linear, OutQuad, OutExpo, OutBack, InOutBack }

    public enum LoopType { Restart, Yoyo }

    // Both types are played as straight legs between the waypoints.
    public enum PathType { Linear, CatmullRom }

    // Sideways2D is the later name of Sidescroller2D: the same mode. The mode only orients a look-ahead, which is
    // not used, so it does not change the movement.
    public enum PathMode { Full3D, Sidescroller2D, Sideways2D = Sidescroller2D }

    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public static class DOTween
    {
        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return TweenManager.Create<int, int, NoOptions>(null, getter, setter, endValue, duration,
                v => v, (s, e, t) => (int)Math.Round(s + (e - s) * (double)t));
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Register(s);
            return s;
        }
    }

    public abstract class Tween
    {
        const float Epsilon = 0.00001f;

        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool independentUpdate;
        internal UnityEngine.Object target;
        internal TweenCallback onStart, onPlay, onUpdate, onComplete, onKill;
        internal TweenCallback<int> onWaypointChange;
        internal Sequence sequenceParent;

        internal bool active = true, playing = true, started, complete;
        internal float delayElapsed, position;
        internal int completedLoops;

        internal abstract void Startup();
        internal abstract void Apply(float loopT, int loopIndex);
        internal abstract void JumpToEnd();
        internal virtual void OnLoopWrapped() { }

        internal bool TargetLost { get { return !ReferenceEquals(target, null) && target == null; } }

        // Advances by dt (after the delay). Returns the time left over once the tween completes, else -1.
        internal float Advance(float dt)
        {
            if (!active) return -1f;
            if (TargetLost) { KillSilently(); return -1f; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay - Epsilon) return -1f;
                dt = Math.Max(0f, delayElapsed - delay);
                delayElapsed = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
                Fire(onStart);
                if (active) Fire(onPlay);
                if (!active) return -1f;
            }
            return Run(dt);
        }

        internal virtual float Run(float dt)
        {
            if (duration <= 0f)
            {
                JumpToEnd();
                Finish(true);
                return dt;
            }
            position += dt;
            while (position >= duration - Epsilon)
            {
                if (loops >= 0 && completedLoops + 1 >= loops)
                {
                    float left = Math.Max(0f, position - duration);
                    position = duration;
                    JumpToEnd();
                    Finish(true);
                    return left;
                }
                Apply(1f, completedLoops);
                completedLoops++;
                position = Math.Max(0f, position - duration);
                OnLoopWrapped();
            }
            Apply(position / duration, completedLoops);
            Fire(onUpdate);
            return -1f;
        }

        internal void Finish(bool fromUpdate)
        {
            complete = true;
            if (fromUpdate)
            {
                Fire(onUpdate);
                if (!active) return;
            }
            Fire(onComplete);
            if (sequenceParent == null && active) KillWithCallback();
        }

        // Jumps to the end and completes (nothing for infinite loops, which have no end).
        internal void Complete()
        {
            if (!active || complete || loops < 0) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            JumpToEnd();
            Finish(false);
        }

        internal virtual void Rewind()
        {
            delayElapsed = 0f;
            complete = false;
            playing = true;
            if (started)
            {
                position = 0f;
                completedLoops = 0;
                Apply(0f, 0);
            }
        }

        internal virtual void KillSilently()
        {
            active = false;
            playing = false;
        }

        internal void KillWithCallback()
        {
            KillSilently();
            Fire(onKill);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { TweenManager.Report(e); }
        }

        internal static void Fire(TweenCallback<int> callback, int value)
        {
            if (callback == null) return;
            try { callback(value); }
            catch (Exception e) { TweenManager.Report(e); }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float back = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutExpo:
                    return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((back + 1f) * t + back) + 1f;
                case Ease.InOutBack:
                {
                    const float s = back * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                }
                default:
                    return -t * (t - 2f);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        // Sets a new end value and rewinds the tween without pausing it; with snapStartValue the start value becomes
        // the current one. A value of another type than the tween's is ignored.
        public abstract Tweener ChangeEndValue(object newEndValue, bool snapStartValue);

        internal override void Apply(float loopT, int loopIndex)
        {
            float t = loopType == LoopType.Yoyo && (loopIndex & 1) == 1 ? 1f - loopT : loopT;
            Set(Evaluate(ease, t));
        }

        internal override void JumpToEnd()
        {
            Apply(1f, loops > 0 ? loops - 1 : completedLoops);
        }

        internal abstract void Set(float easedT);
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        int current;

        internal Sequence() { }

        internal override void Startup() { }

        // Sequences here play their tweens once, in turn (their own loops and ease are not used by the game).
        internal override float Run(float dt)
        {
            while (current < children.Count)
            {
                Tween child = children[current];
                float left = child.Advance(dt);
                if (!active) return -1f;
                if (!child.active)
                {
                    // Its target was destroyed: the whole sequence goes, silently.
                    KillSilently();
                    return -1f;
                }
                if (!child.complete)
                {
                    Fire(onUpdate);
                    return -1f;
                }
                dt = left;
                current++;
            }
            Finish(true);
            return dt;
        }

        internal override void Apply(float loopT, int loopIndex) { }

        internal override void JumpToEnd()
        {
            for (; current < children.Count; current++)
            {
                children[current].Complete();
                if (!active) return;
            }
        }

        internal override void Rewind()
        {
            for (int i = Math.Min(current, children.Count - 1); i >= 0; i--) children[i].Rewind();
            current = 0;
            base.Rewind();
        }

        internal override void KillSilently()
        {
            base.KillSilently();
            foreach (Tween child in children) child.KillSilently();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { if (t != null) t.onWaypointChange = action; return t; }

        // No effect once the tween has started.
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.started) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }

        // true: the tween runs on unscaled time (it goes on while Time.timeScale is 0).
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null) t.independentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && !t.started) t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && !t.started) t.loopType = loopType;
            return SetLoops(t, loops);
        }

        // The tween leaves the update list: the sequence drives it after the tweens appended before it.
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || t == null || !s.active || !t.active || t.sequenceParent != null || ReferenceEquals(t, s)) return s;
            t.sequenceParent = s;
            s.children.Add(t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // complete: jump to the end and fire OnComplete first. A tween inside a sequence is controlled by the sequence.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            TweenManager.Guard(() =>
            {
                if (complete) t.Complete();
                if (t.active) t.KillWithCallback();
            });
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.playing) return t;
            t.playing = true;
            if (t.started) TweenManager.Guard(() => Tween.Fire(t.onPlay));
            return t;
        }

        // Rewinds (delay included) and plays again.
        public static void Restart(this Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            TweenManager.Guard(t.Rewind);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.position.x, v => { Vector3 p = target.position; p.x = v; target.position = p; }, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.position.y, v => { Vector3 p = target.position; p.y = v; target.position = p; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        // Fast: each axis turns the short way to the end angle; FastBeyond360: the full difference;
        // LocalAxisAdd: endValue is added to the start angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3, float, Vector3> lerp = (s, e, t) =>
            {
                Vector3 change = mode == RotateMode.LocalAxisAdd ? e
                    : mode == RotateMode.Fast ? new Vector3(Shortest(s.x, e.x), Shortest(s.y, e.y), Shortest(s.z, e.z))
                    : e - s;
                return s + change * t;
            };
            return TweenManager.Create<Vector3, Vector3, NoOptions>(target, () => target.eulerAngles, v => target.eulerAngles = v,
                endValue, duration, v => v, lerp);
        }

        // Adds the rotation step by step to the local rotation, so it can run beside other rotations; each loop
        // (Restart) turns by `by` again from where the last one ended.
        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Blendable(target, byValue, duration, delta => target.localEulerAngles = target.localEulerAngles + delta);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return Blendable(target, byValue, duration, delta => target.localPosition = target.localPosition + delta);
        }

        // The scale swings around its start: `punch` times a sine with `vibrato` half-swings that shrinks to zero at
        // the end, so it ends where it started; the swings opposite to `punch` are scaled by elasticity (0..1).
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            float back = Mathf.Clamp01(elasticity);
            int swings = Math.Max(1, vibrato);
            Func<Vector3, Vector3, float, Vector3> lerp = (s, e, t) =>
            {
                if (t >= 1f) return s;
                float wave = (float)Math.Sin(Math.PI * swings * t);
                if (wave < 0f) wave *= back;
                return s + e * (wave * (1f - t));
            };
            return TweenManager.Create<Vector3, Vector3, NoOptions>(target, () => target.localScale, v => target.localScale = v,
                punch, duration, v => v, lerp);
        }

        // The start position is waypoint 0, the given ones are 1..n. The target moves along straight legs at an even
        // speed (the ease applies to the whole path); OnWaypointChange(0) fires when it starts and
        // OnWaypointChange(i) when it reaches waypoint i. `resolution` (curve sampling) has no use with straight legs.
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            var p = new Path(pathType, path ?? new Vector3[0]);
            TweenerCore<Vector3, Path, PathOptions> tween = null;
            tween = TweenManager.Create<Vector3, Path, PathOptions>(target, () => target.localPosition, v => target.localPosition = v,
                p, duration, v => null, (s, e, t) => e.PointAt(t));
            tween.plugOptions.mode = pathMode;
            tween.startupHook = () =>
            {
                tween.endValue.Begin(tween.getter());
                Tween.Fire(tween.onWaypointChange, 0);
            };
            tween.afterSet = t =>
            {
                int reached = tween.endValue.ReachedIndex(t);
                while (tween.active && tween.endValue.lastWaypoint < reached)
                {
                    tween.endValue.lastWaypoint++;
                    Tween.Fire(tween.onWaypointChange, tween.endValue.lastWaypoint);
                }
            };
            return tween;
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return TweenManager.Create<float, float, NoOptions>(target, () => target.color.a,
                v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration, v => v, (s, e, t) => s + (e - s) * t);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return F(target, () => target.fillAmount, v => target.fillAmount = v, Mathf.Clamp01(endValue), duration);
        }

        // Reveals the end text one character at a time. With rich text, a <tag> is not counted and comes out whole.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            string end = endValue ?? "";
            return TweenManager.Create<string, string, NoOptions>(target, () => target.text, v => target.text = v,
                end, duration, v => v, (s, e, t) => Reveal(e, t, richTextEnabled));
        }

        public static Tweener DOPreferredSize(this LayoutElement target, Vector2 endValue, float duration)
        {
            return TweenManager.Create<Vector2, Vector2, NoOptions>(target,
                () => new Vector2(target.preferredWidth, target.preferredHeight),
                v => { target.preferredWidth = v.x; target.preferredHeight = v.y; },
                endValue, duration, v => v, (s, e, t) => new Vector2(s.x + (e.x - s.x) * t, s.y + (e.y - s.y) * t));
        }

        static Tweener V3(UnityEngine.Object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Create<Vector3, Vector3, NoOptions>(target, getter, setter, endValue, duration, v => v, (s, e, t) => s + (e - s) * t);
        }

        static Tweener F(UnityEngine.Object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Create<float, float, NoOptions>(target, getter, setter, endValue, duration, v => v, (s, e, t) => s + (e - s) * t);
        }

        static Tweener Blendable(Transform target, Vector3 byValue, float duration, Action<Vector3> add)
        {
            Vector3 applied = Vector3.zero;
            TweenerCore<Vector3, Vector3, NoOptions> tween = TweenManager.Create<Vector3, Vector3, NoOptions>(target,
                () => applied, v => { add(v - applied); applied = v; }, byValue, duration, v => v, (s, e, t) => s + (e - s) * t);
            tween.startupHook = () => applied = Vector3.zero;
            tween.loopHook = () => { if (tween.loopType == LoopType.Restart) applied = Vector3.zero; };
            return tween;
        }

        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        static string Reveal(string text, float t, bool rich)
        {
            if (t >= 1f) return text;
            if (!rich) return text.Substring(0, (int)Math.Round(text.Length * Math.Max(0f, t)));
            int visible = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '<' && text.IndexOf('>', i) > 0) { i = text.IndexOf('>', i); continue; }
                visible++;
            }
            int show = (int)Math.Round(visible * Math.Max(0f, t));
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '<' && text.IndexOf('>', i) > 0)
                {
                    int close = text.IndexOf('>', i);
                    sb.Append(text, i, close - i + 1);
                    i = close;
                    continue;
                }
                if (show == 0) break;
                sb.Append(text[i]);
                show--;
            }
            return sb.ToString();
        }
    }

    // Runs the tweens: keeps the hidden runner object and gathers exceptions thrown by callbacks so one failing
    // callback does not stop the other tweens; they are rethrown (the first) and logged (the rest) afterwards.
    internal static class TweenManager
    {
        static DOTweenComponent runner;
        static int depth;
        static readonly List<ExceptionDispatchInfo> errors = new List<ExceptionDispatchInfo>();

        internal static TweenerCore<T1, T2, TPlugOptions> Create<T1, T2, TPlugOptions>(UnityEngine.Object target,
            DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2> toStart, Func<T2, T2, float, T1> lerp)
            where TPlugOptions : struct
        {
            var t = new TweenerCore<T1, T2, TPlugOptions>
            {
                target = target,
                getter = getter,
                setter = setter,
                endValue = endValue,
                duration = Math.Max(0f, duration),
                toStart = toStart,
                lerp = lerp,
            };
            Register(t);
            return t;
        }

        internal static void Register(Tween t)
        {
            if (runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenComponent>();
            }
            runner.tweens.Add(t);
        }

        internal static void Report(Exception e)
        {
            errors.Add(ExceptionDispatchInfo.Capture(e));
        }

        internal static void Guard(Action action)
        {
            depth++;
            try { action(); }
            finally
            {
                depth--;
                if (depth == 0 && errors.Count > 0)
                {
                    ExceptionDispatchInfo first = errors[0];
                    for (int i = 1; i < errors.Count; i++) Debug.LogError(errors[i].SourceException.ToString());
                    errors.Clear();
                    first.Throw();
                }
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T2 startValue, endValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;

        internal Func<T1, T2> toStart;
        internal Func<T2, T2, float, T1> lerp;
        internal Action startupHook, loopHook;
        internal Action<float> afterSet;

        internal TweenerCore() { }

        // The start value is read when the tween starts (after its delay).
        internal override void Startup()
        {
            startValue = toStart(getter());
            if (startupHook != null) startupHook();
        }

        internal override void Set(float easedT)
        {
            setter(lerp(startValue, endValue, easedT));
            if (afterSet != null) afterSet(easedT);
        }

        internal override void OnLoopWrapped()
        {
            if (loopHook != null) loopHook();
        }

        public override Tweener ChangeEndValue(object newEndValue, bool snapStartValue)
        {
            if (!active || !(newEndValue is T2)) return this;
            endValue = (T2)newEndValue;
            if (started)
            {
                if (snapStartValue) startValue = toStart(getter());
                position = 0f;
                completedLoops = 0;
                complete = false;
                TweenManager.Guard(() => Apply(0f, 0));
            }
            return this;
        }
    }

    // The hidden component whose Update advances every tween it holds.
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            TweenManager.Guard(() =>
            {
                Tween[] now = tweens.ToArray();
                foreach (Tween t in now)
                {
                    if (!t.active || !t.playing || t.sequenceParent != null) continue;
                    try { t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime); }
                    catch (Exception e)
                    {
                        t.KillSilently();
                        TweenManager.Report(e);
                    }
                }
                tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
            });
        }
    }

    // DOTween Pro's animation types, as far as a prefab needs them to describe one.
    public enum DOTweenAnimationType { Move, LocalMove, Scale, PunchScale, Fade }
}

namespace DG.Tweening.Core.Enums
{
    // Here only so that `using DG.Tweening.Core.Enums;` compiles: nothing uses it.
    public enum UpdateMode { Update }
}

namespace DG.Tweening.Plugins
{
    // Here only so that `using DG.Tweening.Plugins;` compiles: nothing uses it.
    public static class PluginsNamespace { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }

    public struct PathOptions
    {
        public PathMode mode;
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // A path of straight legs: the start point (added when the tween starts) and the waypoints.
    public class Path
    {
        public PathType type;
        internal readonly Vector3[] wps;
        Vector3[] points;
        float[] lengths; // cumulative length up to each point
        internal int lastWaypoint;

        internal Path(PathType type, Vector3[] waypoints)
        {
            this.type = type;
            wps = (Vector3[])waypoints.Clone();
            Begin(Vector3.zero);
        }

        internal void Begin(Vector3 start)
        {
            points = new Vector3[wps.Length + 1];
            points[0] = start;
            Array.Copy(wps, 0, points, 1, wps.Length);
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            lastWaypoint = 0;
        }

        float Total { get { return lengths[lengths.Length - 1]; } }

        internal Vector3 PointAt(float t)
        {
            if (t >= 1f || Total <= 0f) return points[points.Length - 1];
            float d = Math.Max(0f, t) * Total;
            for (int i = 1; i < points.Length; i++)
            {
                if (d <= lengths[i])
                {
                    float leg = lengths[i] - lengths[i - 1];
                    float f = leg <= 0f ? 1f : (d - lengths[i - 1]) / leg;
                    return points[i - 1] + (points[i] - points[i - 1]) * f;
                }
            }
            return points[points.Length - 1];
        }

        // The last waypoint reached at t.
        internal int ReachedIndex(float t)
        {
            if (t >= 1f) return points.Length - 1;
            float d = Math.Max(0f, t) * Total;
            int reached = 0;
            for (int i = 1; i < points.Length; i++)
            {
                if (lengths[i] <= d) reached = i;
                else break;
            }
            return reached;
        }
    }
}

namespace DG.Tweening
{
    // Stands in for DOTween Pro's DOTweenAnimation: a tween described by its serialized fields, made and played by
    // DOPlay(), or at Start when autoPlay is set. DOPlay on a tween that is still alive only resumes it; once it has
    // completed (and so been killed), DOPlay makes and plays a new one from the current values.
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType = DOTweenAnimationType.Scale;
        public Vector3 endValueV3;           // Move, LocalMove, Scale; the punch for PunchScale
        public float endValueFloat;          // Fade: the alpha of the Image on this object
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;                // -1: infinite
        public LoopType loopType = LoopType.Restart;
        public int optionalInt0 = 10;        // PunchScale: vibrato
        public float optionalFloat0 = 1f;    // PunchScale: elasticity
        public bool autoPlay = true;

        [NonSerialized] Tween tween;

        void Start()
        {
            if (autoPlay && tween == null) DOPlay();
        }

        public void DOPlay()
        {
            if (tween == null || !tween.active)
            {
                tween = CreateTween();
                if (tween == null) return;
            }
            tween.Play();
        }

        Tween CreateTween()
        {
            Tweener t;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: t = transform.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: t = transform.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.PunchScale: t = transform.DOPunchScale(endValueV3, duration, optionalInt0, optionalFloat0); break;
                case DOTweenAnimationType.Fade:
                    Image image = GetComponent<Image>();
                    if (image == null) return null;
                    t = image.DOFade(endValueFloat, duration);
                    break;
                default: t = transform.DOScale(endValueV3, duration); break;
            }
            return t.SetEase(easeType).SetLoops(loops, loopType).SetDelay(delay);
        }
    }
}
