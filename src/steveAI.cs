/*
 * Each frame, moves this object horizontally toward the target, faces it by flipping the x scale,
 * and launches a ball when the target is far away, then waits out a cooldown. Update sets
 * targetDir first because getDirection and Flip both read it.
 */
using UnityEngine;

public class steveAI : MonoBehaviour
{
    public GameObject target;
    public Vector3 targetDir;
    public float movespeed;
    public int direction;

    public GameObject ballPrefab;
    public GameObject ball;
    public Transform firePoint;
    public bool cooldown;
    public float cooldownTimer;
    public float maxCooldownTime;

    Rigidbody2D rb;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        targetDir = target.transform.position - transform.position;

        direction = getDirection();
        
        Flip();

        // Beyond 3 units on x it walks. Closer than that it stops, keeping its vertical velocity
        // so falling still works.
        if(targetDir.x > 3 || targetDir.x < -3)
        {
            rb.velocity = new Vector2(movespeed * direction, rb.velocity.y);
        }
        else
        {
            rb.velocity = new Vector2(0, rb.velocity.y);
        }

        if(targetDir.x >= 10 || targetDir.x <= -10)
        {

            if (!cooldown)
            {
                cooldown = true;
                ball = Instantiate(ballPrefab, firePoint.position, firePoint.rotation);
                // The ball's direction follows the facing that Flip set earlier this frame.
                if (transform.localScale.x > 0)
                {
                    ball.GetComponent<ballController>().direction = 1;
                }
                else
                {
                    ball.GetComponent<ballController>().direction = -1;
                }
            }
        }

        if (cooldown)
        {
            // The timer grows by seconds, so a maxCooldownTime of 2 allows about one shot every 2
            // seconds.
            if (cooldownTimer <= maxCooldownTime)
            {
                cooldownTimer += 1 * Time.deltaTime;
            }
            else
            {
                cooldown = false;
                cooldownTimer = 0;
            }
        }
    }

    void Flip()
    {
        if ((targetDir.x > 0 && transform.localScale.x < 0) || (targetDir.x < 0 && transform.localScale.x > 0))
        {
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }

    int getDirection()
    {
        // A target at exactly zero x offset counts as left, -1.
        if (targetDir.x > 0)
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
}
