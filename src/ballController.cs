using UnityEngine;

/// <summary>
/// Moves a ball, lance or spear along x; whoever spawns it sets direction to 1 or -1.
/// </summary>
public class ballController : MonoBehaviour
{
    public float speed;
    public int direction;

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(speed * direction * Time.deltaTime, 0, 0);
    }
}
