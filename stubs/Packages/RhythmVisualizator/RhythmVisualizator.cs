// Stand-in for Rhythm Visualizator: the audio-bars component (shown in a rect, fed by an AudioSource,
// drawn by its own camera). Plain: no bars are drawn. Written from the scripts' calls.
using UnityEngine;

public class RhythmVisualizator : MonoBehaviour
{
    public Camera Camara;
    private AudioSource source;

    public void Init(AudioSource audioSource)
    {
        source = audioSource;
    }

    public void Show(Rect area, AudioClip clip, AudioSource audioSource)
    {
        source = audioSource;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
