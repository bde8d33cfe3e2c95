/*
 * Fills a track caption from a TrackPTW: the label shows the index, the decoded song title and the
 * mm:ss length, and the left and right move buttons are hidden at the ends of the list. Enabled
 * switches the caption between the play and idle colours.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class CaptionTrackController : MonoBehaviour
{
    public Image Caption;
    public Text Label;
	public Color ColorNoPlay;
	public Color ColorPlay;

	public GameObject MoveLeft;
	public GameObject MoveRight;

    public void UdateCaption(TrackPTW Track)
    {
        NumberFormatInfo Formato = CultureInfo.InvariantCulture.NumberFormat;

        // Length in seconds split into whole minutes and the remaining seconds; 125 is shown as
        // 02:05.
        float minutos = Track.Segundos / 60;
        float segundos = Track.Segundos % 60;

        string StrTiempo = ((int)minutos).ToString("00") + ":" + ((int)segundos).ToString("00");
        try
        {
            string StrInfo = Track.Cancion.name.FicheroSinextension();
            // Keeps the part of the file name before the first '-' and passes it through
            // Decode64toString; if anything in this chain throws, the catch shows the raw clip
            // name instead.
            this.Label.text = "#" + Track.Index + ": '" + StrInfo.Split("----".ToCharArray())[0].Decode64toString() + "' :: " + StrTiempo;
        }
        catch (System.Exception)
        {
            this.Label.text = "#" + Track.Index + ": '" + Track.Cancion.name + "' :: " + StrTiempo;
        }

		if (Track.EsPrimero())
		{
			this.MoveLeft.SetActive(false);
		}
		else
		{
			this.MoveLeft.SetActive(true);
		}

		if (Track.EsUltimo())
		{
			this.MoveRight.SetActive(false);
		}
		else
		{
			this.MoveRight.SetActive(true);
		}
	}


	public void Enabled(bool value)
    {
        if (value) {
            this.Caption.color = this.ColorPlay;
        } else {
            this.Caption.color = this.ColorNoPlay;
        }
    }
}
