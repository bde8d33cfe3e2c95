/*
 * Copies snow and water levels between two sliders and the city's climate data in both directions,
 * with Cargando stopping one direction from running inside the other. Init must set Cscape before
 * either direction is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class CScapeClimaPropiedadesController : MonoBehaviour
{


	public SliderPTW Nieve;
	public SliderPTW Water;
	public CScapePTW Cscape;
	bool Cargando;

	public void Init(CScapePTW Cscape){
		this.Cscape = Cscape;
	}

	public void ToForm(){
		if (Cargando) {
			return;
		}
		Cargando = true;
		Nieve.value = Cscape.CityData.ClimaData.Nieve;
		Water.value=Cscape.CityData.ClimaData.Water;
					
		Cargando = false;

	}
	public void ToPath(){
		if (Cargando) {
			return;
		}
		Cargando = true;
		Cscape.CityData.ClimaData.Nieve = Nieve.value;
		Cscape.CityData.ClimaData.Water= Water.value;
		Cargando = false;

	}

}
