using UnityEngine;

using UnityEngine.UI;

public class UIOpenDoorScript : MonoBehaviour
{

    public Image openTheDoorMiyavi;
    public Text numberEnemy;
    
    private int totalEnemyCount;
    
    public int currentEnemyCount;
    
    private GameObject[] enemies;


    private GameObject otvorBranuLeboJuRozbiem;

    // Start is called before the first frame update
    void Start()
    {   
        // GameObject.Find returns only active objects, so "BaseOpen" must start active. It is
        // hidden here until the count is met.
        otvorBranuLeboJuRozbiem = GameObject.Find("BaseOpen");
        otvorBranuLeboJuRozbiem.SetActive(false);
        
        // The total is fixed at Start, so enemies spawned later are not counted. With none, the
        // door opens on the first Update.
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        totalEnemyCount = enemies.Length;
    }
    
    // Update is called once per frame
    void Update()
    {
        numberEnemy.text = currentEnemyCount + "/" + totalEnemyCount;
        
        if (currentEnemyCount >= totalEnemyCount)
        {
            // open the door
            otvorBranuLeboJuRozbiem.SetActive(true);
        }

    }
}
