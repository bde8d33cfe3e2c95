/*
 * Button on a track that steps the track's sound-transition type to the next one and shows the
 * matching icon. The sprite list is indexed by the numeric value of the transition Type, so it
 * needs one sprite per type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FXBotonController : MonoBehaviour
{
    public Image Icono;
    public List<Sprite> SpritesFXBoton = new List<Sprite>();
    TrackPTW _track;
    /// <summary>
    /// Setting the track swaps the icon at once, so the sprites must be assigned first; Init keeps
    /// that order.
    /// </summary>
    public TrackPTW Track
    {
        get { return _track; }
        set
        {
            _track = value;
            Icono.sprite = SpritesFXBoton[(int)_track.SoundTransition.Type];
        }
    }

    public void FXBoton_Click()
    {

        Track.SoundTransition.SiguienteTipo();
        Icono.sprite = SpritesFXBoton[(int)Track.SoundTransition.Type];
        // Needs the model's back-link to its view, set by AsociarTracks, to re-apply the song
        // start.
        Track.WaveSoundTrackPTWController.InicioCancion_Click(true);
    }
    public void Init(List<Sprite> SpritesFXBoton, TrackPTW Track)
    {
        this.SpritesFXBoton = SpritesFXBoton;
        this.Track = Track;
    }
    // Start is called before the first frame update
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {

    }
}
