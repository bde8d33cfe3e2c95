/*
 * Holds the parent id, content id and selected anchor-point settings of one content pack and
 * converts them to and from a "CP" XML node. The constructor and Clone each take their own copy of
 * the anchor settings.
 */
using System.Text;

[System.Serializable]
public class ContentPackData
{
    public long IDContentPadre = -1;
    public string IDContent = "";
    public AnchorPointProps_PTW AnchorPointPropsSeleccionado = new AnchorPointProps_PTW();
    public ContentPackData(long IDContentPadre,string IDContent, AnchorPointProps_PTW AnchorPointSeleccionado )
    {
        this.IDContentPadre = IDContentPadre;
        this.IDContent = IDContent;
        AnchorPointPropsSeleccionado = AnchorPointSeleccionado!=null? AnchorPointSeleccionado.Clone():null;

    }

    public ContentPackData()
    {

    }

    internal StringBuilder toXML()
    {
        var PTW = new PTW_XML();
        PTW.CrearNodo("IDCP", IDContentPadre);
        PTW.CrearNodo("IDC", IDContent);
        // A null anchor is replaced by a default one on this object itself, so the anchor's XML is
        // written even when none was chosen.
        if (AnchorPointPropsSeleccionado == null)
        {
            AnchorPointPropsSeleccionado = new AnchorPointProps_PTW();
        }
        PTW.XML.Append(AnchorPointPropsSeleccionado.toXML());
      
        return PTW.CrearNodoFinal("CP");
    }

    internal void FromXML(StringBuilder nodo, ContentPackManager_Controller ContentPackManager)
    {
        var PTW= new PTW_XML(nodo);
        IDContentPadre = PTW.Nodo("IDCP").ToLong();
        IDContent = PTW.Nodo("IDC");
        if (AnchorPointPropsSeleccionado == null)
        {
            AnchorPointPropsSeleccionado = new AnchorPointProps_PTW();
        }
         // Anchor settings are read from the child "Ap" node into the existing instance.
         AnchorPointPropsSeleccionado.FromXML(PTW.NodotoStringBuilder("Ap"));

    }

    internal ContentPackData Clone()
    {
        var CPD = new ContentPackData(IDContentPadre, IDContent, AnchorPointPropsSeleccionado);
        return CPD;
    }
}
