/*
 * Plays an enemy's assigned damage and death AudioSources on request.
 */
using UnityEngine;

public class EnemyDamageDeathSFX : MonoBehaviour
{
    [SerializeField] private AudioSource damage;
    [SerializeField] private AudioSource death;
    
    public void DamageSFX()
    {
        damage.Play();
    }

    public void DeathSFX()
    {
        death.Play();
    }    

}
