// Stand-in for FMETP STREAM (namespace FMETP): GameViewEncoder, the screen/desktop JPG stream encoder
// (with the author's Calidad/ObligaraProcesar/TextureCursor fields). Plain: no screen is captured, so
// FotoGramaCodificadoenJPG is raised only by whoever invokes it. Written from the scripts' calls.
using UnityEngine;
using UnityEngine.Events;

namespace FMETP
{
    public enum FMDesktopDisplayID
    {
        Display1,
        Display2,
        Display3,
        Display4,
    }

    public class GameViewEncoder : MonoBehaviour
    {
        /// <summary>Raised with each encoded JPG frame.</summary>
        public UnityEvent<byte[]> FotoGramaCodificadoenJPG = new UnityEvent<byte[]>();
        public float Calidad = 40f;
        public bool ObligaraProcesar;
        public FMDesktopDisplayID FMDesktopTargetDisplay;
        public Texture2D TextureCursor;
        private bool encoding;

        public void StartAll()
        {
            encoding = true;
        }

        /// <summary>Stops and forgets the encoder's state.</summary>
        public void Reset()
        {
            encoding = false;
            ObligaraProcesar = false;
        }

        public void StopAll()
        {
            encoding = false;
        }
    }
}
