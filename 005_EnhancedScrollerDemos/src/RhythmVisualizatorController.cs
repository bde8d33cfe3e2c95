/*
 * Points the visualizer camera at a render texture and starts the sound bars from the given
 * AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class RhythmVisualizatorController : MonoBehaviour
{
    public Camera Camara;
    public RhythmVisualizator SoundBarsPosition;

    // Start is called before the first frame update
    void Start()
    {
    }

	public void Show(Rect TextureSize, AudioClip Clip, AudioSource AudioSource) { 
        // The render texture is made once at two thirds of the target rect, then reused. For
        // example, 300×150 gives 200×100 with a 16-bit depth buffer.
        if (Camara.targetTexture == null)
        {
            var texture = new RenderTexture((int)(TextureSize.width / 1.5f), (int)(TextureSize.height / 1.5f), 16);
            Camara.targetTexture = texture;
        }
 
        gameObject.SetActive(true);
        SoundBarsPosition.Init(AudioSource);
        Play(0.0f);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Play(float Time)
    {
        gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
