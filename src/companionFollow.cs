using UnityEngine;

public class companionFollow: MonoBehaviour
{
    public Transform target;
    public float smoothSpeed;

    private Vector3 desiredPosition;
    private Vector3 smoothedPosition;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(target != null)
        {
            desiredPosition = target.position;
            // smoothSpeed is a fraction of the gap per frame, not per second. At 0.1 it closes 10%
            // each frame, so it follows faster at higher frame rates. At 1 it snaps.
            smoothedPosition = Vector3.Lerp(this.transform.position, desiredPosition , smoothSpeed);
            this.transform.position = smoothedPosition;
        }
    }
}
