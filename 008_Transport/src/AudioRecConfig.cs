// The author's own code, missing from the tree, written from its callers (NetworkControllerPTW,
// PanelMicroController, AudioMicroController): AudioRecConfig, the microphone settings shared by the
// recorder and its panels: the recording frequency and the effects of the recording mixer group
// (volume in dB, EQ centre and octave range, pitch). ToAudioMixerGroup writes the effects to the
// group's mixer as exposed parameters of the same names.
using UnityEngine.Audio;

public static class AudioRecConfig
{
	/// <summary>Muestras por segundo con las que se graba el micrófono.</summary>
	public static int frequency = 16000;
	public static AudioMixerEffectsPTW AudioMixerEffects = new AudioMixerEffectsPTW();

	public static void ToAudioMixerGroup(AudioMixerGroup AudioMixerGroup)
	{
		if (AudioMixerGroup == null || AudioMixerGroup.audioMixer == null)
			return;
		AudioMixer Mixer = AudioMixerGroup.audioMixer;
		Mixer.SetFloat("VolumeRec", AudioMixerEffects.VolumeRec);
		Mixer.SetFloat("EQCenterFreq", AudioMixerEffects.EQCenterFreq);
		Mixer.SetFloat("EQOctaverange", AudioMixerEffects.EQOctaverange);
		Mixer.SetFloat("Pitch", AudioMixerEffects.Pitch);
	}
}

/// <summary>Los efectos del grupo de grabación.</summary>
public class AudioMixerEffectsPTW
{
	/// <summary>Volumen en decibelios (0: sin cambio, -80: silencio).</summary>
	public float VolumeRec = 0f;
	public float EQCenterFreq = 1000f;
	public float EQOctaverange = 1f;
	public float Pitch = 1f;
}
