/*
 * Timeline track bound to a CinemachineBrain that holds CinemachineShot clips. When the graph is
 * built, it labels each clip with its resolved camera's name and returns a CinemachineMixer
 * playable with one input per clip.
 */
using System;
using UnityEngine;
using UnityEngine.Timeline;
using UnityEngine.Playables;

namespace Cinemachine.Timeline
{
    /// <summary>A Track that drives a CinemachineBrain</summary>
    [Serializable]
    [TrackColor(0.53f, 0.0f, 0.08f)]
    [TrackClipType(typeof(CinemachineShot))]
    [TrackBindingType(typeof(CinemachineBrain))]
    [TrackMediaType(TimelineAsset.MediaType.Script)]
    public class CinemachineTrack : TrackAsset
    {
        /// <summary>The mixer that will be used to drive the CinemachineBrain</summary>
        public override Playable CreateTrackMixer(
            PlayableGraph graph, GameObject go, int inputCount)
        {
            // Names are refreshed each time the mixer is built, so a clip whose camera resolves
            // shows that camera's name.
            foreach (var clip in GetClips())
            {
                var shot = clip.asset as CinemachineShot;
                var vcam = shot.VirtualCamera.Resolve(graph.GetResolver());
                if (vcam != null)
                    clip.displayName = vcam.Name;
            }

            var playable = ScriptPlayable<CinemachineMixer>.Create(graph, 0);
            // Declares inputCount mixer inputs, because Create was given zero.
            playable.SetInputCount(inputCount);
            return playable;
        }
    }
}
