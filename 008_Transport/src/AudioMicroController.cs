/*
 * Binds four UI sliders to the shared effect settings in AudioRecConfig.AudioMixerEffects. ToForm
 * copies the stored values into the sliders, and Show calls it each time the panel opens. ToData
 * writes the sliders back and pushes them to the mixer group that PanelMicroController assigns
 * through Audiomixer_Change. Both directions rescale the visualizer height from the volume.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioMicroController : MonoBehaviour
{
    public AudioMixerGroup AudioMixerGroup;
    public PanelMicroController PanelMicroController;
    public Slider VolumeRec;
    public Slider EQCenterFreq;
    public Slider EQOctaverange;
    public Slider Pitch;
    public Dropdown AudioMixerActivo;
    public AudioVisualizerNew1 Equalizador;

    public void Show()
    {
        gameObject.SetActive(true);
        ToForm();
    }

    public void Audiomixer_Change()
    {
        PanelMicroController.SetAudioMixer(AudioMixerActivo.value);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ToForm()
    {
        VolumeRec.value = AudioRecConfig.AudioMixerEffects.VolumeRec;
        // A volume of 0 gives a height of 100 and -80 gives 0; for -40, 1 - 0.5 gives 50.
        Equalizador.heightMultiplier = (1f - VolumeRec.value / -80f) * 100f;
        EQCenterFreq.value = AudioRecConfig.AudioMixerEffects.EQCenterFreq;
        EQOctaverange.value = AudioRecConfig.AudioMixerEffects.EQOctaverange;
        Pitch.value = AudioRecConfig.AudioMixerEffects.Pitch;
    }

    public void ToData()
    {
        AudioRecConfig.AudioMixerEffects.VolumeRec = VolumeRec.value;
        AudioRecConfig.AudioMixerEffects.EQCenterFreq = EQCenterFreq.value;
        AudioRecConfig.AudioMixerEffects.EQOctaverange = EQOctaverange.value;
        AudioRecConfig.AudioMixerEffects.Pitch = Pitch.value;
        // All four values are stored before this call, so it applies the slider values just read.
        AudioRecConfig.ToAudioMixerGroup(AudioMixerGroup);
        // This divides by -80 as ToForm does, so the same volume gives the same
        // height after an edit as after a reload.
        Equalizador.heightMultiplier = (1f - VolumeRec.value / -80f) * 100f;
    }

    void Update()
    {
    }
}
