/*
 * Lists a BasixObject's runtime local variables in a grid, using pooled items cloned from
 * VariableITEM. Init builds the pool on first use, releases its objects and renders once. Update
 * re-renders every frame so the list follows the running values.
 */
using UnityEngine;

public class VariablesBasixObjectForm_Controller : MonoBehaviour
{
    public BasixObject BasixObject;
    public List1_GameObjects_PollingPTW VariablesITEMS;
    public LUA_VariableSIX_Controller VariableITEM;
    public GameObject ListaVariablesGRID;
    public bool Renderizando = false;
    public void Init(BasixObject BasixObject)
    {
        if (VariablesITEMS == null)
        {
            VariablesITEMS = new List1_GameObjects_PollingPTW(VariableITEM.gameObject);
        }
        this.BasixObject = BasixObject;
        VariablesITEMS.ReleaseObjects(true);
        Renderizando = false;
        if (BasixObject)
        {
            RenderVariables();
        }

    }

    public void RenderVariables()
    {
        // Guards against starting a render while one is in progress; Init resets the flag.
        if (Renderizando)
        {
            return;
        }
        Renderizando = true;
        if (BasixObject != null)
        {
            for (int i = 0; i < BasixObject.VariablesLocalesTablaEjecucion.Count; i++)
            {
                // Item i comes from the pool, is filled from the i-th variable and is placed under
                // the grid.
                LUA_VariableSIX_Controller EdVar = VariablesITEMS.DameObjeto(i, true).GetComponent<LUA_VariableSIX_Controller>();
                EdVar.ToForm(BasixObject.VariablesLocalesTablaEjecucion[i]);
                EdVar.transform.parent = ListaVariablesGRID.transform;
            }
        }
        

        Renderizando = false;
    }

    private void Update()
    {
        RenderVariables();
    }


}
