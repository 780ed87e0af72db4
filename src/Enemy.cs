using UnityEngine;

public class Enemy : MonoBehaviour
{ 

    public float EnemyHealth;
    public float MaxEnemyHealth;

    public float EnemyDamage;

    public float DestroyTime;

    /// <summary>
    /// Higher means harder to hit: 0.8 lets about 20% of hits land.
    /// </summary>
    public float ChancesOfBeingHit = 0.8f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This is checked every frame, so Death runs each frame until the object is removed after
        // DestroyTime.
        if(EnemyHealth <= 0)
        {
            Death();
        }

    }

    void Death()
    {
        Destroy(this.gameObject, DestroyTime);
    }

}
