using UnityEngine;



#if UNITY_EDITOR
using UnityEditor;
#endif



public class DataHolder : MonoBehaviour
{
    public Voxeland5.Data data;
    public bool init;
    public void OnDrawGizmos()
    {
        if (init)
        {
            init = false;
        }
    }
}
