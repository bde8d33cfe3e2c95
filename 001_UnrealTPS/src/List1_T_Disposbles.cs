/*
 * Pools copies of one prefab across two lists: DameObjetoLibre moves the first free copy into
 * ObjetosUsados or, when none is free, instantiates a new unparented one, and Relase moves a used
 * copy back and parents it under PadreCuandoEstaReciclado.
 */
using System.Collections.Generic;
using UnityEngine;

public class List1_T_Disposbles 
{
	GameObject Objeto;
	Transform PadreCuandoEstaReciclado;

	public List<GameObject> ObjetosUsados = new List<GameObject>();
	public List<GameObject> ObjetosReciclados = new List<GameObject>();
	public List1_T_Disposbles(GameObject Objeto, Transform PadreCuandoEstaReciclado)
	{
		this.Objeto = Objeto;
		this.PadreCuandoEstaReciclado = PadreCuandoEstaReciclado;
	}

	public GameObject DameObjetoLibre()
	{
		if(ObjetosReciclados.Count == 0) 
		{
			GameObject ObjetoTemporal = GameObject.Instantiate(Objeto, null);

			ObjetosUsados.Add(ObjetoTemporal);
			return ObjetoTemporal;
		}

		GameObject PrimerObjetos = ObjetosReciclados[0];

		ObjetosReciclados.Remove(PrimerObjetos);

		ObjetosUsados.Add(PrimerObjetos);
		return PrimerObjetos;
	}

	public void Relase(GameObject objeto)
	{
		GameObject objetoexiste = ObjetosUsados.Find(e => e == objeto);

		// Objects this pool did not hand out, or that were already released, are ignored.
		if (objetoexiste != null)
		{
			ObjetosUsados.Remove(objetoexiste);
			ObjetosReciclados.Add(objetoexiste);

			objetoexiste.transform.SetParent(PadreCuandoEstaReciclado);

		}
	}

	public void ReleaseAll()
    {
		// Runs backwards because each Relase removes that entry, so the lower indices stay valid.
		for (int i = ObjetosUsados.Count - 1; i >= 0; i--)
		{
			Relase(ObjetosUsados[i]);
		}
    }


}
