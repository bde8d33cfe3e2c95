/*
 * Shows a spectrum equalizer. Awake gathers the panel's Image children, including inactive ones,
 * as bars. Update runs only while the source plays: it fills the spectrum and scales and colours
 * each bar from its own sample. Sliders change the height multiplier and the playback volume.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Audio;

public class AudioVisualizerNew1 : MonoBehaviour
{
    public GameObject PanelEcualizador;
    public AudioSource audioSource;
    public Image[] audioSpectrumObjects;
    [Range(64, 8192)]
    public int numberOfSamples = 1024;
    [Range(1, 100)]
    public float heightMultiplier;
    public float lerpTime = 1f;
    public FFTWindow fftWindow;

    private void Awake()
    {
        audioSpectrumObjects = PanelEcualizador.GetComponentsInChildren<Image>(true);
    }

    private void Update()
    {
        if (audioSource == null || !audioSource.isPlaying)
            return;

        // A new buffer is allocated every frame. Unity accepts only power-of-two lengths between
        // 64 and 8192.
        float[] spectrumData = new float[numberOfSamples];
        audioSource.GetSpectrumData(spectrumData, 0, fftWindow);

        for (int i = 0; i < audioSpectrumObjects.Length; i++)
        {
            // Bars map one-to-one to the lowest samples, so the bar count must not exceed
            // numberOfSamples.
            float height = spectrumData[i] * heightMultiplier;
            Vector3 bounds = new Vector3(1, height, 1);
            audioSpectrumObjects[i].transform.localScale = bounds;
            audioSpectrumObjects[i].color = GetVolumeColor(height);
        }
    }

    Color GetVolumeColor(float volume)
    {
        // For example, a sample of 0.07 with multiplier 30 gives 2.1, which is red. Heights of 1
        // or less stay green.
        if (volume > 1.8f)
            return Color.red;
        else if (volume > 1f)
            return Color.yellow;
        else
            return Color.green;
    }

    public void IntensityValueChangedHandler(Slider intensitySlider)
    {
        heightMultiplier = intensitySlider.value;
    }


    public void VolumeValueChangedHandler(Slider volumeSlider)
    {
        // Kept within AudioSource's 0 to 1 volume range.
        audioSource.volume = Mathf.Clamp01(volumeSlider.value);
    }
}
