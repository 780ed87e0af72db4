/*
 * Moves the enemy at a steady moveSpeed along enemyBehaviour.direction while canMove is set and no
 * knockback is active, and reports the signed horizontal velocity to the Animator's speed
 * parameter. With canMove cleared, it sets horizontal velocity to zero.
 */
using UnityEngine;

public class enemyMovement : MonoBehaviour
{
    Rigidbody2D rb;
    enemyBehaviour enemy;
    public float moveSpeed;
    public float speed;
    public bool canMove;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        enemy = GetComponent<enemyBehaviour>();
    }

    // Update is called once per frame
    void Update()
    {
        // During knockback velocity is left alone, so the knockback motion is not overwritten
        // here.
        if (!GetComponent<KnockBack>().knocked)
        { 
            if (canMove)
            {
                followPlayer();
                speed = rb.velocity.x;
                enemy.anim.SetFloat("speed", speed);
            }
            else
            {
                rb.velocity = new Vector2(0, rb.velocity.y);
            }
        }
    }

    void followPlayer()
    {
        rb.velocity = new Vector2(moveSpeed * enemy.direction, rb.velocity.y);
    }
}
