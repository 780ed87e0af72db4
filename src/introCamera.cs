/*
 * Start places the camera at startPoint, then each physics step moves it straight toward endPoint
 * at speed units per second without passing it.
 */
using UnityEngine;

public class introCamera : MonoBehaviour
{
    public Transform startPoint;
    public Transform endPoint;
    Vector3 cameraPosition;
    public float speed;

    void Start()
    {
        transform.position = startPoint.position;
    }

    private void FixedUpdate()
    {
        cameraPosition = Vector3.MoveTowards(transform.position, endPoint.position, speed * Time.deltaTime);
        transform.position = cameraPosition;
    }
}
