/*
 * Runs a CSG subtraction, intersection or union between an A object chosen in Show and a B object
 * picked by making another object active in the editor. Update runs every frame. It turns any
 * active object other than A into B, hides it, shows its name and enables the operation buttons.
 * When no such object is active, it clears B and disables the buttons. Each click handler records
 * an undo of A, gives A and B to RuntimeCSG as target and brush, and runs the operation. On
 * success A takes the result mesh, and either way the outcome goes to the editor log.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MeshMakerNamespace1;
using TMPro;

public class BooleanOPerationController : MonoBehaviour
{
    /// <summary>
    /// Written through the out argument of BoolOperation_Click and read right after to choose
    /// between applying the result and logging an error.
    /// </summary>
    public bool OperacionOK;
    public DrawPoligonPTW_Controller ObjetoA;
    public DrawPoligonPTW_Controller ObjetoB;
    public RuntimeCSG RuntimeCSG;
    public CintaMain_MeshEditor CintaMain_Mesh;
    public Text CaptionObjetoA;
    public Text CaptionObjetoB;
    public Button[] Botones;
    public void Show(DrawPoligonPTW_Controller ObjetoA)
    {
        this.ObjetoA = ObjetoA;
        CaptionObjetoA.text = ObjetoA.AssetMesh.Nombre;
        gameObject.SetActive(true);
        CintaMain_Mesh.AddLog(helperPTW.Traducir("Select a 'B Object' for make boolean operation with 'A Object'"));

    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Update()
    {
        // Makes the previous B visible again once the editor's active object has moved off it.
        if (ObjetoB != null && ObjetoB != CintaMain_Mesh.DrawPoligonPTW_Activo)
        {
            ObjetoB.Visible = true;
        }


        // A can never be its own B: if the active object is A, the else branch runs instead.
        if (CintaMain_Mesh.DrawPoligonPTW_Activo != null && CintaMain_Mesh.DrawPoligonPTW_Activo != ObjetoA)
        {
            // B is hidden while it is selected.
            CintaMain_Mesh.DrawPoligonPTW_Activo.Visible = false;
            CaptionObjetoB.text = CintaMain_Mesh.DrawPoligonPTW_Activo.AssetMesh.Nombre;
            CaptionObjetoB.color = Color.black;
            ObjetoB = CintaMain_Mesh.DrawPoligonPTW_Activo;
            BotonesActivos(true);
        }
        else
        {
            if (CintaMain_Mesh.DrawPoligonPTW_Activo != null)
            {
                // Reached when A itself is active, so A stays shown.
                CintaMain_Mesh.DrawPoligonPTW_Activo.Visible = true;
            }
            CaptionObjetoB.text = helperPTW.Traducir("Select a B Object");
            CaptionObjetoB.color = Color.red;
            ObjetoB = null;
            BotonesActivos(false);
        }
    }

    /// <summary>
    /// Sets interactable on every button in Botones to the same value; an empty array does nothing.
    /// </summary>
    public void BotonesActivos(bool Valor)
    {     
        int x;

        for (x = 0; x < Botones.Length; x++)
        {
            Botones[x].interactable = Valor;
        }
    }

    public void CrearBool_Click()
    {

        if (ObjetoA != null && ObjetoB != null)
        {
            // The undo of A is recorded before its mesh is replaced, so the replacement can be
            // undone.
            CintaMain_Mesh.AddUndo(ObjetoA, false, TipoUndoMesh.Completo, true);
            // Cleared first so a stale true from an earlier operation is not reused if the call
            // leaves it unchanged.
            OperacionOK = false;
            RuntimeCSG.Target = ObjetoA.Objeto;
            RuntimeCSG.Brush = ObjetoB.Objeto;
            RuntimeCSG.OcultarBoleanos = false;
            RuntimeCSG.BoolOperation_Click( CSG.Operation.Subtract, out OperacionOK);

            if (OperacionOK)
            {
                // A's mesh is rebuilt from RuntimeCSG.Resultado; B is left as it is.
                ObjetoA.FromBolean(RuntimeCSG.Resultado);
                CintaMain_Mesh.AddLog(helperPTW.Traducir("Operación de Substracción realizada correctamente"), TipodeLog.print);
            }
            else
            {
                CintaMain_Mesh.AddLog(helperPTW.Traducir("Error en la Operación de Substracción"), TipodeLog.Error);
            }
        }
        else
        {
            // Reached when no B is selected, or when A was never set.
            CintaMain_Mesh.AddLog(helperPTW.Traducir("You must firts select the 'Object B' and then press this button again!!!"), TipodeLog.Error);
        }
    }

    /// <summary>
    /// Same steps as CrearBool_Click with the intersection operation, except that the undo is
    /// recorded after the target and brush are assigned.
    /// </summary>
    public void CrearBoolIntersection_Click()
    {
        if (ObjetoA != null && ObjetoB != null)
        {
            RuntimeCSG.Target = ObjetoA.Objeto;
            RuntimeCSG.Brush = ObjetoB.Objeto;
            RuntimeCSG.OcultarBoleanos = false;
            CintaMain_Mesh.AddUndo(ObjetoA, false, TipoUndoMesh.Completo, true);
            RuntimeCSG.BoolOperation_Click(CSG.Operation.Intersection, out OperacionOK);

            if (OperacionOK)
            {
                ObjetoA.FromBolean(RuntimeCSG.Resultado);
                CintaMain_Mesh.AddLog(helperPTW.Traducir("Operación de Intersección realizada correctamente"), TipodeLog.print);
            }
            else
            {
                CintaMain_Mesh.AddLog(helperPTW.Traducir("Error en la Operación de Intersección"), TipodeLog.Error);
            }
        }
        else
        {
            CintaMain_Mesh.AddLog(helperPTW.Traducir("You must firts select the 'Object B' and then press this button again!!!"), TipodeLog.Error);
        }
    }
    /// <summary>
    /// Same steps as CrearBoolIntersection_Click with the union operation.
    /// </summary>
    public void CrearBoolUnion_Click()
    {
        if (ObjetoA != null && ObjetoB != null)
        {
            RuntimeCSG.Target = ObjetoA.Objeto;
            RuntimeCSG.Brush = ObjetoB.Objeto;
            RuntimeCSG.OcultarBoleanos = false;
            CintaMain_Mesh.AddUndo(ObjetoA, false, TipoUndoMesh.Completo, true);
            RuntimeCSG.BoolOperation_Click(CSG.Operation.Union, out OperacionOK);

            if (OperacionOK)
            {
                ObjetoA.FromBolean(RuntimeCSG.Resultado);
                CintaMain_Mesh.AddLog(helperPTW.Traducir("Operación de Unión realizada correctamente"), TipodeLog.print);
            }
            else
            {
                CintaMain_Mesh.AddLog(helperPTW.Traducir("Error en la Operación de Unión"), TipodeLog.Error);
            }
        }
        else
        {
            CintaMain_Mesh.AddLog(helperPTW.Traducir("You must firts select the 'Object B' and then press this button again!!!"), TipodeLog.Error);
        }
    }
}
