/*
 * Keeps a polygon as three lists that stay in step: the marker objects placed in the scene, the
 * TextMeshPro labels that go with them, and the per-point data records that serialize to XML.
 * Points enter through AddPunto (from a position or from a record), InserPunto or FromXML. Each
 * path first builds the marker and label, then adds the data record, which is bound to the marker
 * most recently appended to Puntos. RemovePunto and Dispose destroy objects and trim all three
 * lists together, so their order must match. Vertices reads positions back from the markers, and
 * the neighbour lookups wrap around, treating the polygon as closed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using I2.Loc;
using MovementEffects;
using TMPro;
using UIWidgets;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using UnityEngine;

[System.Serializable]
public class PoligonoData
{
    /// <summary>
    /// Template cloned under PadreTodo for every point marker.
    /// </summary>
    public GameObject PuntaLaser;
    public GameObject PadreTodo;
    /// <summary>
    /// Label template; each clone's TextMeshPro is taken from its children.
    /// </summary>
    public TextMeshPro ItemTexto;
    /// <summary>
    /// Index i in PuntosData, Cotas and Puntos all describe the same point; insertion and removal
    /// rely on this alignment.
    /// </summary>
    public List<PuntoDataPoligono> PuntosData = new List<PuntoDataPoligono>();
    public List<TextMeshPro> Cotas = new List<TextMeshPro>();
    public List<GameObject> Puntos = new List<GameObject>();
    /// <summary>
    /// Must run before any point is added, since every creation path clones these templates under
    /// PadreTodo.
    /// </summary>
    public void Init(GameObject PuntaLaser, GameObject PadreTodo, TextMeshPro ItemTexto)
    {
        this.PuntaLaser = PuntaLaser;
        this.PadreTodo = PadreTodo;
        this.ItemTexto = ItemTexto;
    }

    /// <summary>
    /// Appends each point's PDP node in list order and wraps them in one PoliData node; only the
    /// data fields are written, and markers are rebuilt when the XML is loaded.
    /// </summary>
    public StringBuilder ToXML()
    {
        var helper = new PTW_XML();
        int contador = PuntosData.Count;
        for (int i = 0; i < contador; i++)
        {
            helper.XML.Append(PuntosData[i].ToXML());
        }

        return helper.CrearNodoFinal("PoliData", helper.XML);
    }

    /// <summary>
    /// Clears the current points first, then builds a marker, a label and a record for each PDP
    /// node.
    /// </summary>
    public void FromXML(string xml, bool AdaptarAterreno)
    {
        Dispose();
        var helper = new PTW_XML(xml);
        // Reads ahead: each pass handles the node fetched before the EOF test and fetches the next
        // one at its end.
        string nodo = helper.Nodo("PDP");
        while (!helper.EOF)
        {
            var tmp = new PuntoDataPoligono();
            tmp.FromXML(nodo);
            // Markers are built before AddPunto so that the record binds to the marker just
            // created.
            CrearGameObjects(tmp.Position, AdaptarAterreno);
            AddPunto(tmp);
            nodo = helper.Nodo("PDP");
        }
    }

    /// <summary>
    /// Order matters: the marker must exist before AddPunto(record), which binds the record to the
    /// last marker in Puntos.
    /// </summary>
    public void AddPunto(Vector3 Posicion, bool AdaptarAterreno)
    {
        CrearGameObjects(Posicion, AdaptarAterreno);

        var tmp = new PuntoDataPoligono();
        tmp.Position = Posicion;
        AddPunto(tmp);
    }

    /// <summary>
    /// Appends one marker and one label. When AdaptarAterreno is false, every point after the first
    /// is flattened to the first marker's height. For example, with the first marker at y=2, a
    /// point at (5,3.4,1) ends at (5,2,1). The first point always keeps its own height.
    /// </summary>
    void CrearGameObjects(Vector3 Posicion, bool AdaptarAterreno)
    {
        var puntaInstance = ObjectPTW.Instantiate(PuntaLaser, PadreTodo.transform);
        puntaInstance.transform.position = Posicion;
        puntaInstance.name = "Punto_" + Puntos.Count;

        // Changing sharedMaterial affects the material that the template and every marker share,
        // not only this clone.
        puntaInstance.GetComponent<Renderer>().sharedMaterial.color = new Color(0, 1, 0, 2);
        puntaInstance.AddComponent<BoxCollider>();
        puntaInstance.AddComponent<SeleccionableRuntimeTransformController>().AwakeINT();

        puntaInstance.gameObject.SetActive(true);

        if (!AdaptarAterreno && Puntos.Count > 0)
            puntaInstance.transform.position = new Vector3(puntaInstance.transform.position.x, Puntos[0].transform.position.y, puntaInstance.transform.position.z);

        Puntos.Add(puntaInstance);

        var textoInstance = ObjectPTW.Instantiate(ItemTexto, PadreTodo.transform).GetComponentInChildren<TextMeshPro>();
        textoInstance.gameObject.SetActive(true);
        // The label takes the marker's scale so both appear at the same size.
        textoInstance.gameObject.transform.localScale = puntaInstance.transform.localScale;
        textoInstance.GetComponent<LookatCamera>().Init(helperPTW.CintaMain_MeshEditor.Camara.transform);
        textoInstance.name = "Label_" + Cotas.Count;
        Cotas.Add(textoInstance);
    }

    /// <summary>
    /// Precondition: Puntos must not be empty, because the record is bound to its last element.
    /// </summary>
    public void AddPunto(PuntoDataPoligono tmp)
    {
        tmp.Punto = Puntos[Puntos.Count - 1];
        PuntosData.Add(tmp);
    }

    /// <summary>
    /// Height of the first marker, used as the polygon's level; 0 when there are no markers.
    /// </summary>
    public float AlturaNivel
    {
        get
        {
            if (Puntos != null && Puntos.Count > 0)
            {
                return Puntos[0].transform.position.y;
            }

            return 0;
        }
    }

    internal void CotasActivas(bool v)
    {
        int m = Cotas.Count;
        for (int i = 0; i < m; i++)
        {
            Cotas[i].gameObject.SetActive(v);
        }
    }

    /// <summary>
    /// Inserts a marker, a label and a record at the same index so the three lists stay aligned;
    /// index may equal Count to append. No position is taken from input; only y is set to the first
    /// marker's height, and only when a marker already exists.
    /// </summary>
    internal void InserPunto(int index)
    {
        var puntaInstance = ObjectPTW.Instantiate(PuntaLaser, PadreTodo.transform);
        puntaInstance.name = "Punto_" + Puntos.Count;

        puntaInstance.GetComponent<Renderer>().sharedMaterial.color = new Color(0, 1, 0, 2);
        puntaInstance.AddComponent<BoxCollider>();
        puntaInstance.AddComponent<SeleccionableRuntimeTransformController>().AwakeINT();

        if (Puntos.Count > 0)
            puntaInstance.transform.position = new Vector3(puntaInstance.transform.position.x, Puntos[0].transform.position.y, puntaInstance.transform.position.z);

        Puntos.Insert(index, puntaInstance);

        var textoInstance = ObjectPTW.Instantiate(ItemTexto, PadreTodo.transform).GetComponentInChildren<TextMeshPro>();
        textoInstance.gameObject.SetActive(false);
        textoInstance.gameObject.transform.localScale = puntaInstance.transform.localScale;
        textoInstance.GetComponent<LookatCamera>().Init(helperPTW.CintaMain_MeshEditor.Camara.transform);
        textoInstance.name = "Label_" + Cotas.Count;
        textoInstance.gameObject.SetActive(true);
        Cotas.Insert(index, textoInstance);

        var tmp = new PuntoDataPoligono();
        tmp.Position = PuntaLaser.transform.position;
        tmp.Punto = puntaInstance;

        PuntosData.Insert(index, tmp);
    }

    /// <summary>
    /// Removes the same index from all three lists; a marker that is not in Puntos is ignored.
    /// DestroyImmediate removes the objects within this call.
    /// </summary>
    internal void RemovePunto(GameObject Punto)
    {
        int index = Puntos.FindIndex(e => e == Punto);
        if (index != -1)
        {
            GameObject.DestroyImmediate(Puntos[index]);
            Puntos.RemoveAt(index);

            GameObject.DestroyImmediate(Cotas[index].gameObject);
            Cotas.RemoveAt(index);

            PuntosData.RemoveAt(index);
        }
    }

    /// <summary>
    /// Destroys every marker and label, then empties all three lists; FromXML relies on this to
    /// start from an empty polygon.
    /// </summary>
    internal void Dispose()
    {
        int m = Puntos.Count;
        for (int i = 0; i < m; i++)
        {
            GameObject.DestroyImmediate(Puntos[i]);
        }

        m = Cotas.Count;
        for (int i = 0; i < m; i++)
        {
            GameObject.DestroyImmediate(Cotas[i].gameObject);
        }

        Cotas.Clear();
        Puntos.Clear();
        PuntosData.Clear();
    }

    /// <summary>
    /// Returns marker positions in list order, or null when there are fewer than two markers in
    /// either branch. Each marker is turned to face the next one, and the last one faces the first,
    /// closing the loop.
    /// </summary>
    public List<Vector3> Vertices(bool CrearPuntosisOn)
    {
        var m = new List<Vector3>();
        int contador = Puntos.Count;

        if (CrearPuntosisOn)
        {
            if (contador <= 1)
                return null;

            for (int i = 0; i < contador; i++)
            {
                m.Add(Puntos[i].transform.position);
                if (i < contador - 1)
                {
                    Puntos[i].transform.LookAt(Puntos[i + 1].transform);
                }
                else
                {
                    Puntos[i].transform.LookAt(Puntos[0].transform);
                }
            }

            // A final position that exactly matches the first is dropped so the closing point is
            // not repeated, e.g. A,B,C,A gives A,B,C.
            if (m[0].EsExatamenteIgual(m[m.Count - 1]))
            {
                m.Remove(m[m.Count - 1]);
            }

            return m;
        }
        else
        {
            if (contador < 2)
                return null;

            for (int i = 0; i < contador; i++)
            {
                m.Add(Puntos[i].transform.position);
                if (i < contador - 1)
                {
                    Puntos[i].transform.LookAt(Puntos[i + 1].transform);
                }
                else
                {
                    Puntos[i].transform.LookAt(Puntos[0].transform);
                }
            }

            if (m[0].EsExatamenteIgual(m[m.Count - 1]))
            {
                m.Remove(m[m.Count - 1]);
            }

            return m;
        }
    }

    /// <summary>
    /// Unity's Vector3 == compares with a small tolerance, so nearly identical positions also count
    /// as existing.
    /// </summary>
    internal bool ExistePunto(Vector3 position)
    {
        var punto = PuntosData.Find(e => e.Position == position);
        return punto != null;
    }

    /// <summary>
    /// Matches either the upper or the lower wall; returns -1 when no record holds that object.
    /// </summary>
    internal int DameIndexFromMuro(GameObject MuroSeleccionado)
    {
        return PuntosData.FindIndex(e => e.Muro == MuroSeleccionado || e.MuroInferior == MuroSeleccionado);
    }

    internal PuntoDataPoligono DamePuntoDataFromMuro(GameObject MuroSeleccionado)
    {
        return PuntosData.Find(e => e.Muro == MuroSeleccionado || e.MuroInferior == MuroSeleccionado);
    }

    internal int DamePuntoDataIndexFromPunto(GameObject PuntoSeleccionado)
    {
        return PuntosData.FindIndex(e => e.Punto == PuntoSeleccionado);
    }

    /// <summary>
    /// Wraps forward: with 4 records, index 3 gives record 0. An index of -1 gives null.
    /// </summary>
    internal PuntoDataPoligono DamePuntoDataSiguiente(int index)
    {
        if (index != -1)
        {
            if ((index + 1) < PuntosData.Count)
            {
                return PuntosData[index + 1];
            }
            return PuntosData[0];
        }
        return null;
    }

    /// <summary>
    /// Wraps backward: index 0 gives the last record. An index of -1 gives null.
    /// </summary>
    internal PuntoDataPoligono DamePuntoDataAnterior(int index)
    {
        if (index != -1)
        {
            if (index > 0)
            {
                return PuntosData[index - 1];
            }
            return PuntosData[PuntosData.Count - 1];
        }
        return null;
    }
}

/// <summary>
/// Data for one point. A value of -1 in a height field means it is not set yet, and
/// SegmentWallController then fills in defaults. Muro and MuroInferior are not written to XML.
/// </summary>
[System.Serializable]
public class PuntoDataPoligono
{
    public GameObject Punto;
    public Vector3 Position;
    public TipoPuntoPoligono Tipo;

    internal GameObject Muro;
    internal GameObject MuroInferior;
    public float ZonaSuperior = -1;
    public float Altura = -1;
    public float AlturaInferior = -1;

    /// <summary>
    /// Writes position, type and the three heights under short node names; Punto and the wall
    /// objects are left out.
    /// </summary>
    public StringBuilder ToXML()
    {
        var helper = new PTW_XML();

        helper.CrearNodo("P", Position);
        helper.CrearNodo("T", (int)Tipo);
        helper.CrearNodo("ZS", ZonaSuperior);
        helper.CrearNodo("H", Altura);
        helper.CrearNodo("AI", AlturaInferior);

        return helper.CrearNodoFinal("PDP", helper.XML);
    }

    public void FromXML(string xml)
    {
        var helper = new PTW_XML(xml);
        Position = helper.Nodo("P").toVector3(true);
        Tipo = (TipoPuntoPoligono)helper.Nodo("T").ToINT();
        ZonaSuperior = helper.Nodo("ZS").ToFloat();
        Altura = helper.Nodo("H").ToFloat();
        AlturaInferior = helper.Nodo("AI").ToFloat();
    }

    public void PasteTipoSegmento(string xml)
    {
        // FromXML overwrites Position, so it is saved before the call and restored after it.
        Vector3 tmpPosition = Position;
        FromXML(xml);
        Position = tmpPosition;
    }
}
