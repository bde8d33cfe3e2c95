/*
 * Each frame, snaps every listed transform to a grid cell near a followed transform, or near the
 * active camera when no transform is set.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TransformadaParaMoverSnapping
{
    //si es nula es la camara
    [Tooltip("Si es nula se sigue a la camara principal.")]
    public Transform TranformASeguir;

    public Transform TransformadaParaMover;
    public Transform TransformadaParaMover_Invertida;
    public string Nombre = "";
    public float CellSize = 10;
    public Vector3 OffSet = Vector3.zero;
    public bool UpdateY = true;
}

public class MoverTransformadaSnappingElemento : MonoBehaviour
{
    public List<TransformadaParaMoverSnapping> Transformadas = new List<TransformadaParaMoverSnapping>();

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        int max = Transformadas.Count;
        for (int i = 0; i < max; i++)
        {
            float CellSize = Transformadas[i].CellSize;
            Transform TranformASeguir = Transformadas[i].TranformASeguir;
            // When neither a followed transform nor an active camera is available, the return ends
            // this frame's Update, so any later entries are skipped as well.
            if (TranformASeguir == null)
            {
                TranformASeguir = EnviromentPTW.CamaraActivaTransform;
            }
            if (TranformASeguir == null)
            {
                return;
            }
            // Dividing by CellSize and casting to int truncates toward zero. Example: x = 27 with
            // CellSize 10 gives 2.7, then 2, then 20 plus OffSet.x, while x = −27 gives −20. With
            // UpdateY false, the current y is kept.
            Vector3 posicion = TranformASeguir.position / CellSize;
            posicion = new Vector3((int)posicion.x, (int)posicion.y, (int)posicion.z);
            Transformadas[i].TransformadaParaMover.position =
                new Vector3(posicion.x * CellSize + Transformadas[i].OffSet.x,
                Transformadas[i].UpdateY ? posicion.y * CellSize + Transformadas[i].OffSet.y : Transformadas[i].TransformadaParaMover.position.y,
                posicion.z * CellSize + Transformadas[i].OffSet.z);
            // The optional mirrored transform is placed at the negated snapped position.
            if (Transformadas[i].TransformadaParaMover_Invertida != null)
            {
                Transformadas[i].TransformadaParaMover_Invertida.position = -Transformadas[i].TransformadaParaMover.position;
            }
        }
    }
}
