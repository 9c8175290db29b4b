/*
 * Sets which track the persistent MusicManager plays in this scene by writing musicType on Start.
 * It logs an error when no manager exists.
 */
using UnityEngine;

public class MusicSelector : MonoBehaviour
{
    [SerializeField] MusicManager.Music musicType;
    void Start()
    {
        var musicManager = FindObjectOfType<MusicManager>();
        if(musicManager != null){
            musicManager.currentMusic = musicType;
        }
        else{
            Debug.LogError("No MusicManager found");
        }
    }

    void Update()
    {
        
    }
}
