/*
 * Start tints the sprite with colors[i], so i must index the list. Each frame after that, the
 * light loses 2 intensity per second, the sprite scales up and its alpha drops 2.5 per second.
 */
using System.Collections.Generic;
using UnityEngine;

public class executionEffect : MonoBehaviour
{
    Vector3 tempScale;
    SpriteRenderer sr;
    public List<Color> colors;
    public Light l;
    public int i;
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        sr.color = colors[i];
    }

    void Update()
    {
        l.intensity -= 2 * Time.deltaTime;
        // The integer overload gives a whole number from 3 to 6, drawn again every frame.
        float growth = UnityEngine.Random.Range(3, 7);
        tempScale = transform.localScale;
        tempScale.x += growth * Time.deltaTime;
        tempScale.y += growth * Time.deltaTime;
        transform.localScale = tempScale;

        Color c = sr.color;
        c.a -= 2.5f * Time.deltaTime;
        sr.color = c;
    }
}
