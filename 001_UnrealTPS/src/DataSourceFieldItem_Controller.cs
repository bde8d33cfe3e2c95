/*
 * Row editor for one field of a data source's record definition. Init binds the field, sets up the
 * value panel and fills name, description and type from it. ToPath writes the edits back. A type
 * change asks the data source to replace the field, and the value panel is then rebuilt for the
 * new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataSourceFieldItem_Controller : MonoBehaviour
{
    public  Toggle 						Item;
    public InputField 					FieldName;
    public Dropdown 					FieldType;
    public InputField					Descripcion ;
    public DataSourcePTW 				DataSource;
    RecordPTW							RecordDefinition;
    RecordFieldDefinitionBase			Field;
    public PanelValorFieldController	PanelValueField;
	public GameObject                   UpdateDefaultValue;
    bool                                Cancel;
    internal void Init(DataSourcePTW DataSource,RecordFieldDefinitionBase Field)
	{
		RecordDefinition = DataSource.RecordDefinition;
		this.DataSource	 = DataSource;	
		this.Field		 = Field;
        PanelValueField.Init(Field);
        // The default-value update control is shown only for string fields, and this is decided
        // only at Init.
        UpdateDefaultValue.gameObject.SetActive(Field.Tipo == TipoVariableSIX.String);
        ToForm();
    }

    public void ToForm()
    {
        // Cancel stays set while the controls are filled, so any ToPath call in that time returns
        // without writing. Exceptions are swallowed, and Cancel is still reset afterwards.
        Cancel = true;
        try
        {
            FieldName.text = Field.Name;
            Descripcion.text = Field.Descripcion;
            FieldType.value = FieldType2Dropdown(Field.Tipo);

        }
        catch (System.Exception )
        {


        }
    
        Cancel = false;
    }

    public void ToPath()
    {
        if (Cancel) return;
        Field.Name 						= FieldName.text;
        Field.Descripcion 				= Descripcion.text;
        TipoVariableSIX Nuevotipovaraible = Dropdown2FieldType(FieldType.value);
        UpdateTipoVaribaleField(Nuevotipovaraible);


    }

    void UpdateTipoVaribaleField(TipoVariableSIX Nuevotipovaraible)
    {
        // An unchanged type leaves the field object untouched.
        if (Nuevotipovaraible == Field.Tipo) return;

 
        // ChageFieldType returns the field to keep editing, and the stored reference is replaced
        // with it before the panel is rebuilt.
        Field = DataSource.ChageFieldType(Field, Nuevotipovaraible);

        PanelValueField.Init(Field);
    }

    public void ValorDefault_EndEdit()
    {
        DataSource.ChangeDefaultValue(Field, Field.value);
    }

    /// <summary>
    /// Dropdown order is String 0, Number 1, Boolean 2. Any other type gives -1, and indices
    /// outside 0–2 map back to Nil.
    /// </summary>
    int FieldType2Dropdown(TipoVariableSIX tipo)
    {
        switch (tipo)
        {
            case TipoVariableSIX.Boolean:
                return 2;
            case TipoVariableSIX.Number:
                return 1;
            case TipoVariableSIX.String:
                return 0;
            default:
                return -1;
        }
    }
    
    TipoVariableSIX Dropdown2FieldType(int DropIndex)
    {
        switch (DropIndex)
        {
            case 0:
                return TipoVariableSIX.String;
            case 1:
                return TipoVariableSIX.Number;
            case 2:
                return TipoVariableSIX.Boolean;
            default:
                return TipoVariableSIX.Nil;
        }
    }
}
