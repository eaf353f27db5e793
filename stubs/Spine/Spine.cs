// Stand-in for the Spine runtime (Spine / Spine.Unity): skeleton data with its animation names, a skeleton with bounds,
// and an animation state that keeps the animation set on each track; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class ExposedList<T>
    {
        public T[] Items;
        public int Count => Items.Length;
        public ExposedList(IEnumerable<T> items) { Items = new List<T>(items).ToArray(); }
    }

    public class Animation
    {
        public Animation(string name) { Name = name; }
        public string Name { get; }
    }

    public class SkeletonData
    {
        public SkeletonData(IEnumerable<string> animationNames, float width, float height)
        {
            var list = new List<Animation>();
            foreach (var n in animationNames) list.Add(new Animation(n));
            Animations = new ExposedList<Animation>(list);
            Width = width;
            Height = height;
        }

        public ExposedList<Animation> Animations { get; }
        public float Width { get; }
        public float Height { get; }

        public Animation FindAnimation(string animationName)
        {
            foreach (var a in Animations.Items) if (a.Name == animationName) return a;
            return null;
        }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }
        public SkeletonData Data { get; }

        // Axis-aligned bounds of the setup pose, centred on the origin.
        public void GetBounds(out float x, out float y, out float width, out float height, ref float[] vertexBuffer)
        {
            // Unlike Spine, which measures the attachments of the current pose, this returns the
            // data's fixed size, x at minus half the width and y at zero; vertexBuffer is ignored.
            width = Data.Width;
            height = Data.Height;
            x = -width / 2f;
            y = 0f;
        }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
    }

    public class AnimationState
    {
        private readonly SkeletonData m_Data;
        private readonly Dictionary<int, TrackEntry> m_Tracks = new Dictionary<int, TrackEntry>();

        public AnimationState(SkeletonData data) { m_Data = data; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var animation = m_Data.FindAnimation(animationName);
            if (animation == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            m_Tracks[trackIndex] = entry;
            return entry;
        }

    }
}

namespace Spine.Unity
{
    // A Spine export: the stand-in carries only its animation names and setup-pose size (art is absent).
    public class SkeletonDataAsset : ScriptableObject
    {
        public float scale = 0.01f;
        public List<string> animationNames = new List<string>();
        public float width = 100f;
        public float height = 100f;

        private SkeletonData m_SkeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            // Unlike spine-unity, which reads the exported skeleton file, the data is built once
            // from the names (a single "animation" when there are none) and width and height times
            // scale, 100 × 0.01 giving 1; quiet is ignored.
            if (m_SkeletonData == null)
                m_SkeletonData = new SkeletonData(animationNames.Count > 0 ? animationNames : new List<string> { "animation" }, width * scale, height * scale);
            return m_SkeletonData;
        }
    }

    public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
    {
        public SkeletonDataAsset skeletonDataAsset;

        public Skeleton Skeleton { get; private set; }
        public Spine.AnimationState AnimationState { get; private set; }
        public bool IsValid => Skeleton != null;

        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite) return;
            if (skeletonDataAsset == null) { Skeleton = null; AnimationState = null; return; }
            var data = skeletonDataAsset.GetSkeletonData(false);
            Skeleton = new Skeleton(data);
            AnimationState = new Spine.AnimationState(data);
        }
    }
}
