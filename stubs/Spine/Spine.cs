// Stand-in for the Spine runtime (not the real runtime): no skeleton is drawn. Animation tracks
// advance with time, fire Start, timed events and Complete at the end of each pass (an event handler
// that moves the track time keeps it). The skeleton data is art and missing: every animation named
// lasts 1 s and has no events, unless the host defines its duration and events with
// SkeletonData.Define.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public enum MixPose { Setup, Current, CurrentLayered }
    public enum MixDirection { In, Out }

    public class ExposedList<T> : List<T> { }

    public class EventData
    {
        public string Name { get; private set; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; private set; }
        public float Time { get; private set; }
        public float Float { get; set; }
        public int intValue;
        public int Int { get { return intValue; } set { intValue = value; } }
        public string String { get; set; }

        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string Name { get; private set; }
        public float Duration { get; set; }
        public readonly List<Event> Events = new List<Event>();

        public Animation(string name, float duration) { Name = name; Duration = duration; }

        /// <summary>Poses the skeleton; there is no skeleton to draw here, so the pose is not kept.</summary>
        public void Apply(Skeleton skeleton, float lastTime, float time, bool loop, ExposedList<Event> events, float alpha, MixPose pose, MixDirection direction) { }
    }

    public class SkeletonData
    {
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        /// <summary>Host-facing: gives an animation its duration and timed events.</summary>
        public Animation Define(string name, float duration, params Event[] events)
        {
            var a = new Animation(name, duration);
            a.Events.AddRange(events.OrderBy(e => e.Time));
            animations[name] = a;
            return a;
        }

        public Animation FindAnimation(string animationName)
        {
            // A null or empty name gives null; any other unknown name creates and keeps a 1 s
            // animation, whereas Spine throws on a null name and gives null for an unknown one.
            if (string.IsNullOrEmpty(animationName)) return null;
            Animation a;
            if (!animations.TryGetValue(animationName, out a)) {
                a = new Animation(animationName, 1f);
                animations[animationName] = a;
            }
            return a;
        }
    }

    public class Bone
    {
        public string Name { get; private set; }
        /// <summary>
        /// Nothing poses the bones, so these stay as the host sets them (0 at first); Spine
        /// computes them from the skeleton.
        /// </summary>
        public float WorldX { get; set; }
        public float WorldY { get; set; }
        public Bone(string name) { Name = name; }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        public SkeletonData Data { get; private set; }
        public bool FlipX { get; set; }

        public Skeleton(SkeletonData data) { Data = data; }

        public Bone FindBone(string boneName)
        {
            Bone b;
            // Null means the root and an unknown name creates a bone; Spine throws on a null name
            // and gives null for a bone the skeleton lacks.
            if (boneName == null) boneName = "root";
            if (!bones.TryGetValue(boneName, out b)) bones[boneName] = b = new Bone(boneName);
            return b;
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        public float TrackTime { get; set; }
        public float Delay { get; set; }
        internal TrackEntry next;
        internal bool completedOnce;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start;
        public event TrackEntryDelegate Complete;
        public event TrackEntryDelegate End;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public SkeletonData Data { get { return data; } }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        void SetCurrent(int index, TrackEntry entry)
        {
            while (tracks.Count <= index) tracks.Add(null);
            var old = tracks[index];
            tracks[index] = entry;
            if (old != null && End != null) End(old);
            if (entry != null && Start != null) Start(entry);
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop, TrackIndex = trackIndex };
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = new TrackEntry { Animation = data.FindAnimation(animationName), Loop = loop, TrackIndex = trackIndex, Delay = delay };
            var last = GetCurrent(trackIndex);
            if (last == null) {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.next != null) last = last.next;
            last.next = entry;
            return entry;
        }

        public TrackEntry SetEmptyAnimation(int trackIndex, float mixDuration)
        {
            // Clears the track at once and returns null; Spine returns a queued empty entry that
            // mixes the old animation out over mixDuration.
            if (trackIndex < tracks.Count) SetCurrent(trackIndex, null);
            return null;
        }

        public void ClearTrack(int trackIndex) { SetEmptyAnimation(trackIndex, 0f); }

        /// <summary>Advances every track by delta seconds, firing events and Complete as they are crossed.</summary>
        public void Update(float delta)
        {
            for (var i = 0; i < tracks.Count; i++) {
                var entry = tracks[i];
                if (entry == null) continue;
                var next = entry.next;
                if (next != null) {
                    // A delay of 0 or less counts from the end of the first pass, with no mix;
                    // Spine counts a looping entry to the end of its current loop, so here with
                    // duration 1, TrackTime 2.5 and delay 0, startAt is 1 and the hand-over comes
                    // on the next Update.
                    var startAt = next.Delay > 0f ? next.Delay : entry.Animation.Duration + next.Delay;
                    if (entry.TrackTime >= startAt) {
                        SetCurrent(i, next);
                        continue;
                    }
                }
                Advance(i, entry, delta * entry.TimeScale);
            }
        }

        void Advance(int index, TrackEntry entry, float dt)
        {
            if (dt <= 0f) return;
            var duration = Math.Max(entry.Animation.Duration, 1e-4f);
            var from = entry.TrackTime;
            var to = from + dt;
            if (!entry.Loop && entry.completedOnce) {
                entry.TrackTime = to;
                return;
            }
            var pass = (int)Math.Floor(from / duration);
            while (true) {
                var passStart = pass * duration;
                foreach (var e in entry.Animation.Events) {
                    var t = passStart + e.Time;
                    var firstTick = from == 0f && t == 0f;
                    if ((t > from || firstTick) && t <= to) {
                        var before = entry.TrackTime;
                        if (Event != null) Event(entry, e);
                        if (GetCurrent(index) != entry || entry.TrackTime != before) return;
                        if (entry.TimeScale == 0f) {
                            entry.TrackTime = t;
                            return;
                        }
                    }
                }
                var passEnd = passStart + duration;
                if (passEnd > to) break;
                entry.TrackTime = passEnd;
                entry.completedOnce = true;
                if (Complete != null) Complete(entry);
                if (GetCurrent(index) != entry || entry.TimeScale == 0f) return;
                if (!entry.Loop) break;
                from = passEnd;
                pass++;
            }
            entry.TrackTime = to;
        }
    }
}

