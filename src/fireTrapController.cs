/*
 * Runs a fire trap that is switched on while the player stays in this object's trigger.
 * OnTriggerStay2D sets active, and Update counts activeTime up to maxActiveTime and then turns the
 * trap off. Every frame it pushes the current state to each listed trap by playing or stopping two
 * particle systems and enabling or disabling a light and a hitbox.
 */
using System.Collections.Generic;
using UnityEngine;

public class fireTrapController : MonoBehaviour
{
    public List<GameObject> trapFires;
    public bool active;
    public float maxActiveTime;
    float activeTime;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (active)
        {
            // Off comes one frame after activeTime passes maxActiveTime, with the count reset to
            // 0. A player still inside sets active again on the next physics step, so the cycle
            // restarts.
            if (activeTime <= maxActiveTime)
            {
                activeTime += 1 * Time.deltaTime;
            }
            else
            {
                active = false;
                activeTime = 0;
            }
            foreach (GameObject trap in trapFires)
            {
                // Null entries are skipped, and each remaining one needs a trapFire component with
                // all four references set.
                if (trap != null)
                {
                    trapFire tf = trap.GetComponent<trapFire>();
                    GameObject fireGas = tf.fireGas;
                    GameObject fireEmbers = tf.fireEmbers;
                    GameObject trapLight = tf.fireLight;
                    BoxCollider2D hitBox = tf.hitBox;
                    fireGas.GetComponent<ParticleSystem>().Play();
                    fireEmbers.GetComponent<ParticleSystem>().Play();
                    trapLight.GetComponent<Light>().enabled = true;
                    hitBox.enabled = true;
                }

            }
        }
        else
        {
            foreach (GameObject trap in trapFires)
            {
                if (trap != null)
                {
                    trapFire tf = trap.GetComponent<trapFire>();
                    GameObject fireGas = tf.fireGas;
                    GameObject fireEmbers = tf.fireEmbers;
                    GameObject trapLight = tf.fireLight;
                    BoxCollider2D hitBox = tf.hitBox;
                    hitBox.enabled = false;
                    fireGas.GetComponent<ParticleSystem>().Stop();
                    fireEmbers.GetComponent<ParticleSystem>().Stop();
                    trapLight.GetComponent<Light>().enabled = false;
                }
            }
        }

    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            active = true;
        }
    }
}
