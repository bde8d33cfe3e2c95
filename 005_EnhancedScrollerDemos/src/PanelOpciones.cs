/*
 * Main options panel: it switches between play mode and edit mode, exports the city as XML, and
 * turns the sun light with a slider. Awake sets up the CScape options panel and the clouds panel.
 * Play_Click and Update together decide the cursor state and the global edit-mode flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UIWidgets;

public class PanelOpciones : MonoBehaviour
{
    public CScapePTW CScape;
    public Slider Sol;
    public Transform Luz;
    public PanelOpcionesCScape PanelOpcionesCScape;
    public GameObject FromXML;
    public Toggle Play;
    public GameObject Shadow;
    public Camera MainCamara;
    public PanelOpcionesMasiveClouds CloudsOpciones;
    public CieloMassiveCloudsController CloudsController;

    void Awake()
    {
        // The FromXML object is shown only after an export has filled XML.
        if ( XML  == "")
        {
            FromXML.SetActive(false);
        }
        PanelOpcionesCScape.Init(CScape);
        CloudsOpciones.Init(CloudsController);
    }

    public  void Update()
    {
        // Keys are checked only in play mode. Escape turns the Play toggle off, which returns to
        // edit mode.
        if (Play.isOn)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Play.isOn = false;
            }
            if (Input.GetKeyDown(KeyCode.M))
            {
                InputPTW.CursorSwich();
            }
        }
    }

    public void Play_Click()
    {
        // In play mode, the cursor is released and editing is turned off. The active building and
        // neighbourhood are also deselected, so they do not stay highlighted.
        if (Play.isOn)
        {
            InputPTW.CursorDesactivar();
            global::CScape.BuildingModifier.ModoEdicion = false;
            if (this.CScape.EdificioActivo != null)
            {
                CScape.EdificioActivo.Seleccionado = false;
            }
            if (this.CScape.BarrioActivo != null)
            {
                CScape.BarrioActivo.Seleccionado = false;
            }
            Sol.Select();
        }
        else
        {
            
            CursorPTW.visible = true;
            InputPTW.CursorActivar();
            global::CScape.BuildingModifier.ModoEdicion = true;
        }
        // The Shadow object is moved to the camera position in both modes.
        Shadow.transform.position = MainCamara.transform.position;
    }

    public string XML = "";
    public void ToXML_Click()
    {
        XML = CScape.ToXML().ToString();
        FromXML.SetActive(true);
    }

    public void FromXML_Click()
    {
    }

    public void Sol_Change()
    {
        // The slider value is used directly as the light's X rotation in degrees.
        Luz.localEulerAngles = new Vector3(Sol.value, 0, 0);
    }
}
