using UnityEngine;

/// <summary>
/// Health of the player or an enemy, set in the inspector; Death reads it.
/// </summary>
public class Health : MonoBehaviour
{
    public float health;
    public float maxHealth;
}
