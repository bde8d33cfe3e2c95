// Stand-in for Unity: UnityEngine.Microphone. No recording device here: devices is empty, Start gives null. With the
// setting PROGRAM_MIC=<name> (environment variable) there is one device of that name (8000..48000 Hz) that "hears" a
// steady 440 Hz tone: Start gives a looping clip holding it, and GetPosition advances with the frames' time, as a
// device's write head does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Microphone
    {
        sealed class Grabacion
        {
            public AudioClip clip;
            public float inicio;
        }

        static readonly Dictionary<string, Grabacion> s_Grabando = new Dictionary<string, Grabacion>();

        // The setting's device, or null.
        static string Dispositivo
        {
            get
            {
                string nombre = Environment.GetEnvironmentVariable("PROGRAM_MIC");
                return string.IsNullOrEmpty(nombre) ? null : nombre;
            }
        }

        public static string[] devices => Dispositivo == null ? new string[0] : new[] { Dispositivo };

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            string dispositivo = Dispositivo;
            if (dispositivo == null || (!string.IsNullOrEmpty(deviceName) && deviceName != dispositivo))
            {
                Debug.LogError("Microphone.Start: no microphone device (" + deviceName + ")");
                return null;
            }
            var clip = AudioClip.Create("Microphone", Math.Max(1, lengthSec) * frequency, 1, frequency, false);
            var tono = new float[clip.samples];
            for (int i = 0; i < tono.Length; i++)
                tono[i] = 0.5f * Mathf.Sin(2f * Mathf.PI * 440f * i / frequency);
            clip.SetData(tono, 0);
            s_Grabando[dispositivo] = new Grabacion { clip = clip, inicio = Time.unscaledTime };
            return clip;
        }

        public static void End(string deviceName)
        {
            s_Grabando.Remove(Nombre(deviceName));
        }

        public static int GetPosition(string deviceName)
        {
            if (!s_Grabando.TryGetValue(Nombre(deviceName), out Grabacion g)) return 0;
            long muestras = (long)((Time.unscaledTime - g.inicio) * g.clip.frequency);
            return (int)(muestras % g.clip.samples);
        }

        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
        {
            bool existe = Dispositivo != null && Nombre(deviceName) == Dispositivo;
            minFreq = existe ? 8000 : 0;
            maxFreq = existe ? 48000 : 0;
        }

        // null or "" names the default device.
        static string Nombre(string deviceName)
        {
            return string.IsNullOrEmpty(deviceName) ? (Dispositivo ?? "") : deviceName;
        }
    }
}
