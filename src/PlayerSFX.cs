/*
 * Plays the player's assigned death sound when PlayerDeathSFX is called.
 */
using UnityEngine;

public class PlayerSFX : MonoBehaviour
{
    [SerializeField] private AudioSource deathSFX;
    
    public void PlayerDeathSFX()
    {
        deathSFX.Play();
    }

}
