using UnityEngine;

/// <summary>
/// Every method here is empty, so this component has no effect.
/// </summary>
public class tessad : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void xd()
    {
        
    }
}
