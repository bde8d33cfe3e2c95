/*
 * Saves and restores an asset's dissolve-effect settings by routing them through a
 * DisolversPropiedad object. ToXML_Especifico fills that object from the asset and wraps its XML
 * in a "Disolvers" node. FromXML_Especifico reads the node back and pushes the values into
 * ControllerDisolversPTW_StandarAssets through AplicarTo. FromAsset copies the other way, from
 * that component into a given property object.
 */
using System.Text;


public class DisolversController : ControllerAssets
{
    /// <summary>
    /// Both AplicarTo and FromAsset read or write this component, so it must be assigned before
    /// either runs or they throw a NullReferenceException.
    /// </summary>
    public ControllerDisolversPTW ControllerDisolversPTW_StandarAssets;

    public override StringBuilder ToXML_Especifico()
    {
		PTW_XML stringBuilderPTW =new PTW_XML();
		DisolversPropiedad DP = new DisolversPropiedad(Asset.GameObject,false,null);
		DP.FromAsset(Asset);
		stringBuilderPTW.CrearNodo("",DP.ToXML(), true);
        return stringBuilderPTW.CrearNodoFinal("Disolvers", stringBuilderPTW.XML);
    }

    public override void FromXML_Especifico(StringBuilder xml)
    {
		PTW_XML STB = new PTW_XML(xml);
		DisolversPropiedad DP = new DisolversPropiedad(Asset.GameObject,false,null);
		// The parsed node is loaded into a new property object, which AplicarTo then applies to
		// the component.
		DP.FromXML(STB.NodotoStringBuilder("Disolvers", "", "0", true, false, false));
		AplicarTo(DP, null);
    }

    public override void ClearValoresFormulario()
    {
        base.ClearValoresFormulario();
    }

    public override void AplicarTo(UnityEngine.GameObject Go)
    {
        base.AplicarTo(Go);
    }
    public override void AplicarTo(PropiedadObjetoPTW PropiedadObjetoPTW , PathGameObject Path)
    {
        base.AplicarTo(PropiedadObjetoPTW, Path);
		// The cast assumes the caller passes a DisolversPropiedad; any other subtype throws
		// InvalidCastException after the base call has already run.
		DisolversPropiedad DP = (DisolversPropiedad)PropiedadObjetoPTW;
		ControllerDisolversPTW_StandarAssets.TipoDisolver = DP.TipoDisolver;
		ControllerDisolversPTW_StandarAssets.ActivarDisolvers = DP.ActivarDisolvers;
		// CopyFrom fills the component's existing A_Intensity with the saved values, so the two
		// objects are not tied together by an assignment.
		ControllerDisolversPTW_StandarAssets.A_Intensity.CopyFrom(DP.A_Intensity);
		ControllerDisolversPTW_StandarAssets.intensity = DP.intensity;
		ControllerDisolversPTW_StandarAssets.ColorEdge = DP.ColorEdge;
		ControllerDisolversPTW_StandarAssets.DissolveEdgeWidth = DP.DissolveEdgeWidth;
    }
    public override bool CopyEsPecificoTo(ControllerAssets Destino)
    {
        return base.CopyEsPecificoTo(Destino);
    }
    public void FromAsset(DisolversPropiedad Prop)
    {
        Prop.TipoDisolver = ControllerDisolversPTW_StandarAssets.TipoDisolver;
        Prop.ActivarDisolvers = ControllerDisolversPTW_StandarAssets.ActivarDisolvers;
        Prop.ColorEdge = ControllerDisolversPTW_StandarAssets.ColorEdge;
        Prop.intensity = ControllerDisolversPTW_StandarAssets.intensity;
        Prop.A_Intensity.CopyFrom(ControllerDisolversPTW_StandarAssets.A_Intensity);
        Prop.DissolveEdgeWidth = ControllerDisolversPTW_StandarAssets.DissolveEdgeWidth;
    }
}
