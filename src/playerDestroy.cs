/*
 * Breaks a body apart on Start: each listed part gets a new Rigidbody2D and a 0.2 by 0.2
 * BoxCollider2D, goes on the bodyParts layer and is thrown with a random impulse and spin.
 */
using System.Collections.Generic;
using UnityEngine;

public class playerDestroy : MonoBehaviour
{
    public List<GameObject> bodyParts;
    // Start is called before the first frame update
    void Start()
    {
        foreach (GameObject obj in bodyParts)
        {
            obj.AddComponent<Rigidbody2D>();
            obj.AddComponent<BoxCollider2D>();
            // NameToLayer returns -1 when no layer has this name.
            obj.layer = LayerMask.NameToLayer("bodyParts");
            Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
            // Integer overloads: the impulse x is -25 to 25, the impulse y is 10 to 24 and the
            // torque is 250 to 499.
            rb.AddForce(new Vector2(UnityEngine.Random.Range(-25, 26), UnityEngine.Random.Range(10, 25)), ForceMode2D.Impulse);
            rb.AddTorque(UnityEngine.Random.Range(250, 500));
            rb.mass = 100;
            BoxCollider2D box = obj.GetComponent<BoxCollider2D>();
            box.size = new Vector2(0.2f, 0.2f);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
