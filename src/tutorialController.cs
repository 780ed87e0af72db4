/*
 * Drives the tutorial around an enemy dummy. Until timeTrigger clears infiniteHealth, the player's
 * health is refilled every frame. The dummy's first execution moves the real enemy into place and
 * shows text2, and a fainted dummy with a full recover timer shows text1.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorialController : MonoBehaviour
{
    public bool infiniteHealth;
    public GameObject Player;
    public GameObject enemyDummy;
    public GameObject enemy;
    public Transform enemyPosition;
    private bool positionChanged;
    public Text companionText;
    public string text1;
    public string text2;
    // Start is called before the first frame update

    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player");
        infiniteHealth = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (infiniteHealth)
        {
            Health ph = Player.GetComponent<Health>();
            ph.health = ph.maxHealth;
        }
        if (enemyDummy.GetComponent<Death>().executed && positionChanged == false)
        {
            enemy.transform.position = enemyPosition.position;
            // positionChanged makes the move and text2 happen only once.
            positionChanged = true;
            companionText.text = text2;
        }
        if(enemyDummy.GetComponent<Death>().fainted == true && enemyDummy.GetComponent<Death>().timeToRecover == enemyDummy.GetComponent<Death>().maxTimeToRecover)
        {
            companionText.text = text1;
        }
    }
}
