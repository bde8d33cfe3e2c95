/*
 * Draws a compass over a target object in world space. Each frame, Update moves the compass to the
 * target and turns the needle from the target's yaw. It also fills an angle arc, prints the yaw in
 * degrees and scales the compass with its distance to the main camera. It then calls
 * UpdateDesviacion, which uses the same cardinal and quadrant logic as BrujulaCamara to fill the
 * direction labels and the deviation fill. The target is read only while Objeto is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BrujulaSobreObjeto : MonoBehaviour {
    /// <summary>
    /// Hides the inherited transform property; Awake fills it so the code below moves this
    /// compass's own Transform.
    /// </summary>
    public Transform transform;
    public Transform Objeto;
    /// <summary>
    /// grafica de la aguja
    /// </summary>
    public Transform Agujas;
    /// <summary>
    /// grafica de arco de angulos
    /// </summary>
    public Image ArcoAngulo;
    /// <summary>
    /// grafica de los grados
    /// </summary>
    public Text GradosInfo;
    public GameObject Info;
    public Text InfoText;
    public Text DireccionText;
    public Image DesviacionNorteSur;

    void Awake()
    {
        // GetComponentInChildren also checks the GameObject itself, so this finds its own
        // Transform.
        transform = gameObject.GetComponentInChildren<Transform>();
    }

    void Update()
    {
        if (Objeto != null)
        {
            transform.position = Objeto.position;

            // The needle turns by the negative yaw about Z, so it spins opposite to the target's
            // rotation.
            Agujas.localEulerAngles = new Vector3(0, 0, -Objeto.eulerAngles.y);

            // Example: yaw 90 fills a quarter of the arc (0.25) and the label reads "90.00º"; the
            // modulo keeps the text within 0 to 360.
            ArcoAngulo.fillAmount = Objeto.eulerAngles.y / 360;
            GradosInfo.text = (Objeto.eulerAngles.y % 360).ToString("0.00") + "º";

            // Scale grows in step with camera distance, e.g. 10 units away gives scale 1.5, so the
            // compass keeps about the same size on screen. This needs a camera tagged MainCamera.
            transform.localScale = Vector3.one * (Vector3.Distance(transform.position, Camera.main.transform.position) * 0.15f);
            UpdateDesviacion();
        }
    }
    /// <summary>
    /// Expects Objeto to be non-null: Update calls this only after that check, and the method uses
    /// Objeto directly.
    /// </summary>
    public void UpdateDesviacion()
    {
        Transform Player = Objeto;

        // Cutting to whole degrees makes each cardinal case a one-degree window; e.g. yaw 270.8
        // shows "W".
        if ((int)Player.eulerAngles.y == 90)
        {
            InfoText.text = "E";
            DireccionText.text = "͌ E";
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
            // For other yaws the bearing is the angle off the nearest north or south axis.
            // Example: yaw 300 gives "N 60.0º W" and fillAmount 60/360 ≈ 0.167.
            Info.SetActive(false);


            if (Player.eulerAngles.y > 0 && Player.eulerAngles.y < 90)
            {
                DireccionText.text = "N " + Player.eulerAngles.y.ToString("0.0") + "º E";
                DesviacionNorteSur.fillOrigin = 3;
                DesviacionNorteSur.fillClockwise = true;
                DesviacionNorteSur.fillAmount = Player.eulerAngles.y / 360;
            }
            else if (Player.eulerAngles.y > 90 && Player.eulerAngles.y < 180)
            {
                DireccionText.text = "S " + (180 - Player.eulerAngles.y).ToString("0.0") + "º E";
                DesviacionNorteSur.fillOrigin = 1;
                DesviacionNorteSur.fillClockwise = false;
                DesviacionNorteSur.fillAmount = (180 - Player.eulerAngles.y) / 360;
            }
            else if (Player.eulerAngles.y > 180 && Player.eulerAngles.y < 270)
            {
                DireccionText.text = "S " + (Player.eulerAngles.y - 180).ToString("0.0") + "º W";
                DesviacionNorteSur.fillOrigin = 1;
                DesviacionNorteSur.fillClockwise = true;
                // Math.Abs leaves the value as it is, since this branch runs only for yaws above
                // 180.
                DesviacionNorteSur.fillAmount = Math.Abs(Player.eulerAngles.y - 180) / 360;
            }
            else if (Player.eulerAngles.y > 270 && Player.eulerAngles.y < 360)
            {
                DireccionText.text = "N " + (360 - Player.eulerAngles.y).ToString("0.0") + "º W";
                DesviacionNorteSur.fillOrigin = 3;
                DesviacionNorteSur.fillClockwise = false;
                DesviacionNorteSur.fillAmount = (360 - Player.eulerAngles.y) / 360;
            }

        }
    }

}
