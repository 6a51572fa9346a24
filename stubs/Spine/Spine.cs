// Stand-in for the Spine 2 runtime (spine-csharp AnimationState, spine-unity SkeletonAnimation): timing and events, no drawing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Skeleton { }
    public class AtlasPage { public string name; }
    public class Event { }

    public class Animation
    {
        public string name;
        public float duration;
        public Animation(string name, float duration) { this.name = name; this.duration = duration; }
    }

    public class TrackEntry
    {
        public TrackEntry next;
        public Animation animation;
        public bool loop;
        public float delay, time, lastTime = -1f, endTime, timeScale = 1f;
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event StartEndDelegate Start;
        public event StartEndDelegate End;
        public event CompleteDelegate Complete;

        public float timeScale = 1f;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        // With no skeleton data every animation lasts 1 second.
        public Animation FindAnimation(string name)
        {
            Animation a;
            // Any name, even an unknown one, gets an animation here, cached by name; the Spine
            // runtime looks names up in the skeleton data, where FindAnimation returns null for an
            // unknown name and SetAnimation and AddAnimation then throw.
            if (!animations.TryGetValue(name, out a)) animations[name] = a = new Animation(name, 1f);
            return a;
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Expand(trackIndex);
            if (tracks[trackIndex] != null) tracks[trackIndex].next = null;
            TrackEntry entry = NewEntry(animationName, loop);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        // Queued after the track's last entry: delay > 0 starts it that long after that entry starts,
        // delay <= 0 at that entry's end plus delay (Spine 2 with no mixing).
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            Expand(trackIndex);
            TrackEntry entry = NewEntry(animationName, loop);
            TrackEntry last = tracks[trackIndex];
            if (last == null)
            {
                entry.delay = delay > 0f ? delay : 0f;
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            if (delay <= 0f) delay += last.endTime;
            entry.delay = delay;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            if (GetCurrent(trackIndex) == null) return;
            if (End != null) End(this, trackIndex);
            tracks[trackIndex] = null;
        }


        // Advances every track as Spine's Update then Apply do: Complete fires when the entry reaches its
        // end (once per loop); the next frame a finished one-shot entry ends, or a queued one starts once
        // its delay has passed.
        public void Update(float delta)
        {
            delta *= timeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                current.time += delta * current.timeScale;
                TrackEntry next = current.next;
                if (next != null)
                {
                    next.time = current.lastTime - next.delay;
                    if (next.time >= 0f) SetCurrent(i, next);
                }
                else if (!current.loop && current.lastTime >= current.endTime) ClearTrack(i);

                current = tracks[i];
                if (current == null) continue;
                float time = current.time, lastTime = current.lastTime, endTime = current.endTime;
                bool completed = endTime <= 0f ? lastTime < 0f
                    : current.loop ? (int)(System.Math.Max(lastTime, 0f) / endTime) < (int)(time / endTime)
                    : lastTime < endTime && time >= endTime;
                current.lastTime = time;
                if (completed && Complete != null) Complete(this, i, endTime > 0f ? (int)(time / endTime) : 1);
            }
        }

        TrackEntry NewEntry(string animationName, bool loop)
        {
            Animation a = FindAnimation(animationName);
            return new TrackEntry { animation = a, loop = loop, endTime = a.duration };
        }

        void Expand(int index) { while (tracks.Count <= index) tracks.Add(null); }

        void SetCurrent(int index, TrackEntry entry)
        {
            Expand(index);
            if (tracks[index] != null && End != null) End(this, index);
            tracks[index] = entry;
            if (Start != null) Start(this, index);
        }
    }
}

public class SkeletonDataAsset : ScriptableObject { }

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public Spine.Skeleton skeleton;
    /// <summary>
    /// Reset sets this true even when skeletonDataAsset is null, whereas spine-unity's
    /// SkeletonRenderer leaves it false when the data asset is missing.
    /// </summary>
    public bool valid;

    public virtual void Awake() { Reset(); }

    // Rebuilds the skeleton after the data asset changed.
    public virtual void Reset() { skeleton = new Spine.Skeleton(); valid = true; }
}

public class SkeletonAnimation : SkeletonRenderer
{
    public Spine.AnimationState state;
    public bool loop;
    public float timeScale = 1f;
    [SerializeField] string mAnimationName;

    // Setting it plays that animation on track 0 with `loop` (empty clears the track).
    public string animationName
    {
        get { Spine.TrackEntry e = state != null ? state.GetCurrent(0) : null; return e == null ? null : e.animation.name; }
        set
        {
            if (mAnimationName == value) return;
            mAnimationName = value;
            if (state == null) return;
            if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
            else state.SetAnimation(0, value, loop);
        }
    }

    public override void Reset()
    {
        base.Reset();
        state = new Spine.AnimationState();
        if (!string.IsNullOrEmpty(mAnimationName)) { state.SetAnimation(0, mAnimationName, loop); Update(0f); }
    }

    public virtual void Update() { Update(Time.deltaTime); }

    public virtual void Update(float deltaTime)
    {
        if (!valid || state == null) return;
        state.Update(deltaTime * timeScale);
    }
}
