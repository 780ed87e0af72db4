using UnityEngine;

/// <summary>
/// Keeps the camera at the target plus offset; Vymyceni zooms by changing offset.z.
/// </summary>
public class cameraFollow : MonoBehaviour
{
    public Transform target;
    public Vector3 offset;

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
