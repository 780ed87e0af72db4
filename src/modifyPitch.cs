using UnityEngine;

public class modifyPitch : MonoBehaviour
{
    AudioSource audiosrc;
    void Start()
    {
        audiosrc = GetComponent<AudioSource>();
        // A random pitch from 0.5 to 1.6 is chosen once per instance, so repeated sounds vary.
        audiosrc.pitch = UnityEngine.Random.Range(0.5f, 1.6f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
