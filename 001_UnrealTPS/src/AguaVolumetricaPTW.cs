/*
 * Manages one water volume in the scene. On first wake it finds its child water volume and mesh
 * collider, and builds a property set from the child renderer's material. Whenever that set raises
 * its material-changed event, it reapplies the wave data and visibility. Start registers the
 * instance as the sea when esMar is set, Duplicar clones it as a new lagoon registered with
 * EnviromentPTW, and OnDestroy unregisters it. Physics steps arrive through FixedUpdatePTW, and
 * ToXML/FromXML save and load both flags and the property set.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.Rendering;


public class AguaVolumetricaPTW : MonoBehaviour
{
    public MeshFilter Plane;
    public AguaVolumetricaPropiedades AguaVolumetricaPropiedades;
    public bool esMar;
    public bool EsAguaRedonda;

    public AudioClip SalirSound;
    public AudioClip EntrarSound;
    public AudioClip BucearSound;
    public AudioClip FlotarSound;


    public AguaMeshCollider AguaMeshCollider;
    public bool Visible { get {return gameObject.activeInHierarchy; }
        set { gameObject.SetActive(value); }
    }
    [HideInInspector]  public LuxWater_WaterVolumePTW luxWater_WaterVolume;
    public long AssetID;
    bool Inicializado;

    private void Awake()
    {
        AwakeInt();
    }
    /// <summary>
    /// The Inicializado guard makes this run once, whether it is reached from Awake or from ToXML.
    /// A second run would replace the property set and subscribe the handler again.
    /// </summary>
    public void AwakeInt()
    {
        if (!Inicializado)
        {
            Inicializado = true;

            luxWater_WaterVolume = GetComponentInChildren<LuxWater_WaterVolumePTW>(true);

            // A collider assigned in the Inspector is kept; the children, inactive ones included,
            // are searched only when it is null.
            if (AguaMeshCollider == null)
            {
                AguaMeshCollider = GetComponentInChildren<AguaMeshCollider>(true);
            }
            AguaVolumetricaPropiedades = new AguaVolumetricaPropiedades();
            AguaVolumetricaPropiedades.GameObject = gameObject;
            AguaVolumetricaPropiedades.FromMaterial(GetComponentInChildren<MeshRenderer>(true), esMar);

            AguaVolumetricaPropiedades.CambiadaPropiedadMaterialEvent += AguaVolumetricaPropiedades_CambiadaPropiedadMaterialEvent;
        }
    }

    /// <summary>
    /// Needs AguaMeshCollider to be set, because it is dereferenced without a check; the Visible
    /// property then shows or hides the whole object.
    /// </summary>
    private void AguaVolumetricaPropiedades_CambiadaPropiedadMaterialEvent()
    {
        AguaMeshCollider.UpdateWave(AguaVolumetricaPropiedades.Mat); ;
        gameObject.SetActive(AguaVolumetricaPropiedades.Visible); ;

    }


    public void Start()
    {
        if (esMar)
        {
            EnviromentPTW.Mar=this;
        }
    }


    internal void OnTriggerEnterPTW(Camera Cam)
    {
        luxWater_WaterVolume.waterrendermanager.EnteredWaterVolume((LuxWater.LuxWater_WaterVolume)luxWater_WaterVolume, luxWater_WaterVolume.ID,Cam);
    }

    internal void OnTriggerExitPTW(Collider other, Camera Cam)
    {
        luxWater_WaterVolume.OnTriggerExitPTW(other, Cam);
    }

    public GameObject Duplicar(Vector3 posicion, Vector3 Size,long AssetID)
    {
        GameObject Item = Instantiate(gameObject);
        // Size is multiplied by 10, so a Size of (1,1,1) gives a local scale of (10,10,10).
        Item.transform.localScale = Size*10;
        Item.transform.position = posicion;

        string NombreFull = gameObject.name;

        // The name keeps the text before the first underscore and appends the lagoon count read
        // before AddLaguna. For example, cloning "Laguna_3" while the count is 5 gives "Laguna_5".
        Item.name = NombreFull.Split("_".ToCharArray())[0] + "_" + EnviromentPTW.LagunasCount;


        AguaVolumetricaPTW MeshNuevo = Item.GetComponentInChildren<AguaVolumetricaPTW>(true);
        MeshNuevo.AssetID = AssetID;


        EnviromentPTW.AddLaguna(MeshNuevo);
        return (Item);
    }
    private void OnDestroy()
    {
        EnviromentPTW.RemoveLaguna(this);
    }




    /// <summary>
    /// Setting the level also moves the object to x=0 and z=0, discarding its horizontal position.
    /// </summary>
    internal float NivelMar
    {
        get { return transform.position.y; }
        set { transform.position = new Vector3(0, value, 0); }
    }

    public Material MaterialAgua { get { return gameObject.GetComponent<MeshRenderer>().sharedMaterial; } }

    #region IMPTW
    /// <summary>
    /// Collider updates are skipped while the object is inactive or has no collider.
    /// </summary>
    public void FixedUpdatePTW()
    {
        if (Visible && AguaMeshCollider)
        {
            AguaMeshCollider.FixedUpdatePTW();
       
        }

    }


    #endregion




    #region XML

    /// <summary>
    /// AwakeInt is called when the property set is missing, so an object that has not yet woken
    /// still writes its material values.
    /// </summary>
    public StringBuilder ToXML()
    {
        if (AguaVolumetricaPropiedades==null)
        {
            AwakeInt();
        }


       
        PTW_XML XML = new PTW_XML();
        XML.CrearNodo("esMar", esMar);
        XML.CrearNodo("EsAguaRedonda", EsAguaRedonda);
        XML.CrearNodo("AguaVolumetricaPropiedades", AguaVolumetricaPropiedades.ToXML());
      
        return XML.CrearNodoFinal("AguaVolumetricaPTW", XML.XML);
    }
    /// <summary>
    /// Requires the property set created by AwakeInt. After loading it, the stored Visible flag is
    /// applied to the object.
    /// </summary>
    public void FromXML(string xml)
    {
        PTW_XML XML = new PTW_XML(xml);
        esMar = XML.Nodo("esMar").ToBool();
        EsAguaRedonda = XML.Nodo("EsAguaRedonda").ToBool();

        AguaVolumetricaPropiedades.FromXML(XML.Nodo("AguaVolumetricaPropiedades"));
        gameObject.SetActive(AguaVolumetricaPropiedades.Visible);



    }
    #endregion



}
