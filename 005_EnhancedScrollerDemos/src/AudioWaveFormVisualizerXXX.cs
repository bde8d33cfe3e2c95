/*
 * Renders a whole AudioClip as a waveform texture on a RawImage. Dibujar sizes the sample buffer
 * to the clip and builds a texture filled with the background colour. It then calls GetCurWave,
 * which reads every interleaved sample, plots one pixel for each and uploads the result.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(RawImage))]
public class AudioWaveFormVisualizerXXX : MonoBehaviour
{
    public RawImage rawimage;
    public AudioSource MusicPlayer;

    private Color[] blank;
    public Texture2D texture;
    public int width = 500;
    public int height = 100;
    public Color backgroundColor = Color.black;
    public Color waveformColor = Color.green;
    public int size = 1024 * 2;
    private float[] samples;

    public void Dibujar()
    {
        // Sample count times channel count, e.g. 44100 per channel with 2 channels gives 88200
        // interleaved values to read and plot.
        size = (this.MusicPlayer.clip.samples) * this.MusicPlayer.clip.channels;
        this.samples = new float[size];

        this.texture = new Texture2D(this.width, this.height);
        this.GetComponent<RawImage>().texture = this.texture;
        this.rawimage.texture = this.texture;
        // One background colour per pixel, kept for clearing the texture before each plot.
        this.blank = new Color[this.width * this.height];

        for (int i = 0; i < this.blank.Length; i++)
        {
            this.blank[i] = this.backgroundColor;
        }

        this.texture.SetPixels(this.blank, 0);
        GetCurWave();
    }


    void GetCurWave()
    {
        this.texture.SetPixels(this.blank, 0);
        this.MusicPlayer.clip.GetData(this.samples, 0);
        for (var index = 0; index < this.size; index++)
        {
            // x spreads the sample indices across the width, using long arithmetic so width*index
            // cannot overflow int; y maps amplitude -1..1 onto 0..height, so a zero sample lands
            // at row height/2.
            this.texture.SetPixel((int)((long)width * index / size), (int)((height * (samples[index] + 1.0f) / 2)), waveformColor);
        }

        this.texture.Apply();
    }
}
