/*
 * Keeps one persistent music player that crossfades between the ambient, combat and extreme combat
 * tracks. Other code sets currentMusic. Each frame, Update maps it to its AudioSource and eases
 * that source's volume toward 1 and the others toward 0. An extra instance destroys itself on
 * Awake, and the manager survives scene loads.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public enum Music
    {
        Ambient,
        Combat,
        CombatExtreme
    }
    [SerializeField][Range(0f, 1f)] float fadeSmoothing=0.5f;
    [SerializeField] AudioSource ambient;
    [SerializeField] AudioSource combat;
    [SerializeField] AudioSource combatExtreme;

    public Music currentMusic;
    AudioSource activeSource;
    AudioSource[] audioSources;

    public void SetMusic(Music musicType){
        currentMusic = musicType;
        switch(musicType){
            case Music.Ambient: activeSource = ambient; break;
            case Music.Combat: activeSource = combat; break; 
            case Music.CombatExtreme: activeSource = combatExtreme; break;
        }
    }

    void Awake(){
        // FindObjectsOfType includes this instance, so a count above 1 means another manager
        // already exists.
        if(FindObjectsOfType<MusicManager>().Length > 1){
            Debug.LogWarning("More than 1 MusicManager");
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        audioSources = new AudioSource[]{ambient,combat,combatExtreme};
    }

    void Update(){
        // Reapplied every frame, so a direct write to currentMusic, as MusicSelector does, takes
        // effect without a SetMusic call.
        SetMusic(currentMusic);
        foreach (AudioSource audioSource in audioSources)
        {
            if(audioSource != activeSource){
                // Each frame closes a fixed fraction of the gap, so fade speed depends on frame
                // rate. With 0.5, a source at 1 drops to 0.5, 0.25, 0.125.
                audioSource.volume = Mathf.Lerp(audioSource.volume, 0, fadeSmoothing);
            }
            else{
                audioSource.volume = Mathf.Lerp(audioSource.volume, 1, fadeSmoothing);
            }
        }
    }
}
