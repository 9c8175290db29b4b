/*
 * Plays an enemy's assigned attack AudioSource when AttackSFX is called.
 */
using UnityEngine;

public class EnemySFXManager : MonoBehaviour
{
    [SerializeField] private AudioSource attack;

    public void AttackSFX()
    {
        attack.Play();
    }
}
