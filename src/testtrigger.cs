using UnityEngine;

public class testtrigger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only 2D physics contacts call this, and each one logs a fixed marker.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("fwesdff");
    }
}
