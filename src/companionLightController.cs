/*
 * Scales the companion's particles, light and particle noise by the player's health ratio each
 * frame. gain() spawns a burst effect and starts a short boost, during which size, intensity and
 * range grow every frame instead of following health. A warning text is shown while health is at
 * or below a quarter of the maximum but above zero, and cleared otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class companionLightController : MonoBehaviour
{
    public Health playerHealth;

    public ParticleSystem companionParticles;
    public Light companionLight;
    public GameObject companionGainParticles;
    public Text companionText;

    private float health;
    private float maxHealth;
    public float healthThreshold;

    public float lightIntensity;
    public float lightRange;

    public bool gaining;

    public float gainTime;

    // Start is called before the first frame update
    void Start()
    {
        playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        maxHealth = playerHealth.maxHealth;
        health = playerHealth.health;

        // This is a ratio: for example, health 50 of max 100 gives 0.5, so start size 2.5 and
        // noise frequency 2.
        healthThreshold = health/maxHealth;

        // During a boost, health scaling is skipped. When the boost ends, the next frame snaps the
        // values back to the health-scaled levels.
        if(!gaining)
        {
            companionParticles.startSize = 5 * healthThreshold;
            companionLight.intensity = lightIntensity * healthThreshold;
            companionLight.range = lightRange * healthThreshold;
        }
        

        //The Noise module + stuff!
        ParticleSystem.NoiseModule noise = companionParticles.noise;

        // Noise follows health even while gaining.
        noise.frequency = 4 * healthThreshold;
        noise.scrollSpeed = 4 * healthThreshold;
        noise.strength = 1 * healthThreshold;
        
        if(gaining)
        {
            companionParticles.startSize++;
            companionLight.intensity += 0.25f;
            companionLight.range += 100;

            gainTime += 1 * Time.deltaTime;
            // The boost lasts about 0.1 s, so the per-frame growth adds up to more at higher frame
            // rates.
            if(gainTime >= 0.1f)
            {
                gaining = false;
                gainTime = 0;
            }
        }

        // With max 100, a health of 25 shows the warning, while 0 or 26 clears it.
        if(playerHealth.health <= playerHealth.maxHealth/4 && playerHealth.health > 0)
        {
            if(GameObject.FindGameObjectWithTag("companionCanvas") != null)
            {
                if(companionText != null)
                {
                    companionText.text = "our time is running out!";
                }
            }
        }
        else
        {
            if(GameObject.FindGameObjectWithTag("companionCanvas") != null)
            {
                if(companionText != null)
                {
                    companionText.text = string.Empty;
                }
            }
        }
        
    }

    public void gain()
    {
        Instantiate(companionGainParticles, transform.position, transform.rotation);

        gaining = true;
    }
}
