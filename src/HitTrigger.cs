using UnityEngine;

/// <summary>
/// Sits on the player's attack hitbox, a trigger child of the player. An enemy touched while
/// canDamage loses damage and is knocked away from the player; one hit per press, which re-arms it.
/// </summary>
public class HitTrigger : MonoBehaviour
{
    public bool canDamage;
    public float damage;

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Enemy" && canDamage)
        {
            other.GetComponent<Health>().health -= damage;
            KnockBack k = other.GetComponent<KnockBack>();
            k.knocked = true;
            k.knockDirection = other.transform.position.x > transform.parent.position.x ? 1 : -1;
            canDamage = false;
        }
    }
}
