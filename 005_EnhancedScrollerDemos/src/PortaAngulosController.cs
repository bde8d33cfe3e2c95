/*
 * Shows helper markers around a sphere and snaps points to them. The markers form either a ring of
 * evenly spaced angle markers or a flat 20 by 20 grid. Awake clones Spheraitem into 360 /
 * IncrementoAngulos markers in the list Angulos and hides the panel. CrearPortaangulos places the
 * markers in a ring by stepping CentroRotacion round one angle at a time. CrearPlano2D grows the
 * list to 400 markers and lays out the grid. SelectNearVertex and the Plano2D flag depend on which
 * of the two layouts was built last.
 */
using System.Collections.Generic;



using UnityEngine;
using TMPro;

public class PortaAngulosController : MonoBehaviour
{
    /// <summary>
    /// With the default of 10 there are 36 markers. The division is integer, so 7 gives 51 markers,
    /// and 0 makes Awake throw a divide-by-zero.
    /// </summary>
    public int IncrementoAngulos=10;
    int ElementosTotales = 360;
    public List<GameObject> Angulos = new List<GameObject>();
    public Transform AlingObjectASphera;
    /// <summary>
    /// In grid mode the panel is detached while the sphere is scaled, so the grid keeps its world
    /// size. In both modes it is then put back under the sphere.
    /// </summary>
    public Vector3 AlingObjectASpheratransformlocalScale
    {
        set
        {
            if(Plano2D)
            transform.SetParent(null);            
            AlingObjectASphera.transform.localScale = value;
            transform.SetParent(AlingObjectASphera.transform);

        }
    }
    public GameObject Spheraitem;
    public GameObject PPA;
    public GameObject EfectoFX;
    public GameObject CentroRotacion;

    public TextMeshPro GradosAngulo;
    public bool Plano2D = false;
    void Awake()
    {
        // Spheraitem itself is marker 0, so 35 clones are added for the default of 36 markers.
        ElementosTotales = 360 / IncrementoAngulos;
        Angulos.Add(Spheraitem);
        for (int i = 1; i < ElementosTotales; i++)
        {
            GameObject g = ObjectPTW.Instantiate(Spheraitem, Spheraitem.transform.parent);
            Angulos.Add(g);
        }

        gameObject.SetActive(false);
    }


    public void CrearPortaangulos(Vector3 Centro, float Radio, PlanoRotacion PlanoRotacion)
    {
        CentroRotacion.SetActive(true);
        Plano2D = false;
        ElementosTotales = 360 / IncrementoAngulos;
        // If the list is still empty, Awake is run again to build the markers.
        if (Angulos.Count == 0)
        {
            Awake();
        }

        Vector3 Vauelta;
        // 360 / 36 gives a 10-degree step; the division is done on ints before the result is
        // stored as a float.
        float Intervalo36 = 360 / ElementosTotales;

        switch (PlanoRotacion)
        {
            case PlanoRotacion.X:
                Vauelta = new Vector3(Intervalo36, 0, 0);
                break;
            case PlanoRotacion.Y:
                Vauelta = new Vector3(0, Intervalo36, 0);
                break;
            case PlanoRotacion.Z:
                Vauelta = new Vector3(0, 0, Intervalo36);

                break;
            default:
                Vauelta = new Vector3(0, Intervalo36, 0);
                break;
        }

        for (int i = 0; i < ElementosTotales; i++)
        {
            // The marker itself, so it stays under the centre, and the centre's later turns carry
            // it round the ring.
            Transform AngulosParent = Angulos[i].transform;
            Angulos[i].transform.SetParent(CentroRotacion.transform);
            Angulos[i].transform.localPosition = Vector3.zero;
            // Pushes the marker Radio units forward, along this panel's forward axis.
            Angulos[i].transform.Translate(Vector3.forward * Radio, transform);

            // Turning the centre by one step after each marker spaces consecutive markers one step
            // apart round the ring.
            CentroRotacion.transform.Rotate(Vauelta);
            Angulos[i].transform.SetParent(AngulosParent);
            Angulos[i].SetActive(true);
        }

        // Extra markers left from an earlier grid layout are hidden.
        for (int i = ElementosTotales; i < Angulos.Count; i++)
        {
            Angulos[i].SetActive(false);
        }
    }

