/*
 * Each frame, reads the FFT spectrum of the AudioSource that EditTracker reports as active, and
 * drives one equalizer bar per child Image of PanelEcualizador. Bar i is scaled vertically by
 * spectrum bin i times heightMultiplier, and is tinted green, yellow or red from that scale. Two
 * slider handlers change the multiplier and the source's volume.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AudioVisualizer : MonoBehaviour
{
    public GameObject PanelEcualizador;
    public AudioSource audioSource;
    public Image[] audioSpectrumObjects;
    [Range(64, 8192)]
    public int numberOfSamples = 1024;

    [Range(1f, 100f)]
    public float heightMultiplier;
    public float lerpTime = 1f;

    public FFTWindow fftWindow;

    public EditTrakerPTWController EditTracker; 

    void Awake()
    {
        // Inactive children are included, and each Image found becomes one bar, so the bar count
        // must not exceed numberOfSamples.
        audioSpectrumObjects = PanelEcualizador.GetComponentsInChildren<Image>(true);
    }

    void Update()
    {
        audioSource = EditTracker.AudiosourceActivo;
        if (audioSource == null || !audioSource.isPlaying)
        {
            return;
        }

        float[] spectrumData = new float[numberOfSamples];
        audioSource.GetSpectrumData(spectrumData, 0, fftWindow);

        for (int i = 0; i < audioSpectrumObjects.Length; i++)
        {
            // Example: a bin value of 0.02 with heightMultiplier 60 gives scale 1.2, which
            // GetVolumeColor tints yellow because it is above 1 but not above 1.8.
            float scale = spectrumData[i] * heightMultiplier;
            Vector3 newSize = new Vector3(1, scale, 1);
            audioSpectrumObjects[i].transform.localScale = newSize;
            audioSpectrumObjects[i].color = GetVolumeColor(scale);
        }
    }

    private Color GetVolumeColor(float volume)
    {
        if (volume > 1.8f)
        {
            return Color.red;
        }

        if (volume > 1)
        {
            return Color.yellow;
        }

        return Color.green;
    }

    public void IntensityValueChangedHandler(Slider intensitySlider)
    {
        heightMultiplier = intensitySlider.value;
    }

    public void VolumeValueChangedHandler(Slider volumeSlider)
    {
        audioSource.volume = Mathf.Clamp01(volumeSlider.value);
    }
}