namespace Spine.Unity
{
    using UnityEngine;

    public class SpineAnimation : PropertyAttribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "") { }
    }

    public class SpineBone : PropertyAttribute
    {
        public SpineBone(string startsWith = "", string dataField = "") { }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        /// <summary>The skeleton data (art); blank unless the host defines animations in it.</summary>
        public SkeletonData skeletonData = new SkeletonData();
        public Skeleton skeleton;
        /// <summary>The facing the prefab holds; the skeleton built on Awake starts with it.</summary>
        public bool initialFlipX;

        public Skeleton Skeleton
        {
            get
            {
                if (skeleton == null) skeleton = new Skeleton(skeletonData);
                return skeleton;
            }
        }

        protected virtual void Awake() { skeleton = new Skeleton(skeletonData) { FlipX = initialFlipX }; }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state;
        public float timeScale = 1f;
        public bool loop = true;

        public AnimationState AnimationState { get { return state; } }

        protected override void Awake()
        {
            base.Awake();
            state = new AnimationState(skeletonData);
        }

        public string AnimationName
        {
            get
            {
                var entry = state == null ? null : state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                if (AnimationName == value) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonData skeletonData = new SkeletonData();
        public float timeScale = 1f;
        AnimationState state;

        public AnimationState AnimationState
        {
            get
            {
                if (state == null) state = new AnimationState(skeletonData);
                return state;
            }
        }

        void Awake() { state = new AnimationState(skeletonData); }

        /// <summary>
        /// Unscaled time always, so it keeps playing at time scale 0; Spine's SkeletonGraphic uses
        /// scaled time unless its unscaledTime option is on.
        /// </summary>
        void Update() { AnimationState.Update(Time.unscaledDeltaTime * timeScale); }
    }

    /// <summary>
    /// Follows the bounding-box attachment that is on. The art keys an attachment in some
    /// animations; here the host lists them, and the box's collider is on only while one is.
    /// </summary>
    public class BoundingBoxFollower : MonoBehaviour
    {
        public SkeletonAnimation skeletonAnimation;
        public System.Collections.Generic.Dictionary<string, string> attachmentsByAnimation = new System.Collections.Generic.Dictionary<string, string>();
        public string CurrentAttachmentName { get; set; }

        void Update()
        {
            if (skeletonAnimation == null) return;
            transform.localScale = new Vector3(skeletonAnimation.Skeleton.FlipX ? -1f : 1f, 1f, 1f);
            var anim = skeletonAnimation.AnimationName;
            string attachment = null;
            if (anim != null) attachmentsByAnimation.TryGetValue(anim, out attachment);
            if (attachment == CurrentAttachmentName) return;
            CurrentAttachmentName = attachment;
            var box = GetComponent<Collider2D>();
            if (box != null) box.enabled = attachment != null;
        }
    }
}

namespace Spine.Unity.Modules
{
    public class SkeletonGhost : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Only the spawn rate is kept: no ghost images are drawn, unlike Spine's SkeletonGhost.
        /// </summary>
        public float spawnRate = 0.05f;
    }
}
