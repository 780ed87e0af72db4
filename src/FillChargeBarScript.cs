/*
 * Fills the Bar image by a tenth per second, every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FillChargeBarScript : MonoBehaviour 
{
    public Image Bar;
    void Start()
    {

    }

    void Update()
    {
        Bar.fillAmount += Time.deltaTime / 10;
    }
}
