// Stand-in for Unity (internal): the magnitude spectrum behind AudioSource/AudioListener.GetSpectrumData
// (window, radix-2 FFT, |X| scaled so a full-scale sine gives about 0.5 in its bin).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Turns the time samples into a magnitude spectrum: Compute weights each sample by the chosen
    /// window, runs the in-place radix-2 Fft (bit-reversal reorder, then butterflies), and divides
    /// each bin's magnitude by the window's sum. An input length under two or not a power of two
    /// clears the spectrum instead.
    /// </summary>
    internal static class AudioSpectrum
    {
        /// <summary>input: 2*N time samples; spectrum: N bins (N a power of two, 64..8192 in Unity).</summary>
        internal static void Compute(float[] input, float[] spectrum, FFTWindow window)
        {
            int n = input.Length;
            if (n < 2 || (n & (n - 1)) != 0)
            {
                Array.Clear(spectrum, 0, spectrum.Length);
                return;
            }
            double[] re = new double[n];
            double[] im = new double[n];
            double wsum = 0;
            for (int i = 0; i < n; i++)
            {
                double w = Window(window, i, n);
                wsum += w;
                re[i] = input[i] * w;
            }
            Fft(re, im);
            double scale = wsum > 0 ? 1.0 / wsum : 1.0 / n;
            for (int k = 0; k < spectrum.Length; k++)
            {
                if (k >= n / 2 + 1) { spectrum[k] = 0f; continue; }
                spectrum[k] = (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) * scale);
            }
        }

        static double Window(FFTWindow w, int i, int n)
        {
            double x = (double)i / (n - 1);
            switch (w)
            {
                case FFTWindow.Triangle: return 1.0 - Math.Abs(2.0 * x - 1.0);
                case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(2 * Math.PI * x);
                case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(2 * Math.PI * x);
                case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(2 * Math.PI * x) + 0.08 * Math.Cos(4 * Math.PI * x);
                case FFTWindow.BlackmanHarris:
                    return 0.35875 - 0.48829 * Math.Cos(2 * Math.PI * x) + 0.14128 * Math.Cos(4 * Math.PI * x) - 0.01168 * Math.Cos(6 * Math.PI * x);
                default: return 1.0;
            }
        }

        static void Fft(double[] re, double[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    (re[i], re[j]) = (re[j], re[i]);
                    (im[i], im[j]) = (im[j], im[i]);
                }
            }
            for (int len = 2; len <= n; len <<= 1)
            {
                double ang = -2 * Math.PI / len;
                double wr = Math.Cos(ang), wi = Math.Sin(ang);
                for (int i = 0; i < n; i += len)
                {
                    double cr = 1, ci = 0;
                    for (int k = 0; k < len / 2; k++)
                    {
                        int a = i + k, b = i + k + len / 2;
                        double tr = re[b] * cr - im[b] * ci;
                        double ti = re[b] * ci + im[b] * cr;
                        re[b] = re[a] - tr; im[b] = im[a] - ti;
                        re[a] += tr; im[a] += ti;
                        double ncr = cr * wr - ci * wi;
                        ci = cr * wi + ci * wr;
                        cr = ncr;
                    }
                }
            }
        }
    }
}
