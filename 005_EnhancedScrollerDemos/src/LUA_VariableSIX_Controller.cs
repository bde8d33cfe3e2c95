using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Variant row that also shows the name in a plain Text label.
/// </summary>
public class LUA_VariableSIX_Controller : LUA_VariableController
{
    public Text NombreVariableTEXT;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void ToVariable()
    {
        base.ToVariable();
    }

    public override void ToForm(VariableLUA Variable)
    {
        base.ToForm(Variable);
        // Runs after base.ToForm so the label matches the name just loaded.
        NombreVariableTEXT.text = Variable.Nombre;

    }
}
