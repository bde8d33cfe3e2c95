/*
 * Moves a debug marker next to the script block that is running and scrolls the list to it when it
 * is off screen. Setting BoqueController moves it at once, and Update keeps it on that block each
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class DebugCursor_Controller : MonoBehaviour
{
    public List<Image> Imagenes = new List<Image>();

    private BloqueLUA_Controller _BoqueController;
    public BloqueLUA_Controller BoqueController
    {
        get
        {
            return _BoqueController;
        }
        internal set
        {
            _BoqueController = value;
            // Update runs here so the position below is the new block's.
            Update();
            // Gives the scrollbar value for the cursor's depth in Content, e.g. local y -300 in a
            // 1200-high Content gives 0.75.
            var altura = 1 - Mathf.Abs(transform.localPosition.y / Content.sizeDelta.y);

            if (transform.position.y < 0 || transform.position.y > ViewPort.rect.height)
            {
                ScrollBar.value = altura;
            }
        }
    }
    public GameObject Panel;
    public RectTransform ViewPort;
    public RectTransform Content;
    public Scrollbar ScrollBar;

    public void Reset()
    {
        BoqueController = null;
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void SetActive(bool valor)
    {
        // The cursor shows only while the interpreter is debugging, whatever is passed.
        if (valor && LUAPTW_Interprete.DepurandoCodigo)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (_BoqueController && _BoqueController.gameObject.activeInHierarchy)
        {
            // X and z come from the visual script's cursor; only y follows the block's Check
            // element.
            transform.position = new Vector3(LUAPTW_Interprete.LuaControllers.LUAVisualScript.DebugCursor.transform.position.x, _BoqueController.Check.transform.position.y, LUAPTW_Interprete.LuaControllers.LUAVisualScript.DebugCursor.transform.position.z);
            Panel.SetActive(true);
        }
        else
        {
            Panel.SetActive(false);
        }
    }

    internal void SetColor(Color color)
    {
        for (int i = 0; i < Imagenes.Count; i++)
        {
            Imagenes[i].color = color;
        }
    }
}
