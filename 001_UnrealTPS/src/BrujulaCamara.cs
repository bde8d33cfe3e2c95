/*
 * Drives a compass display from the yaw of a followed Transform. Each frame, Update turns the
 * needle graphic to that yaw. When the heading, cut to whole degrees, is exactly 0, 90, 180 or
 * 270, it shows a cardinal letter. Otherwise it hides that label and writes a quadrant bearing,
 * with a radial fill that measures the offset from the nearest north or south axis. Nothing is
 * drawn until SetObjeto or the inspector sets Player.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BrujulaCamara : MonoBehaviour
{

    public Transform Agujas;
    public Transform Player;

    public GameObject Info;
    public Text InfoText;
    public Text DireccionText;

    public Image DesviacionNorteSur;

    
    void Update()
    {
        // With no target, Update returns before touching any UI, so the compass keeps whatever it
        // last showed.
        if (Player==null)
        {
            return;
        }
        // The Z angle follows the player's yaw directly, and the fixed 180° about Y turns the
        // needle graphic around, so its visible spin is mirrored compared with a plain Z rotation.
        Agujas.localEulerAngles = new Vector3(0, 180, Player.eulerAngles.y);

        // Headings are cut to whole degrees, so any yaw from 90.0 up to just under 91.0 counts as
        // due east. The N, S and W cases below use the same one-degree window.
        if ((int)Player.eulerAngles.y == 90)
        {
            InfoText.text = "E";
            DireccionText.text = "͌ E";
            // The letter label copies the needle's rotation so it turns together with the dial.
            InfoText.transform.localEulerAngles = Agujas.localEulerAngles;
            Info.SetActive(true);
        }
        else if ((int)Player.eulerAngles.y == 0 || (int)Player.eulerAngles.y == 360)
        {
            InfoText.text = "N";
            DireccionText.text = "͌ N";
            InfoText.transform.localEulerAngles = Agujas.localEulerAngles;
            Info.SetActive(true);
        }
        else if ((int)Player.eulerAngles.y == 180)
        {
            InfoText.text = "S";
            DireccionText.text = "͌ S";
            InfoText.transform.localEulerAngles = Agujas.localEulerAngles;
            Info.SetActive(true);
        }
        else if ((int)Player.eulerAngles.y == 270)
        {
            InfoText.text = "W";
            DireccionText.text = "͌ W";
            InfoText.transform.localEulerAngles = Agujas.localEulerAngles;
            Info.SetActive(true);
        }
        else
        {
            // Only yaws outside the four one-degree cardinal windows get here. The branches below
            // use open intervals, and the boundary values were already handled above.
            Info.SetActive(false);
        

            if (Player.eulerAngles.y > 0 && Player.eulerAngles.y < 90) {
                DireccionText.text = "N "+ Player.eulerAngles.y.ToString("0.0")+"º E";
                DesviacionNorteSur.fillOrigin = 3;
                DesviacionNorteSur.fillClockwise = true;
                DesviacionNorteSur.fillAmount = Player.eulerAngles.y / 360;
            } else if (Player.eulerAngles.y > 90 && Player.eulerAngles.y < 180) {
                // Example: yaw 120 gives 180 - 120 = 60, so the text reads "S 60.0º E" and
                // fillAmount is 60/360 ≈ 0.167, measured from south.
                DireccionText.text = "S " + (180-Player.eulerAngles.y).ToString("0.0") + "º E";
                DesviacionNorteSur.fillOrigin = 1;
                DesviacionNorteSur.fillClockwise = false;
                DesviacionNorteSur.fillAmount = (180 - Player.eulerAngles.y) / 360;
            } else if (Player.eulerAngles.y > 180 && Player.eulerAngles.y < 270) {
                DireccionText.text = "S " + (Player.eulerAngles.y - 180).ToString("0.0") + "º W";
                DesviacionNorteSur.fillOrigin = 1;
                DesviacionNorteSur.fillClockwise = true;
                DesviacionNorteSur.fillAmount = Math.Abs(Player.eulerAngles.y - 180) / 360;
            } else if (Player.eulerAngles.y > 270 && Player.eulerAngles.y < 360) {
                DireccionText.text = "N " + (360-Player.eulerAngles.y).ToString("0.0") + "º W";
                DesviacionNorteSur.fillOrigin = 3;
                DesviacionNorteSur.fillClockwise = false;
                DesviacionNorteSur.fillAmount = (360 - Player.eulerAngles.y) / 360;
            }

        }
    }

    /// <summary>
    /// Sets the transform to follow; Update starts drawing from it on the next frame.
    /// </summary>
    internal void SetObjeto(Transform transform){
        Player = transform;
    }
}
