/*
 * Each frame the light follows a sine wave, with intensity between 1 and 1.5 and range between
 * 1000 and 1006.
 */
using UnityEngine;

public class introLightFlicker : MonoBehaviour
{
    private float sineCycle;
    private float baseFlicker = 1;
    float flickerIntensity = 0.5f;
    private float baseRange = 1000;
    float rangeIntensity = 6;
    float sineSpeed = 7;

    void Start()
    {

    }

    void Update()
    {
        sineCycle += sineSpeed;
        // The phase moves 7 degrees per frame, so the speed depends on frame rate; the step from
        // 1078 to 1085 resets to 0, a 5-degree jump.
        if (sineCycle > 360f*3)
        {
            sineCycle = 0f;
        }
        GetComponent<Light>().intensity = baseFlicker + ((Mathf.Sin(sineCycle * Mathf.Deg2Rad) * (flickerIntensity / 2)) + (flickerIntensity / 2));
        GetComponent<Light>().range = baseRange + ((Mathf.Sin(sineCycle * Mathf.Deg2Rad) * (rangeIntensity / 2)) + (rangeIntensity / 2));
    }
}
