using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// On the object tagged "Gate": the player entering saves the progress, which records SceneName,
/// and loads SceneName.
/// </summary>
public class GateController : MonoBehaviour
{
    public string SceneName;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            GameObject.FindGameObjectWithTag("Saving").GetComponent<SaveLoad>().Save();
            SceneManager.LoadScene(SceneName);
        }
    }
}
