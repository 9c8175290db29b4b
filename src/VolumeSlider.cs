/*
 * Ties a UI slider to a mixer group's volume and saves it in PlayerPrefs under the group name plus
 * "Volume". Start loads the saved value, defaulting to 1, into the slider and the mixer.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    [SerializeField] AudioMixerGroup mixerGroup;

    void Start(){
        GetComponent<Slider>().value = PlayerPrefs.GetFloat(mixerGroup.name + "Volume",1);
        SetVolumeLevel(PlayerPrefs.GetFloat(mixerGroup.name + "Volume",1));
    }
    public void SetVolumeLevel(float volume){
        // The linear value is converted to decibels as 20·log10. The lower clamp avoids log10(0):
        // 1 gives 0 dB, 0.1 gives -20 dB, and the minimum gives -140 dB. The mixer must expose a
        // parameter with the same name.
        volume = Mathf.Clamp(volume, 0.0000001f,1);
        PlayerPrefs.SetFloat(mixerGroup.name + "Volume", volume);
        mixerGroup.audioMixer.SetFloat(mixerGroup.name + "Volume", Mathf.Log10(volume)*20);
    }
}
