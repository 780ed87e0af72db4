using System.Collections;
using UnityEngine;

/// <summary>
/// On the main camera. Shake, run by StartCoroutine: each frame for duration seconds the camera
/// stands a random x and y within ±magnitude from where it was when the shake began, then it goes
/// back there.
/// </summary>
public class cameraShake : MonoBehaviour
{
    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originalPosition = transform.position;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;
            transform.position = new Vector3(originalPosition.x + x, originalPosition.y + y, originalPosition.z);
            elapsed += Time.deltaTime;
            yield return null;
        }
        transform.position = originalPosition;
    }
}
