/*
 * Holds the data for one file or directory entry in a list: its name, path, file name, thumbnail
 * size limit and texture type. It also keeps a selection flag whose changes are reported through a
 * callback.
 */
using UnityEngine;

public class FileItemDataPTW
{
    public delegate void SelectedChangedDelegate(bool val);
    public SelectedChangedDelegate selectedChanged;
    private bool _selected = false;

    public string itemName;
    public string Path = "";
    public string Fichero = "";    
    public bool EsJPG = true;

    internal float Alto;
    public string LabelNombreFichero;
    public Vector2 TamanoMaximoSizeDeltaMiniatura;

    internal int index;
    bool _directorio = false;
    public bool Directorio
    {
        get { return _directorio; }
        set { _directorio= value; }
    }

    TipodeTextura _TipoTextura;
    internal TipodeTextura TipoTextura
    {
        get { return _TipoTextura; }
        set { _TipoTextura= value; }
    }
    internal string NombrePublico;

    public bool Selected
    {
        get
        {
            return _selected;
        }
        set
        {
            // Only a real change fires selectedChanged, so setting the same value twice notifies
            // once; with no subscriber the value is just stored.
            if (_selected!=value)
            {
                _selected = value;
                if (selectedChanged != null)
                    selectedChanged(_selected);
            }
        }
    }
}