    public void CrearPlano2D(Vector3 Centro,  PlanoRotacion PlanoRotacion)
    {
        transform.SetParent(null);
        // The Centro argument is ignored and replaced by the sphere's position.
        Centro = AlingObjectASphera.position;
        Plano2D = true;
        if (Angulos.Count == 0)
        {
            Awake();
        }
        GradosAngulo.text = "";


        int x = 0;
        ElementosTotales = 4*100;
        // The list only grows, so later rings leave the extra markers in place and hidden.
        while (Angulos.Count < ElementosTotales)
        {
            Angulos.Add(ObjectPTW.Instantiate(Spheraitem, Spheraitem.transform.parent));
        }
        // Unit spacing from -10 to 9 on each axis gives 400 markers. For the X plane, i = -10 and
        // j = -10 puts marker 0 at Centro + (0, -10, -10).
        for (int i = -10; i < 10; i++)
        {
            for (int j = -10; j < 10; j++)
            {
            switch (PlanoRotacion)
            {
                case PlanoRotacion.X:
                      Angulos[x].transform.position = Centro + new Vector3(0, i, j);
                      break;
                case PlanoRotacion.Y:
                    Angulos[x].transform.position = Centro + new Vector3(i, 0, j);
                    
                    break;
                case PlanoRotacion.Z:
                     Angulos[x].transform.position = Centro + new Vector3(i,j, 0);
                    break;
                default:
                     Angulos[x].transform.position = Centro + new Vector3(i, 0, j);
                    break;
            }


                Angulos[x].SetActive(true);
            x++;
            }
        }

        transform.SetParent(AlingObjectASphera.transform);
    }

    internal void Show(bool HidePPA=false)
    {
        // Nothing is shown while the editor's selection mode is undefined.
        if(helperPTW.CintaMain_MeshEditor.ModoSeleccionActiva!= HelperCache.TipoModoSeleccion.nodefinida)
        {
            // PPA is made active only when HidePPA is true.
            PPA.SetActive(HidePPA);
            AlingObjectASphera.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }

    internal void Hide()
    {
        CentroRotacion.SetActive(false);
        Plano2D = false;
        GradosAngulo.text = "";
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Checks only the first ElementosTotales markers: 36 in the default ring, 400 in the grid. The
    /// strict comparison keeps the first of two equally near markers. The effect is added at most
    /// once per marker, and Vector3Extensions.nulo is returned only when ElementosTotales is zero.
    /// </summary>
    internal Vector3 SelectNearVertex(Vector3 point)
    {
        float Distancia = float.MaxValue;
        int AnguloSelect = -1;
        for (int i = 0; i < ElementosTotales; i++)
        {
            float Distanc = Vector3.Distance(Angulos[i].transform.position, point);
            if (Distanc < Distancia)
            {
                Distancia = Distanc;
                AnguloSelect = i;
            }
        }

        if (AnguloSelect != -1)
        {
            if (Angulos[AnguloSelect].GetComponentInChildren<MagicalFX.FX_Position>() == null)
            {
                GameObject PuntoVector = ObjectPTW.Instantiate(EfectoFX, Angulos[AnguloSelect].transform);
                PuntoVector.transform.localPosition = Vector3.zero;
            }
            return Angulos[AnguloSelect].transform.position;
        }

        return Vector3Extensions.nulo;

    }

    internal void DistanciaHata(Vector3 position, Vector3 Camaratransformposition)
    {
        // The distance from the sphere to the point is shown with two decimals.
        GradosAngulo.text = Vector3.Distance(AlingObjectASphera.transform.position, position).ToString("0.00");
        // The sphere scales at 0.025 per unit of camera distance: at 10 units away its scale is
        // 0.25.
        AlingObjectASpheratransformlocalScale = new Vector3(0.025f, 0.025f, 0.025f) * Vector3.Distance(Camaratransformposition, AlingObjectASphera.transform.position);

    }
}
