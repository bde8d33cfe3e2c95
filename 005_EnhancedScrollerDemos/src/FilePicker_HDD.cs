/*
 * Represents a drive or shortcut button in the file picker. Setting Path updates the label and
 * tooltip, and AccesoDirecto shows or hides the remove-shortcut button. Clicks forward the path,
 * or this button itself, to Panel_W_filePicker.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilePicker_HDD : MonoBehaviour
{
    public float Ancho = 100;
    [SerializeField]
    private string _path;
    public FilePicker_UI Panel_W_filePicker;
    public Text Nombre;

    public string Path
    {
        get
        {
            return _path;
        }

        // The setter writes to Nombre and ToolTip, so both must be assigned before Path is set.
        set
        {
            _path = value;
            Nombre.text =  value;
            ToolTip.TextoToolTip = value;
        }
    }

    public Button EliminarAccesoDirecto;

    public ToolTipBlack ToolTip;
    private bool _AccesoDirecto;

    internal bool AccesoDirecto
    {
        get
        {
            return _AccesoDirecto;
        }

        set
        {
            _AccesoDirecto = value;
            EliminarAccesoDirecto.gameObject.SetActive(_AccesoDirecto);
        }
    }

    public void Click()
    {
        Panel_W_filePicker.HDDSeleccionado(Path);
    }
    /// <summary>
    /// Passes this component rather than its path, so the panel can act on the button itself.
    /// </summary>
    public void EliminarAccesoDirecto_Click()
    {
        Panel_W_filePicker.EliminarAccesoDirecto(this);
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
