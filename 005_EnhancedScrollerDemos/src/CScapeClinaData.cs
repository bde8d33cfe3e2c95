/*
 * Holds the water and snow levels and pushes them into the street and building materials every
 * time one is set. Init must run first to assign the materials and shader property IDs. ToXML and
 * FromXML round-trip the two levels, and FromXML goes through the setters, so loading also updates
 * the materials.
 */
using UnityEngine;
using System.Text;

public class CScapeClinaData  {

	float _water = 0;
	float _nieve = 0;
	/// <summary>
	/// Filled by Init from shader property names; the setters need them to be set.
	/// </summary>
	public int CharcosID,NieveCalleID,_OclussionID;

	public Material Edificios;
	public Material Calles;


	public int _MaxSnow,_MinSnow;

	public float Water
	{
		get{
			return _water;
		}
		set{ 
			_water = value;
			// Puddles scale with water, so Water 0.5 sets 2.2.
			Calles.SetFloat (CharcosID,(value*4.4f));
		}
	}
	public float Nieve
	{
		get{
			return _nieve;
		}
		// For Nieve 0.5 the street value is -0.25, occlusion is 1.18 and both snow limits are 0.5;
		// any nonzero value turns the keyword on for both materials, and exactly zero turns it
		// off.
		set{ 
			_nieve = value;
			Calles.SetFloat (NieveCalleID,(value*-.5f));
			Edificios.SetFloat (_OclussionID, 1.68f-value);
			Edificios.SetFloat (_MaxSnow, 1f-value);
			Edificios.SetFloat (_MinSnow, 1f-value);
			if (value != 0) {
				Edificios.EnableKeyword ("_USE_SNOW_MOSS_DIRT_ON");
				Calles.EnableKeyword ("_USE_SNOW_MOSS_DIRT_ON");
			}
			else			{
				Calles.DisableKeyword ("_USE_SNOW_MOSS_DIRT_ON");
				Edificios.DisableKeyword ("_USE_SNOW_MOSS_DIRT_ON");
			}
		}
	}

	public void Init(Material Calles, Material Edificios)
	{
		this.Edificios = Edificios;
		this.Calles = Calles;
		CharcosID = Shader.PropertyToID ("_Puddles");
		NieveCalleID = Shader.PropertyToID ("_TVAO_LowValue");
		_OclussionID = Shader.PropertyToID ("_Occlusion");
		_MaxSnow=Shader.PropertyToID ("_MaxSnow");
		_MinSnow=Shader.PropertyToID ("_MinSnow");
	}




	public StringBuilder ToXML(){
		PTW_XML xml = new  PTW_XML ();
		xml.CrearNodo ("W", Water);
		xml.CrearNodo ("S", Nieve);
		// Wraps the W and S nodes in a CW node.
		return xml.CrearNodoFinal ("CW", xml.XML);
	}
	public void FromXML(string xml){
		PTW_XML xml2 = new PTW_XML (xml);
		Water = StringExtensions.ToFloat(xml2.Nodo("W"));
		Nieve = StringExtensions.ToFloat(xml2.Nodo("S"));
	}
}
