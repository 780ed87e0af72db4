using UnityEngine;

namespace Cinemachine.Utility
{
    /// <summary>Quaternion math utilities</summary>
    public static class UnityQuaternionExtensions
    {
        /// <summary>
        /// Slerp in the shortest direction, using the specified up direction
        /// as reference to make sure that the rotation is done roughly
        /// in the "head --> foot" plane
        /// </summary>
        public static Quaternion SlerpWithReferenceUp(
            Quaternion qA, Quaternion qB, float t, Vector3 up)
        {
            // Projecting both forwards onto the plane normal to up keeps only their headings,
            // which fixes the frame the blend happens in.
            Vector3 fA = UnityVectorExtensions.ProjectOntoPlane(qA * Vector3.forward, up);
            Vector3 fB = UnityVectorExtensions.ProjectOntoPlane(qB * Vector3.forward, up);
            // A forward parallel to up projects to near zero and has no heading, so LookRotation
            // would be undefined; plain Slerp is used then.
            if (UnityVectorExtensions.AlmostZero(fA) || UnityVectorExtensions.AlmostZero(fB))
                return Quaternion.Slerp(qA, qB, t); // oh well, do the best we can

            // reference faces A's heading with the reference up; both rotations are then expressed
            // relative to it so their Euler angles share that frame.
            Quaternion reference = Quaternion.LookRotation(fA, up);
            Quaternion relA = Quaternion.Inverse(reference) * qA;

            Quaternion relB = Quaternion.Inverse(reference) * qB;
            Vector3 vA = relA.eulerAngles;
            Vector3 vB = relB.eulerAngles;
            // LerpAngle takes the short way round on each axis, e.g. 350 to 10 at t 0.5 gives 0,
            // not 180.
            return reference * Quaternion.Euler(
                    Mathf.LerpAngle(vA.x, vB.x, t),
                    Mathf.LerpAngle(vA.y, vB.y, t),
                    Mathf.LerpAngle(vA.z, vB.z, t));
        }

        /// <summary>Normalize a quaternion</summary>
        public static Quaternion Normalized(this Quaternion q)
        {
            Vector4 v = new Vector4(q.x, q.y, q.z, q.w).normalized;
            return new Quaternion(v.x, v.y, v.z, v.w);
        }

        /// <summary>Get a local rotation relative to a camera.</summary>
        /// <param name="orient">The rotation to be converted to camera-relative</param>
        /// <param name="lookAtDir">The direction the camera wants to look, in world space</param> 
        /// <param name="worldUp">Camera's notion of "up"</param>
        /// <returns>The rotation transform to be applied to the provided rotation
        /// in order to make it look at the target (or in the targetDir direction)</returns>
        public static Vector2 GetCameraRotationToTarget(
            this Quaternion orient, Vector3 lookAtDir, Vector3 worldUp)
        {
            // With no direction to look at, no rotation is needed.
            if (lookAtDir.AlmostZero())
                return Vector2.zero;

            // Work in camera-local space
            Quaternion toCameraSpace = Quaternion.Inverse(orient);
            // Moving up and the target into camera space lets Vector3.forward and right stand for
            // the camera's own axes.
            Vector3 up = toCameraSpace * worldUp;
            lookAtDir = toCameraSpace * lookAtDir;

            float hdgRot = 0;
            Vector3 flat = UnityVectorExtensions.ProjectOntoPlane(lookAtDir, up);
            if (!flat.AlmostZero())
            {
                Vector3 dir = UnityVectorExtensions.ProjectOntoPlane(
                    Vector3.forward, up);
                // Camera forward parallel to up has no heading, so a vertical axis stands in for
                // it.
                if (dir.AlmostZero())
                {
                    //  If we're flying backwards, we have to determine
                    // the best rotation plane
                    if (Vector3.Dot(Vector3.forward, up) > 0)
                        dir = UnityVectorExtensions.ProjectOntoPlane(Vector3.down, up);
                    else
                        dir = UnityVectorExtensions.ProjectOntoPlane(Vector3.up, up);
                }
                // Heading is the signed angle about up from the camera's flat forward to the flat
                // target.
                hdgRot = UnityVectorExtensions.SignedAngle(dir, flat, up);
            }
            Quaternion q = Quaternion.AngleAxis(hdgRot, up);

            // Keep the yaw fixed to the local space
            float pitch = UnityVectorExtensions.SignedAngle(
                q * Vector3.forward, lookAtDir/*already in local space*/, 
                q * Vector3.right);
            // x is pitch and y is heading, the order ApplyCameraRotation reads them in.
            return new Vector2(pitch, hdgRot);
        }

        /// <summary>Modify an orientation to accomodate a camera rotation</summary>
        /// <param name="orient">The orientation to modify</param>
        /// <param name="rot">The rotation to apply</param>
        /// <param name="worldUp">Camera's notion of "up"</param>
        /// <returns>The modified orientation</returns>
        public static Quaternion ApplyCameraRotation(
            this Quaternion orient, Vector2 rot, Vector3 worldUp)
        {
            Quaternion pitchBoost = Quaternion.AngleAxis(rot.x, Vector3.right);
            Quaternion headingBoost = Quaternion.AngleAxis(rot.y, worldUp);
            // Heading on the left turns about world up; pitch on the right turns about the
            // camera's own right axis.
            return headingBoost * orient * pitchBoost;
        }
    }
}
