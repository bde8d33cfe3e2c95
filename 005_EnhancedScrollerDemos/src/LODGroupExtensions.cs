// The author's own code, missing from the tree, written from its caller (PTWSaveSystem's LOD entry):
// which level of a LODGroup a camera shows, from the group's size and the camera distance.
using UnityEngine;

public static class LODGroupExtensions
{
    /// <summary>
    /// El índice del LOD que la cámara ve ahora (la altura relativa en pantalla frente a la de
    /// transición de cada nivel). -1 si el grupo no tiene niveles, no hay cámara o está recortado.
    /// </summary>
    public static int GetCurrentLOD(LODGroup lodGroup, Camera camera)
    {
        if (lodGroup == null || camera == null)
            return -1;
        LOD[] lods = lodGroup.GetLODs();
        if (lods.Length == 0)
            return -1;

        float altura = AlturaRelativa(lodGroup, camera);
        for (int i = 0; i < lods.Length; i++)
        {
            if (altura >= lods[i].screenRelativeTransitionHeight)
                return i;
        }
        return -1;
    }

    static float AlturaRelativa(LODGroup lodGroup, Camera camera)
    {
        Vector3 escala = lodGroup.transform.lossyScale;
        float mayor = Mathf.Max(Mathf.Abs(escala.x), Mathf.Max(Mathf.Abs(escala.y), Mathf.Abs(escala.z)));
        float tamano = lodGroup.size * mayor;
        if (camera.orthographic)
            return tamano / (2f * camera.orthographicSize);
        float distancia = Vector3.Distance(lodGroup.transform.position, camera.transform.position);
        if (distancia <= 0f)
            return float.MaxValue;
        float mitad = Mathf.Tan(0.5f * camera.fieldOfView * Mathf.Deg2Rad);
        return tamano / (2f * distancia * mitad);
    }
}
