// The author's own code, missing from the tree, written from its callers: LensFlareProPTW, the saved
// settings of the sun's lens flare (the ProFlare component): on/off, kind, scale and maximum distance;
// taken from a flare (FromFlare), applied to the flare of a light (ToFlare, making the flare the first
// time), saved in a "LPF" node and interpolated between two keys of the sky.
using System.Text;
using UnityEngine;

public class LensFlareProPTW
{
	public bool enabled = true;
	public int Tipo;
	public float MultiplicadorScale = 1f;
	public float GlobalMaxDistance = 20000f;
	/// <summary>El componente del destello al que se aplican los datos.</summary>
	public ProFlare ProFlare;

	/// <summary>Toma los datos del destello (y se queda con él).</summary>
	public void FromFlare(ProFlare Flare)
	{
		ProFlare = Flare;
		if (Flare == null) return;
		enabled = Flare.enabled;
		Tipo = Flare.Tipo;
		MultiplicadorScale = Flare.MultiplicadorScale;
	}

	/// <summary>
	/// Aplica los datos al destello de la luz; si aún no lo había, lo crea como hija de la luz y
	/// devuelve true (quien llama lo coloca).
	/// </summary>
	public bool ToFlare(Light Luz)
	{
		bool creado = false;
		if (ProFlare == null)
		{
			GameObject go = new GameObject("ProFlare");
			if (Luz != null) go.transform.SetParent(Luz.transform, false);
			ProFlare = go.AddComponent<ProFlare>();
			creado = true;
		}
		ProFlare.enabled = enabled;
		ProFlare.Tipo = Tipo;
		ProFlare.MultiplicadorScale = MultiplicadorScale;
		return creado;
	}

	/// <summary>
	/// Aplica los datos a ese destello (el de una luz de la escena); si es null se le da el propio,
	/// o uno nuevo, y quien llama se queda con él.
	/// </summary>
	public void ToFlare(ref ProFlare Flare)
	{
		if (Flare == null)
		{
			Flare = ProFlare != null ? ProFlare : new GameObject("ProFlare").AddComponent<ProFlare>();
		}
		ProFlare = Flare;
		Flare.enabled = enabled;
		Flare.Tipo = Tipo;
		Flare.MultiplicadorScale = MultiplicadorScale;
	}

	public StringBuilder ToXML()
	{
		PTW_XML XML = new PTW_XML();
		XML.CrearNodo("E", enabled, true);
		XML.CrearNodo("T", Tipo, true);
		XML.CrearNodo("MS", MultiplicadorScale, true);
		XML.CrearNodo("GMD", GlobalMaxDistance, true);
		return XML.CrearNodoFinal("LPF", XML.XML);
	}

	/// <summary>Lee el contenido del nodo "LPF" (vacío: se queda como está).</summary>
	public void FromXML(string xml)
	{
		if (string.IsNullOrEmpty(xml) || xml == "0") return;
		PTW_XML XML = new PTW_XML(xml);
		enabled = PTW_XML.buleano(XML.Nodo("E", "", enabled ? "1" : "0"));
		XML.Reset();
		Tipo = XML.ToINT(XML.Nodo("T", "", Tipo.ToString()));
		XML.Reset();
		MultiplicadorScale = PTW_XML.ToFloat(XML.Nodo("MS", "", "1"));
		XML.Reset();
		GlobalMaxDistance = PTW_XML.ToFloat(XML.Nodo("GMD", "", "20000"));
	}

	public LensFlareProPTW Clone()
	{
		LensFlareProPTW c = new LensFlareProPTW();
		c.enabled = enabled;
		c.Tipo = Tipo;
		c.MultiplicadorScale = MultiplicadorScale;
		c.GlobalMaxDistance = GlobalMaxDistance;
		c.ProFlare = ProFlare;
		return c;
	}

	/// <summary>Los datos entre este y To (on/off y tipo saltan a mitad de camino).</summary>
	public LensFlareProPTW Interpolar(LensFlareProPTW To, float Porcentaje, EaseType Ease)
	{
		LensFlareProPTW c = Clone();
		if (To == null) return c;
		c.MultiplicadorScale = FloatPTW.Lerp(MultiplicadorScale, To.MultiplicadorScale, Porcentaje, Ease);
		c.GlobalMaxDistance = FloatPTW.Lerp(GlobalMaxDistance, To.GlobalMaxDistance, Porcentaje, Ease);
		if (Porcentaje >= 0.5f)
		{
			c.enabled = To.enabled;
			c.Tipo = To.Tipo;
		}
		return c;
	}
}
