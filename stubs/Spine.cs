// Stands in for the Spine runtime as the game's scripts use it: spine-csharp's AnimationState and TrackEntry
// (namespace Spine), spine-unity's SkeletonAnimation (Spine.Unity) and the only-imported Spine.Unity.Modules.
// A plain stand-in: our own code, written from the calls the game's scripts make, not the vendor's.
// There is no skeleton art, so every animation lasts no time (AnimationEnd is 0). Each track keeps its current
// entry. A non-looping entry fires Complete, then End, on the first update of its SkeletonAnimation in a later
// frame than the one it was set in; the track is then empty, or the next entry queued with AddAnimation starts
// (after its delay). A looping entry never completes; it ends when its trackEnd is passed or a queued entry's
// delay has run. Any entry ends (End fires) when SetAnimation, SetEmptyAnimation or ClearTrack replaces or clears it;
// entries still queued behind it are dropped without events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get { return 0f; } }

        internal Animation(string name) { Name = name; }
    }

    public class TrackEntry
    {
        internal readonly int trackIndex;
        internal readonly bool loop;
        internal float delay, trackTime;
        internal int setFrame;
        internal bool completed, ended;

        // Public here (spine-csharp keeps it internal): the game sets it. Time on the track after which the entry ends.
        public float trackEnd = float.MaxValue;

        public Animation Animation { get; private set; }
        public float TimeScale { get; set; }
        public float AnimationEnd { get; set; }

        public event AnimationState.TrackEntryDelegate Complete;
        public event AnimationState.TrackEntryDelegate End;

        internal TrackEntry(int trackIndex, string animationName, bool loop, float delay)
        {
            this.trackIndex = trackIndex;
            this.loop = loop;
            this.delay = Math.Max(0f, delay);
            Animation = new Animation(animationName);
            AnimationEnd = Animation.Duration;
            TimeScale = 1f;
            setFrame = Time.frameCount;
        }

        internal void FireComplete()
        {
            completed = true;
            if (Complete != null) Complete(this);
        }

        internal void FireEnd()
        {
            if (ended) return;
            ended = true;
            if (End != null) End(this);
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        internal const string EmptyAnimationName = "<empty>";

        internal readonly object owner;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly List<List<TrackEntry>> queues = new List<List<TrackEntry>>();

        public float TimeScale { get; set; }

        internal AnimationState(object owner)
        {
            this.owner = owner;
            TimeScale = 1f;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            var entry = new TrackEntry(trackIndex, animationName, loop, 0f);
            Replace(trackIndex, entry);
            return entry;
        }

        // Queued after the track's last entry; on an empty track it becomes the current entry at once.
        // Its delay counts from when it starts (behind a looping entry: from the start of that entry).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            if (animationName == null) throw new ArgumentNullException("animationName");
            var entry = new TrackEntry(trackIndex, animationName, loop, delay);
            Grow(trackIndex);
            if (tracks[trackIndex] == null) tracks[trackIndex] = entry;
            else queues[trackIndex].Add(entry);
            return entry;
        }

        // An entry with no keys, which (like any non-looping entry here) ends on the next update.
        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            var entry = new TrackEntry(trackIndex, EmptyAnimationName, false, 0f);
            Replace(trackIndex, entry);
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            Replace(trackIndex, null);
        }

        internal TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        void Grow(int trackIndex)
        {
            if (trackIndex < 0) throw new ArgumentOutOfRangeException("trackIndex", "trackIndex must be >= 0.");
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
                queues.Add(new List<TrackEntry>());
            }
        }

        // Puts entry (or nothing) on the track, drops the queue, then ends the entry that was there.
        void Replace(int trackIndex, TrackEntry entry)
        {
            Grow(trackIndex);
            TrackEntry old = tracks[trackIndex];
            tracks[trackIndex] = entry;
            queues[trackIndex].Clear();
            if (old != null) old.FireEnd();
        }

        // Ends the current entry of the track; the next queued entry, if any, starts now.
        void EndCurrent(int trackIndex)
        {
            TrackEntry old = tracks[trackIndex];
            List<TrackEntry> queue = queues[trackIndex];
            TrackEntry next = null;
            if (queue.Count > 0)
            {
                next = queue[0];
                queue.RemoveAt(0);
                next.setFrame = Time.frameCount;
            }
            tracks[trackIndex] = next;
            if (old != null) old.FireEnd();
        }

        internal void Update(float deltaTime)
        {
            float delta = deltaTime * TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null || entry.setFrame >= Time.frameCount) continue;
                float d = delta * entry.TimeScale;
                if (entry.delay > 0f)
                {
                    entry.delay -= d;
                    if (entry.delay > 0f) continue;
                    d = -entry.delay;
                    entry.delay = 0f;
                }
                entry.trackTime += d;
                if (!entry.loop)
                {
                    if (!entry.completed) entry.FireComplete();
                    if (tracks[i] == entry) EndCurrent(i);
                }
                else if (entry.trackTime >= entry.trackEnd)
                {
                    EndCurrent(i);
                }
                else if (queues[i].Count > 0 && entry.trackTime >= queues[i][0].delay)
                {
                    queues[i][0].delay = 0f;
                    EndCurrent(i);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        // Made with the component, so other components can use it in their Awake.
        [NonSerialized] public Spine.AnimationState state;

        public SkeletonAnimation()
        {
            state = new Spine.AnimationState(this);
        }

        void Awake()
        {
            // A copy (Instantiate) must not share the original's state.
            if (state == null || !ReferenceEquals(state.owner, this)) state = new Spine.AnimationState(this);
        }

        void Update()
        {
            state.Update(Time.deltaTime);
        }

        // Stub-only: the name of the animation playing on the track ("<empty>" after SetEmptyAnimation), or null.
        public string CurrentAnimation(int track)
        {
            TrackEntry entry = state.GetCurrent(track);
            return entry == null ? null : entry.Animation.Name;
        }
    }
}

namespace Spine.Unity.Modules
{
    // Here only so that `using Spine.Unity.Modules;` compiles: nothing uses it.
    public static class ModulesNamespace { }
}
