/*
 * Pushes a Rigidbody2D after a hit: once another script sets knocked and knockDirection, each
 * frame sets the velocity from forces that shrink until the horizontal one runs out and knocked
 * clears itself.
 */
using UnityEngine;

public class KnockBack : MonoBehaviour
{
    public GameObject hitExplosionPrefab;
    private Rigidbody2D rb;

    public bool knocked;
    public float knockTime;
    public float maxKnockTime;
    public float knockForceX;
    public float knockForceY;
    private float kfX;
    private float kfY;
    public int knockDirection;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (knocked)
        {
            // kfX is zero only at the start of a knockback, so the hit effect spawns once per hit.
            if (kfX == 0)
            {
                if (gameObject.tag == "Enemy")
                {
                    StartCoroutine(Camera.main.GetComponent<cameraShake>().Shake(.2f, 2.5f));
                    Instantiate(hitExplosionPrefab, this.transform.position, this.transform.rotation);
                }
                else if (gameObject.tag == "Player")
                {
                    Instantiate(hitExplosionPrefab, this.transform.position, this.transform.rotation);
                }
                kfX = knockForceX;
                kfY = knockForceY;
            }
            Knock();
        }
        else
        {
            knockDirection = 0;
        }
    }

    void Knock()
    {
        // knockDirection picks the side by its sign; it resets to 0 whenever not knocked.
        rb.velocity = new Vector2(kfX * knockDirection, kfY);

        if (kfX > 0)
        {
            // Drains 75 per second, so a knockForceX of 15 lasts about 0.2 seconds.
            kfX -= 75 * Time.deltaTime;
        }
        else
        {
            kfX = 0;
            kfY = 0;
            knocked = false;
        }
        kfY -= 50 * Time.deltaTime;
    }
}
