/*
 * Holds the layout and identity state of a canvas asset as plain data. Each layout property writes
 * to its own backing field and, when MyRect is attached, to the RectTransform as well; getters
 * prefer the live RectTransform. Relative position and size convert to and from pixels through
 * Canvas2DController, unless the *EqualsSize flags say the values are already pixels. Delete and
 * Visible forward to the Objeto component when one is set. The class serialises to XML through
 * PTW_XML, reads that XML back, and copies itself to and from another asset with ToControl and
 * FromControl.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
 
public class Rect2DAssetData
{
    public TipoRect2DAsset TipoRect2DAsset;
    /// <summary>
    /// 1.7 is only the starting value. FromXML falls back to Canvas2DController.AspectRatio when
    /// the "ar" node is missing.
    /// </summary>
    public float AspectRatio = 1.7f;
 
    public long IDAsset;
    public string Nombre;
 
    private RectTransform _myrect = null;
    private Vector2 _pivot;
    /// <summary>
    /// When true, PositionRelative is the pixel Position, with no conversion either way.
    /// </summary>
    public bool PositionEqualsSize = false;
    /// <summary>
    /// A reentrancy guard. While a relative setter is converting and assigning, any nested
    /// PositionRelative or SizeRelative write is ignored.
    /// </summary>
    private bool _CancelPositionAndSizeRelative = false;
    public Vector2 _anchoredPosition;
    public bool SizeRelativeEqualsSize = false;
    private Vector2 _sizeDelta;
    private Quaternion _rotation;
    public int _zorder = -1;
    private Rect2DAssetData _Padre = null;
    public List<Rect2DAssetData> Hijos = new List<Rect2DAssetData>();
    /// <summary>
    /// Used only while _Padre is null. It keeps a parent ID read from XML until EstablecerPadre
    /// links the real parent.
    /// </summary>
    private long _PID = 0;
    public Rect2DAsset Objeto;
    private bool _delete = false;
    private bool _visible = true;
 
    /// <summary>
    /// Anchor_8 is the default until XML or a setter changes it.
    /// </summary>
    internal AnchorType _AnchorType = AnchorType.Anchor_8;
 
    public RectTransform MyRect
    {
        get { return _myrect; }
        set { _myrect = value; }
    }
 
    public Vector2 Pivot
    {
        get { return MyRect ? MyRect.pivot : _pivot; }
        set
        {
            if (MyRect)
            {
                MyRect.pivot = value;
            }
 
            _pivot = value;
        }
    }
    public Vector2 PositionRelative
    {
        get
        {
            if (PositionEqualsSize)
            {
                return Position;
            }
            return Canvas2DController.PixelPosition2Relative(Position);
        }
        // Pixel conversion runs under the guard only in the converted branch. SizeRelative instead
        // sets the guard in both branches.
        set
        {
            if (!_CancelPositionAndSizeRelative)
            {
                if (PositionEqualsSize)
                {
                    Position = value;
                }
                else
                {
                    _CancelPositionAndSizeRelative = true;
                    Position = Canvas2DController.Relative2PixelPosition(value);
                    _CancelPositionAndSizeRelative = false;
                }
            }
        }
    }
 
    public Vector2 Position
    {
        get { return MyRect ? MyRect.anchoredPosition : _anchoredPosition; }
        set
        {
            if (MyRect)
            {
                MyRect.anchoredPosition = value;
            }
            _anchoredPosition = value;
        }
    }
    public Vector2 SizeRelative
    {
        get
        {
            if (SizeRelativeEqualsSize)
            {
                return Size;
            }
            return Canvas2DController.PixelSize2Relative(Size);
        }
        set
        {
           
            if (!_CancelPositionAndSizeRelative)
            {
                 _CancelPositionAndSizeRelative = true;
                if (SizeRelativeEqualsSize)
                {
                    Size = value;
                }
                else
                {
                    Size = Canvas2DController.Relative2PixelSize(value);
                }
                _CancelPositionAndSizeRelative = false;
            }
            
        }
    }
    public Vector2 Size
    {
        get { return MyRect ? MyRect.sizeDelta : _sizeDelta; }
        set
        {
            if (MyRect)
            {
                MyRect.sizeDelta = value;
            }
            _sizeDelta = value;
        }
    }
    /// <summary>
    /// Uses the world rotation of MyRect, not the local one, so a parent's rotation is included in
    /// what gets saved.
    /// </summary>
    public Quaternion Rotation
    {
        get { return MyRect != null ? MyRect.rotation : _rotation; }
        set
        {
            if (MyRect)
            {
                MyRect.rotation = value;
            }
            _rotation = value;
        }
    }
 
    /// <summary>
    /// Every assignment reorders all boxes and assets, including those during FromXML, FromControl
    /// and ToControl.
    /// </summary>
    public int ZOrder
    {
        get { return _zorder; }
        set
        {
            _zorder = value;
            Canvas2DController.OrdenarBoundingBoxsAndAssets2D();
        }
    }
    /// <summary>
    /// Also caches the parent's IDAsset in _PID, or 0 for no parent.
    /// </summary>
    public Rect2DAssetData Padre
    {
        get { return _Padre; }
        set { _Padre = value; PID = _Padre != null ? _Padre.IDAsset : 0; }
    }
    /// <summary>
    /// The getter follows the live parent's IDAsset, so it stays right if that ID changes. The
    /// setter writes only _PID, which is shadowed while _Padre is set.
    /// </summary>
    public long PID
    {
        get
        {
            if (_Padre != null)
            {
                return _Padre.IDAsset;
            }
            return _PID;
        }
        set
        {
            _PID = value;
        }
    }
 
    /// <summary>
    /// Reads and writes through Objeto when one is attached, so the component's hide and show logic
    /// runs. _delete mirrors the value for data without a component.
    /// </summary>
    public bool Delete
    {
        get { return Objeto ? Objeto.Delete : _delete; }
        set
        {
            if (Objeto)
            {
                Objeto.Delete = value;
            }
            _delete = value;
        }
    }
 
    public AnchorType AnchorType
    {
        get { return _AnchorType; }
        set
        {
            if (MyRect)
            {
                MyRect.SetAnchor(value);
            }
            _AnchorType = value;
        }
    }
 
    public bool Visible
    {
        get { return Objeto ? Objeto.Visible : _visible; }
        set
        {
            if (Objeto)
            {
                Objeto.Visible = value;
            }
            _visible = value;
        }
    }
 
    public Rect2DAssetData(Rect2DAsset rect)
    {
        Init(rect);
    }
 
    public Rect2DAssetData()
    {
        Init(null);
    }
 
    /// <summary>
    /// Draws a new numeric key on every construction, even when FromXML or FromControl later
    /// overwrites it.
    /// </summary>
    public void Init(Rect2DAsset rect)
    {
        if (rect != null)
        {
            this.MyRect = rect.MyRect;
            this.Objeto = rect;
        }
        IDAsset = PTW_XML.DameKeyNumerica_SuperFast_Int64();
    }
 
    [SerializeField] private long _DataSourceID = -1;
 
    /// <summary>
    /// DataSource is looked up only when the ID changes. Loading the default -1 onto a fresh
    /// instance therefore does no lookup.
    /// </summary>
    private long DataSourceID
    {
        get { return _DataSourceID; }
        set
        {
            if (_DataSourceID != value)
            {
                _DataSourceID = value;
                DataSource = VariablesSIXMemory.DameDataSource(value);
            }
        }
    }
 
    public virtual StringBuilder ToXML_Especifico(bool clonado)
    {
        return new StringBuilder("");
    }
 
    public virtual StringBuilder ToXML()
    {
        return ToXML(false, PID);
    }
 
    public virtual StringBuilder ToXML(bool clonando)
    {
        return ToXML(clonando, PID);
    }
 
    /// <summary>
    /// When cloning, a fresh id replaces IDAsset and idAssetPadre becomes the PID; otherwise the
    /// stored values are written. Nodes are written in the order T, N--T, IDAsset, PID, At, p, pr,
    /// ar, sr, r, Zo, del, v, followed by the data-source XML.
    /// </summary>
    public virtual StringBuilder ToXML(bool clonando, long idAssetPadre)
    {
        PTW_XML xml = new PTW_XML();
        long id = clonando ? PTW_XML.DameKeyNumerica_SuperFast_Int64() : IDAsset;
        xml.CrearNodo("T", (int)TipoRect2DAsset, true);
        xml.CrearNodo("N--T", Nombre, true);
        xml.CrearNodo("IDAsset", id, true);
        xml.CrearNodo("PID", clonando ? idAssetPadre : PID, true);
        xml.CrearNodo("At", (int)AnchorType, true);
        xml.CrearNodo("p", Pivot, true);
        xml.CrearNodo("pr", PositionRelative, true);
        xml.CrearNodo("ar", AspectRatio, true);
        xml.CrearNodo("sr", SizeRelative, true);
        xml.CrearNodo("r", Rotation, true);
        xml.CrearNodo("Zo", ZOrder, true);
        xml.CrearNodo("del", Delete, true);
        xml.CrearNodo("v", Visible, true);
        xml.XML.Append(ToXML_DataSource());
        return xml.XML;
    }
    private DataSourcePTW DataSource;
    /// <summary>
    /// Writes the data source's own XML, or an empty DatS node when there is none.
    /// </summary>
    public StringBuilder ToXML_DataSource()
    {
        PTW_XML xml = new PTW_XML();
        if (DataSource != null)
        {
            xml.XML.Append(DataSource.ToXML());
        }
        else
        {
            xml.CrearNodo("DatS", "", true);
        }
        return xml.XML;
    }
 
    /// <summary>
    /// "0" is the default that FromXML passes when no Hijos node exists. Otherwise each "A" node is
    /// read in turn and rebuilt through Asset_FromXML with Objeto as its parent, until the reader
    /// reports EOF.
    /// </summary>
    public virtual void FromXML_Hijos(string xml, Canvas2DController Canvas2D)
    {
        if (xml != "0")
        {
            PTW_XML lst = new PTW_XML(xml);
            var nodo = lst.Nodo("A", "", "0", true, false, false);
            while (!lst.EOF)
            {
                Canvas2D.Asset_FromXML(nodo, Objeto);
                nodo = lst.Nodo("A", "", "0", true, false, false);
            }
        }
    }
 
    /// <summary>
    /// Loads only when an Objeto is attached. Without one, it logs an error and leaves every field
    /// unchanged.
    /// </summary>
    public virtual void FromXML(string xml)
    {
        if (Objeto != null)
        {
            FromXML(xml, Objeto);
        }
        else
        {
            DebugPTW.logError("Rect2DAsset FromXML sin Objeto!!!");
        }
    }
    public void PostCarga()
    {
       
    }
    /// <summary>
    /// The anchor type is applied before pivot, position and size, so those land against the final
    /// anchors. Children are loaded before Delete and Visible, and the subclass-specific "Esp"
    /// block comes last. Missing nodes fall back to the defaults given: a pivot of (0.5, 0.5),
    /// identity rotation and a DatsID of -1.
    /// </summary>
    public virtual void FromXML(string xml, Rect2DAsset Objeto)
    {
        PTW_XML xm = new PTW_XML(xml);
        this.Objeto = Objeto;
        TipoRect2DAsset = (TipoRect2DAsset)xm.Nodo("T", "", "0", true, false, false).ToINT();
        this.Nombre = xm.Nodo("N--T", "", "0", true, false, false);
        this.IDAsset = xm.Nodo("IDAsset", "", "0", true, false, false).ToLong();
        this.PID = xm.Nodo("PID", "", "0", true, false, false).ToLong();
        AnchorType = (AnchorType)xm.Nodo("At", "", "0", true, false, false).ToINT();
        Pivot = xm.Nodo("p", "", new Vector2(0.5f, 0.5f).ToString(), true, false, false).toVector2();
        PositionRelative = xm.Nodo("pr", "", "0", true, false, false).toVector2();
        AspectRatio = xm.Nodo("ar", "", Canvas2DController.AspectRatio().ToString(), true, false, false).ToFloat();
        SizeRelative = xm.Nodo("sr", "", "0", true, false, false).toVector2();
        Rotation = xm.Nodo("r", "", Quaternion.identity.ToString(), true, false, false).toQuaternion();
        ZOrder = xm.Nodo("Zo", "", "0", true, false, false).ToINT();
        FromXML_Hijos(xm.Nodo("Hijos", "", "0", true, false, false), SIX2D.Canvas2D);
       
        this.Delete = xm.Nodo("del", "", "0", true, false, false).toBool();
        this.Visible = xm.Nodo("v", "", "0", true, false, false).toBool();
        this.DataSourceID = xm.Nodo("DatsID", "", "-1", true, false, false).ToLong();
        FromXML_Especifico(xm.Nodo("Esp", "", "0", true, false, false), Objeto);
    }
 
    public virtual void FromXML_Especifico(string xml, Rect2DAsset Objeto)
    {
    }
 
    /// <summary>
    /// Wraps each child's XML inside a single Hijos node. Every child receives the same
    /// idAssetPadre.
    /// </summary>
    private StringBuilder ToXML_Hijos(bool Clonando, long idAssetPadre)
    {
        PTW_XML xml = new PTW_XML();
        int size = Hijos.Count;
        for (int i = 0; i < size; i++)
        {
            xml.XML.Append(Hijos[i].ToXML(Clonando, idAssetPadre));
        }
        return xml.CrearNodoFinal("Hijos", xml.XML);
    }
 
    /// <summary>
    /// Copies the source's values, IDAsset included, so both objects end up with the same ID. The
    /// layout setters run before MyRect is replaced, so they write into the previously attached
    /// RectTransform. AnchorType comes after the swap and applies to the new one.
    /// </summary>
    public virtual void FromControl(Rect2DAsset tmp1)
    {
        this.TipoRect2DAsset = tmp1.Rect2DAssetData.TipoRect2DAsset;
        this.Nombre = tmp1.Rect2DAssetData.Nombre;
        this.IDAsset = tmp1.Rect2DAssetData.IDAsset;
        this.Pivot = tmp1.Rect2DAssetData.Pivot;
        this.PositionRelative = tmp1.Rect2DAssetData.PositionRelative;
        this.AspectRatio = tmp1.Rect2DAssetData.AspectRatio;
        this.SizeRelative = tmp1.Rect2DAssetData.SizeRelative;
        this.Rotation = tmp1.Rect2DAssetData.Rotation;
        this.ZOrder = tmp1.Rect2DAssetData.ZOrder;
        this.Delete = tmp1.Rect2DAssetData.Delete;
        this.Visible = tmp1.Rect2DAssetData.Visible;
        this.MyRect = tmp1.MyRect;
        this.AnchorType = tmp1.Rect2DAssetData.AnchorType;
    }
 
    public virtual void ToControl()
    {
        ToControl(this.Objeto);
    }
 
    /// <summary>
    /// Writes this object's values into the target's data, ID included. PositionRelative and
    /// SizeRelative are read from this object's pixels and converted back on the target side.
    /// </summary>
    public virtual void ToControl(Rect2DAsset tmp1)
    {
        tmp1.Rect2DAssetData.TipoRect2DAsset = this.TipoRect2DAsset;
        tmp1.Rect2DAssetData.Nombre = this.Nombre;
        tmp1.Rect2DAssetData.IDAsset = this.IDAsset;
        tmp1.Rect2DAssetData.Pivot = this.Pivot;
        tmp1.Rect2DAssetData.PositionRelative = this.PositionRelative;
        tmp1.Rect2DAssetData.AspectRatio = this.AspectRatio;
        tmp1.Rect2DAssetData.SizeRelative = this.SizeRelative;
        tmp1.Rect2DAssetData.Rotation = this.Rotation;
        tmp1.Rect2DAssetData.ZOrder = this.ZOrder;
        tmp1.Rect2DAssetData.Delete = this.Delete;
        tmp1.Rect2DAssetData.Visible = this.Visible;
        tmp1.Rect2DAssetData.AnchorType = this.AnchorType;
    }
}
