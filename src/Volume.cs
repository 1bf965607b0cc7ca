/*
 * A settings window that copies the slider value into the audio source volume whenever
 * ChangeVolume is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Volume : Window
{
    [SerializeField] Slider slider;
    [SerializeField] AudioSource audioSource;

    [SerializeField]
    public void ChangeVolume()
	{
        // AudioSource volume spans 0 to 1, so the slider's range maps directly onto it.
        audioSource.volume = slider.value; 
    }
}
