// Stand-in for the pieces of Unity's Playables and Timeline and of the Cinemachine package that
// src/Cinemachine calls and does not hold: not Unity, not Cinemachine.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace UnityEngine.Playables
{
    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(string id, out bool idValid);
    }

    /// <summary>Resolves exposed references by name, as a director in a scene does.</summary>
    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        readonly Dictionary<string, Object> references = new Dictionary<string, Object>();
        public void SetReferenceValue(string id, Object value) => references[id] = value;
        public Object GetReferenceValue(string id, out bool idValid) { idValid = references.TryGetValue(id, out Object v); return v; }
    }

    public struct ExposedReference<T> where T : Object
    {
        public string exposedName;
        public T Resolve(IExposedPropertyTable resolver) =>
            resolver?.GetReferenceValue(exposedName ?? "", out bool valid) as T;
    }

    public struct PlayableGraph
    {
        IExposedPropertyTable resolver;
        public static PlayableGraph Create() => new PlayableGraph();
        public void SetResolver(IExposedPropertyTable table) => resolver = table;
        public IExposedPropertyTable GetResolver() => resolver;
    }

    public class PlayableBehaviour { }

    public class PlayableAsset : ScriptableObject { }

    public struct Playable
    {
        internal int[] inputs;
        public int GetInputCount() => inputs[0];
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        Playable playable;
        /// <summary>
        /// The graph is ignored here and the playable only records its input count, while
        /// Timeline's ScriptPlayable.Create adds the playable to the given graph.
        /// </summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) =>
            new ScriptPlayable<T> { playable = new Playable { inputs = new[] { inputCount } } };
        public void SetInputCount(int value) => playable.inputs[0] = value;
        public static implicit operator Playable(ScriptPlayable<T> p) => p.playable;
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset
    {
        public enum MediaType { Script }
    }

    public class TimelineClip
    {
        public Object asset;
        public string displayName;
    }

    public class TrackAsset : PlayableAsset
    {
        readonly List<TimelineClip> clips = new List<TimelineClip>();
        public IEnumerable<TimelineClip> GetClips() => clips;

        public TimelineClip CreateClip<T>() where T : ScriptableObject, new()
        {
            var clip = new TimelineClip { asset = new T(), displayName = typeof(T).Name };
            clips.Add(clip);
            return clip;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) =>
            ScriptPlayable<PlayableBehaviour>.Create(graph, inputCount);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute { public TrackColorAttribute(float r, float g, float b) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class TrackClipTypeAttribute : Attribute { public TrackClipTypeAttribute(Type clipClass) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute { public TrackBindingTypeAttribute(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class TrackMediaTypeAttribute : Attribute { public TrackMediaTypeAttribute(TimelineAsset.MediaType mediaType) { } }
}

namespace Cinemachine
{
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public string Name => name;
    }

    public class CinemachineBrain : MonoBehaviour { }

    public class CinemachineMixer : PlayableBehaviour { }

    public class CinemachineShot : PlayableAsset
    {
        public ExposedReference<CinemachineVirtualCameraBase> VirtualCamera;
    }
}

namespace Cinemachine.Utility
{
    public static class UnityVectorExtensions
    {
        const float Epsilon = 0.0001f;

        public static bool AlmostZero(this Vector3 v) => v.sqrMagnitude < Epsilon * Epsilon;

        public static Vector3 ProjectOntoPlane(this Vector3 vector, Vector3 planeNormal) =>
            vector - planeNormal * (Vector3.Dot(vector, planeNormal) / planeNormal.sqrMagnitude);

        public static float SignedAngle(Vector3 from, Vector3 to, Vector3 refNormal)
        {
            float m = from.magnitude * to.magnitude;
            if (m < Epsilon) return 0;
            float angle = (float)Math.Acos(Math.Clamp(Vector3.Dot(from, to) / m, -1f, 1f)) * Mathf.Rad2Deg;
            return Vector3.Dot(Vector3.Cross(from, to), refNormal) < 0 ? -angle : angle;
        }
    }
}
