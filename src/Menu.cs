using UnityEngine;

/// <summary>
/// Empty component; it holds no menu logic.
/// </summary>
public class Menu : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
