using UnityEngine;

/// <summary>
/// Watches Health. The player tells SaveLoad it was killed; an enemy faints, and gets up with full
/// health after maxTimeToRecover unless it has been executed. The countdown goes on while an
/// execution runs (executing, set by Vymyceni, whose press gives it the full time again).
/// </summary>
public class Death : MonoBehaviour
{
    public bool noHealth;
    public bool fainted;
    public bool executing;
    public bool executed;
    public float timeToRecover;
    public float maxTimeToRecover;

    private Health h;

    // Start is called before the first frame update
    void Start()
    {
        h = GetComponent<Health>();
    }

    // Update is called once per frame
    void Update()
    {
        bool hadHealth = !noHealth;
        noHealth = h.health <= 0;

        if (gameObject.tag == "Player")
        {
            // Told once, on the frame the health runs out; SaveLoad counts the death and reloads.
            if (noHealth && hadHealth)
            {
                GameObject.FindGameObjectWithTag("Saving").GetComponent<SaveLoad>().playerKilled = true;
            }
        }
        else if (noHealth && !fainted)
        {
            fainted = true;
            timeToRecover = maxTimeToRecover;
        }
        else if (fainted && !executed)
        {
            timeToRecover -= Time.deltaTime;
            if (timeToRecover <= 0)
            {
                timeToRecover = 0;
                fainted = false;
                h.health = h.maxHealth;
            }
        }
    }
}
