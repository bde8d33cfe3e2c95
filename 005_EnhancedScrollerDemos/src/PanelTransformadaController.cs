/*
 * Stores the DrawPoligonPTW_Controller and the transform kind for its X, Y and Z input fields.
 * Init saves both and then calls ToForm, whose body is empty.
 */
using UnityEngine;
using UnityEngine.UI;



public class PanelTransformadaController : MonoBehaviour
{

    public DrawPoligonPTW_Controller Objeto;


    public InputField X;
    public InputField Y;
    public InputField Z;
    public TipoTransformada TipoTransformada;



    public void Init(DrawPoligonPTW_Controller Objeto, TipoTransformada TipoTransformada)
    {

        this.Objeto = Objeto;
        this.TipoTransformada = TipoTransformada;

        ToForm();
    }


    public void ToForm()
    {  


    }
}
