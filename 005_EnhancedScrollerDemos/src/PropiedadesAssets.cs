using System;
using UnityEngine;

/// <summary>
/// Contiedene tods los controladores de griuppo de propiedades
/// por ejemplo tenemos la el formulario de pos,rot, escala, alineacion que esta en la clase FormularioMainPos
///de manera que los formularios son las opciones donde el usuario puede encontrar y tocar las propiedades
/// </summary>

[Serializable]
public class PropiedadesAssets
{

    [SerializeField]
    // nombre de las propiedades
    public string Nombre;
    [SerializeField]
    public TipoPropiedadObjeto TipoPropiedad = TipoPropiedadObjeto.nulo;
    /// <summary>
    /// Refenrecia al Gui3D de las opciones para un asset
    /// por ejemplo si el asset es de tipo camara, referenciaarimso al prefab que contine el panel para establecer los valores de la camara static, lerp, spline
    /// </summary>
    [SerializeField]
    public GameObject FormularioOpcionesObjeto3D;
    /// <summary>
    /// Referencia apuntando hacia el prefab del formulario que instanciaria resticto a un asset,
    /// por ejemplo: el prefab FormularioMainPos que contiene el panel de configuracion de pos,rot, escala y alineacion,
    ///  es en el momento de seleccionar el objeto donde se instancia este prefad dinamicamente
    /// </summary>
    [SerializeField]
    public PropiedadesFormularioController FormularioMain;
    /// <summary>
    /// Formulario propio de los poros en caso que sea necesario
    /// </summary>
    [SerializeField]
    public PropiedadesFormularioController FormularioPrefab;
    /// <summary>
    /// Contiene el Color de las opciones para lo Prop actual
    /// </summary>
    [SerializeField]
    public Color ColorPropiedad = Color.black;
    /// <summary>
    /// Indica si el formulario dispone ded scrolrect objeto 2d que empaqueta todos los botones del formulario para poder hacer scrool por las diferentes opciones, como es en el caso de los bipedos,layers, spotlight, pointlight, arealight, particulas
    /// <para/>Esto se debe a que el numero de opciones es muy grande, de manera que se implementa una scrollrect para empaquetar todas las opciones
    /// <para/>Existen Formularios que no hacen uso de la scrolrect, como por ejemplo la transparencia o la emision
    /// </summary>
    public bool ScrollRectOpcionesActivo = true;
    /// <summary>
    /// Whether this property group can be edited with several objects selected at once.
    /// </summary>
    public bool MultiSeleccionable = false;


    /// <summary>
    /// The form is created from the prefab only once; later calls reuse the existing instance.
    /// </summary>
    public bool InstanciarFormularioPrefab(GameObject ContentFormularios)
    {
        // Si es null el objeto del formulario, las instanciamos
        if (FormularioMain == null && FormularioPrefab != null)
        {
            // The instance is parented to the given container and its controller is found among
            // its children, including inactive ones.
            FormularioMain = UnityEngine.Object.Instantiate(FormularioPrefab.gameObject
                , ContentFormularios.transform)
                .GetComponentInChildren<PropiedadesFormularioController>(true);
            return true;
        }
        // Returns false when neither an instance nor a prefab exists, so callers know there is no
        // form to show.
        return (FormularioMain != null);

    }

    /// <summary>
    /// Each part is hidden only when it exists, because an asset may have only one of the two
    /// forms.
    /// </summary>
    internal void OcultarTodo()
    {
        if (this.FormularioMain)
            this.FormularioMain.Hide();
        if (this.FormularioOpcionesObjeto3D)
            this.FormularioOpcionesObjeto3D.SetActive(false);

    }
}
