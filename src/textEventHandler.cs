/*
 * Tutorial hint trigger: the first time the player enters it, the '#' in text is replaced with the
 * key bound to the chosen ability, and the result is shown in companionText.
 */
using UnityEngine;
using UnityEngine.UI;

public class textEventHandler : MonoBehaviour
{
    public enum _abilities
    {
        dash,
        jump,
        attack,
        darkBall,
        pickEnergy
    }
    public _abilities abilities;
    public string text;
    public Text companionText;
    public bool triggered;

    private KeyBinding keybinding;
    private string key;
    // Start is called before the first frame update
    void Start()
    {
        // The key map is looked up once, from the Keybinding child of the Player-tagged object.
        keybinding = GameObject.FindGameObjectWithTag("Player").transform.Find("Keybinding").GetComponent<KeyBinding>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !triggered) 
        {
            getKey();
            // For example, "Press # to jump" with the jump key KeyCode.Space becomes "Press Space
            // to jump". The field itself is overwritten, and triggered stops this running again.
            text = text.Replace("#",key);
            companionText.text = text;
            triggered = true;
        }
    }
    private void getKey()
    {
        if (abilities == _abilities.dash)
        {
            key = keybinding.k_Dash.ToString();
        }
        else if (abilities == _abilities.jump)
        {
            key = keybinding.k_Jump.ToString();
        }
        else if (abilities == _abilities.attack)
        {
            key = keybinding.k_Attack.ToString();
        }
        else if (abilities == _abilities.darkBall)
        {
            key = keybinding.k_DarkBall.ToString();
        }
        else if (abilities == _abilities.pickEnergy)
        {
            key = keybinding.k_PickEnergy.ToString();
        }
    }
}
