using UnityEngine;

/// <summary>
/// The k_DarkBall press shoots a ball the way the player faces; attacking stays on for
/// maxAttackTime, which holds off playerAttack and Vymyceni.
/// </summary>
public class DarkEnergyBall : MonoBehaviour
{
    public GameObject ballPrefab;
    public Transform firePoint;
    public bool attacking;
    private float attackTime;
    public float maxAttackTime;

    public KeyBinding keybinding;
    public GameMenu gamemenu;
    public Death death;

    // Start is called before the first frame update
    void Start()
    {
        keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();
        gamemenu = GameObject.FindGameObjectWithTag("GameMenu").GetComponent<GameMenu>();
        death = gameObject.GetComponent<Death>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!gamemenu.Pause && !death.noHealth)
        {
            if (Input.GetKeyDown(keybinding.k_DarkBall) && !attacking)
            {
                attacking = true;
                GameObject ball = Instantiate(ballPrefab, firePoint.position, firePoint.rotation);
                // Facing comes from scale x, as steveAI aims its balls.
                if (transform.localScale.x > 0)
                {
                    ball.GetComponent<ballController>().direction = 1;
                }
                else
                {
                    ball.GetComponent<ballController>().direction = -1;
                }
            }

            if (attacking)
            {
                attackTime += 1 * Time.deltaTime;
                if (attackTime >= maxAttackTime)
                {
                    attacking = false;
                    attackTime = 0;
                }
            }
        }
    }
}
