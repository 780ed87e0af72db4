using UnityEngine;

public class trapFire : MonoBehaviour
{
    public GameObject fireEmbers;
    public GameObject fireGas;
    public GameObject fireLight;
    public BoxCollider2D hitBox;
    // Start is called before the first frame update
    void Start()
    {
        // Replaces any hitBox set in the inspector with this object's own BoxCollider2D.
        hitBox = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
