using MeshMakerNamespace1;
using UnityEngine;


public class RuntimeCSG : MonoBehaviour
{
    public GameObject Brush;
    public GameObject Target;
    public GameObject Resultado;
    public bool OcultarBoleanos;
    public Material MaterialdeCorte;

    /// <summary>
    /// Each call sets the global CSG.EPSILON. OperacionOK comes from PerformCSG.
    /// </summary>
    public void BoolOperation_Click(CSG.Operation Operacion, out bool OperacionOK)
    {
        OperacionOK = false;
        CSG.EPSILON = 0.00001f;

        CSG bopTest = new CSG();

        bopTest.Brush = Brush;
        bopTest.Target = Target;

        bopTest.OperationType = Operacion;

        // Throws if the Brush has no MeshRenderer in its children.
        MaterialdeCorte = Brush.GetComponentInChildren<MeshRenderer>().sharedMaterial; // <- que sea el del objeto cortador y asi aparezca en la lista de materiales del nuevo objeto

        bopTest.customMaterial = MaterialdeCorte;
        bopTest.useCustomMaterial = true;

        bopTest.hideGameObjects = OcultarBoleanos; //Depende de cada caso si se quiere que los objetos participantes se oculten o se borren

        bopTest.keepSubmeshes = true; // Estaria bien marcar esta variable para mantener los submeshes de los objetos usados en la operacion

        // Important line in case we already have result CSG object if we want we can keep updating it
        // We are recalculating same object but you can create new object too and use it as output
        if (Resultado == null)
        {
            // The first call creates the result object; later calls rebuild into the same object.
            Resultado = bopTest.PerformCSG(out OperacionOK);
        }
        else
        {
            Resultado = bopTest.PerformCSG(Resultado, out OperacionOK);
        }
        // Target is hidden whether or not the operation succeeded.
        Target.SetActive(false); //Manera de deshacerte de la lista original  
    }//BoolOperation_Click

}
