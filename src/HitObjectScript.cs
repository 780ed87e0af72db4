/*
 * Hit object spawned by Combat that removes itself after Lifetime seconds or on touching an
 * "Enemy"-tagged collider, which may take damage.
 */
using UnityEngine;

public class HitObjectScript : MonoBehaviour
{
    public Combat combat;

    public float Lifetime;

    void Update()
    {
        Destroy(this.gameObject, Lifetime);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Enemy")
        {
            Enemy e = other.GetComponent("Enemy") as Enemy;

            float roll = Random.value;

            print(roll + " " + e.ChancesOfBeingHit);
            // Random.value lies in 0 to 1, so with a chance of 0.8 only rolls above 0.8 hit, about
            // one in five.
            if(roll > e.ChancesOfBeingHit)
            {
                 e.EnemyHealth -= combat.PlayerDamage;
            }
           
            Destroy(this.gameObject);
        }
    }
}
