using UnityEngine.Playables;

namespace Cinemachine.Timeline
{
    /// <summary>
    /// A Shot playable. This is passed around cinemachine to determine lifecycle state information and when a clip is being blended out
    /// </summary>
    internal sealed class CinemachineShotPlayable : PlayableBehaviour
    {
        /// <summary> The vcam associated with the shot</summary>
        public CinemachineVirtualCameraBase VirtualCamera;
    }
}
