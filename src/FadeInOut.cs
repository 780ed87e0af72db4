using UnityEngine;

public class FadeInOut : MonoBehaviour
{
    private Animator anim;
    public bool fadeOut = false, fadeIn= false;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only pushes true, so the animator's fadeOut parameter stays set afterwards.
        if(fadeOut == true){
            anim.SetBool("fadeOut", fadeOut);
        }
    }
}
