/*
 * Drives one row of a ComboBoxPTW list. Init binds the row to a ComboItemData and its owning box,
 * shows or hides the rename and delete buttons, and sets the label. The rename button opens the
 * input field with the current text. Confirming writes the new text to the data and label and
 * notifies the box, while cancelling only hides the field. Delete clicks are forwarded to the box,
 * and the Seleccionado setter applies the selection colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTemplateComboboxPTW_Controller : MonoBehaviour
{
    public ComboItemData ComboItemData;
    internal ComboBoxPTW ComboBoxPTW;
    public InputField Inputfield;
    public bool CambiarNombre;
    public bool BorrarElemento;
    public Text Label;
    public Button CambiarNombreBoton;
    public Button BorrarElementoBoton;
    public Image Fondo;

    public Color ColorNormal;
    public Color ColorSeleccionado;
    public Color ColorTextoNormal;
    public Color ColorTextoSeleccionado;
    [SerializeField]
    bool _seleccionado = false;
    public bool Seleccionado
    {
        get
        {
            return _seleccionado;
        }
        set
        {
            _seleccionado = value;
            // The setter recolours the background and label immediately, so Fondo and Label must
            // be assigned before any set, including the one at the start of Init.
            Fondo.color = value ? ColorSeleccionado : ColorNormal;
            Label.color = value ? ColorTextoSeleccionado : ColorTextoNormal;
        }
    }

    public void CambiarNombre_OK()
    {
        // PublicText is updated before NombreCambiado is called, so the box receives data that
        // already holds the new name.
        ComboItemData.PublicText= Inputfield.text;
        Label.text = ComboItemData.PublicText;
        ComboBoxPTW.NombreCambiado(ComboItemData, ComboItemData.PublicText);
        Inputfield.gameObject.SetActive(false);
    }

    public void BorrarElementoBoton_Click()
    {
        ComboBoxPTW.BorrarElementoBoton_Click(ComboItemData);
    }

    public void CambiarNombre_Cancel()
    {
        Inputfield.gameObject.SetActive(false);

    }

    public void CambiarNombreBoton_Click()
    {
        Inputfield.text = ComboItemData.PublicText;
        Inputfield.gameObject.SetActive(true);

    }

    public void Init(ComboItemData ComboItemData, ComboBoxPTW ComboBoxPTW, bool CambiarNombre, bool Seleccionado, bool BorrarElemento)
    {
        this.Seleccionado = Seleccionado;
        this.CambiarNombre = CambiarNombre;
        this.BorrarElemento = BorrarElemento;
        this.ComboBoxPTW = ComboBoxPTW;
        this.ComboItemData = ComboItemData;
        // The input field always starts hidden and appears only after CambiarNombreBoton_Click.
        Inputfield.gameObject.SetActive(false);
        CambiarNombreBoton.gameObject.SetActive(CambiarNombre);
        BorrarElementoBoton.gameObject.SetActive(BorrarElemento);
        Label.text = ComboItemData.PublicText;

    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    internal void Show()
    {
        gameObject.SetActive(true);
    }

    internal void Hide()
    {
        gameObject.SetActive(false);
    }

    internal void SetActive(bool v)
    {
        this.gameObject.SetActive(v);
    }
}
