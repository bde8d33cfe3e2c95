/*
 * Draws audio for inspection. Update plots the live listener spectrum as debug lines every frame.
 * DibujarOnda reads the clip captured in Start and paints one vertical amplitude bar per column
 * into a new texture on this object's RawImage, so Start must run first. Dibujar only delegates to
 * the linked AudioWaveFormVisualizerXXX.
 */
using UnityEngine;
using UnityEngine.UI;

//https://answers.unity.com/questions/1527200/visualise-audio-waveform.html

[RequireComponent(typeof(AudioSource))]
public class DrawSoundCurve : MonoBehaviour
{
    public Vector2 texSize = new Vector2(2400, 400);
    public AudioSource AudioSource;
    AudioClip Sonido;
    int lines = 20;
    public AudioWaveFormVisualizerXXX AudioWaveForm;

    // Update is called once per frame
    void Update()
    {
        float[] spectrum = new float[256];
        // 256 bins from channel 0 of everything reaching the listener; GetSpectrumData requires a
        // power-of-two array length.
        AudioListener.GetSpectrumData(spectrum, 0, FFTWindow.Rectangular);

        // Four plots, kept apart by y and z offsets: linear, log amplitude, log frequency, and log
        // on both axes.
        for (int i = 1; i < spectrum.Length - 1; i++)
        {
            Debug.DrawLine(new Vector3(i - 1, spectrum[i] + 10, 0), new Vector3(i, spectrum[i + 1] + 10, 0), Color.red);
            Debug.DrawLine(new Vector3(i - 1, Mathf.Log(spectrum[i - 1]) + 10, 2), new Vector3(i, Mathf.Log(spectrum[i]) + 10, 2), Color.cyan);
            Debug.DrawLine(new Vector3(Mathf.Log(i - 1), spectrum[i - 1] - 10, 1), new Vector3(Mathf.Log(i), spectrum[i] - 10, 1), Color.green);
            Debug.DrawLine(new Vector3(Mathf.Log(i - 1), Mathf.Log(spectrum[i - 1]), 3), new Vector3(Mathf.Log(i), Mathf.Log(spectrum[i]), 3), Color.blue);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        this.AudioSource = this.GetComponent<AudioSource>();
        this.Sonido = this.AudioSource.clip;
    }

    public void Dibujar() {
        this.AudioWaveForm.Dibujar();
    }

    public void DibujarOnda()
    {
        float[] data = new float[Sonido.samples];


        Sonido.LoadAudioData();
        Sonido.GetData(data, 0);

        Texture2D tex = new Texture2D((int)texSize.x, (int)texSize.y);
        this.GetComponent<RawImage>().texture = tex;

        // Every s-th sample becomes one column, at least every 10th; s grows with the clip so the columns fit the texture width.
        int s = Mathf.Max(10, Mathf.CeilToInt(data.Length / texSize.x));
        int x = 0;
        for (int n = 0; n < data.Length; n = n + s)
        {
            // Each column shows a single sampled value, not the peak of the block that is skipped
            // over.
            this.DrawAmplitud(tex, x, data[n]);
            x++;
        }
        tex.Apply();
    }

    private void DrawAmplitud(Texture2D tex, int x, float Amplitud)
    {
        int y1, y2;

        // Bar half-height is |amplitude| times a quarter of the texture height; a full-scale 1.0
        // on a 400-pixel texture reaches 100 rows above and 100 below the middle row 200.
        int valor = (int)((Mathf.Abs(Amplitud)) * (texSize.y / 4f));

        y1 = (int)((texSize.y / 2f) + valor);
        y2 = (int)((texSize.y / 2f) - valor);

        DrawLine(tex, x, y1, x, y2, new Color(0, 0, 0, 1));
    }

    /// <summary>
    /// Bresenham line from (x2,y2) toward (x1,y1), using doubled deltas as integer error terms; it
    /// steps along the longer axis and stops one pixel short, so (x1,y1) itself is never plotted.
    /// </summary>
    private void DrawLine(Texture2D tex, int x1, int y1, int x2, int y2, Color col)
    {
        int dy = y1 - y2;
        int dx = x1 - x2;
        int stepy, stepx;
        if (dy < 0) { dy = -dy; stepy = -1; } else { stepy = 1; }
        if (dx < 0) { dx = -dx; stepx = -1; } else { stepx = 1; }
        dy <<= 1;
        dx <<= 1;

        float fraction = 0;
        tex.SetPixel(x2, y2, col);
        if (dx > dy)
        {
            fraction = dy - (dx >> 1);
            while (Mathf.Abs(x2 - x1) > 1)
            {
                if (fraction >= 0)
                {
                    y2 += stepy;
                    fraction -= dx;
                }
                x2 += stepx;
                fraction += dy;
                tex.SetPixel(x2, y2, col);
            }
        }
        else
        {
            fraction = dx - (dy >> 1);
            while (Mathf.Abs(y2 - y1) > 1)
            {
                if (fraction >= 0)
                {
                    x2 += stepx;
                    fraction -= dy;
                }
                y2 += stepy;
                fraction += dx;
                tex.SetPixel(x2, y2, col);
            }
        }
    }
}
