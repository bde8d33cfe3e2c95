/*
 * Holds per-object settings and a public display name. Assigning Hijo also sets NombrePublico to
 * that object's name. Reading NombrePublico while it is an empty string stores and returns this
 * GameObject's name.
 */
using UnityEngine;

public class CrearAssetFromthisGameObject : MonoBehaviour
{
    public TipoGameObject TipoGameObject= TipoGameObject.AuxCargarAssets;

    public bool VisibleEnFormularioCapas=true, VisibleAlInicio = true,DeshabilitarMeshCollider=true;

    public Transform PlanoEjeLocal;

    /// <summary>
    /// The setter reads value.name, so the assigned object must not be null.
    /// </summary>
    public GameObject Hijo { get {return _hijo; } set { _hijo = value;NombrePublico = _hijo.name; } }
    public GameObject _hijo;

    public string NombrePublico { get {if (_NombrePublico==""){ _NombrePublico = this.gameObject.name; } return _NombrePublico ; } set { _NombrePublico = value; } }
    public string _NombrePublico;


    void Start()
    {
        
    }

    
}
