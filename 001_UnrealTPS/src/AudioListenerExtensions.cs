// The author's own code, missing from the tree, written from its callers: the one AudioListener that
// hears the scene (the avatar's, or the main camera's): setting it turns it on and every other
// listener off, as Unity wants a single one.
using UnityEngine;

public static class AudioListenerExtensions
{
	private static AudioListener _activeAudioListener;

	public static AudioListener activeAudioListener
	{
		get { return _activeAudioListener; }
		set
		{
			_activeAudioListener = value;
			AudioListener[] todos = Object.FindObjectsOfType<AudioListener>();
			for (int i = 0; i < todos.Length; i++)
			{
				if (todos[i] != value) todos[i].enabled = false;
			}
			if (value != null) value.enabled = true;
		}
	}
}
