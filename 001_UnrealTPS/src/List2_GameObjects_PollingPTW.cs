// The author's own code, missing from the tree, written from its callers: List2_GameObjects_PollingPTW,
// a pool of copies of one template GameObject kept in two lists, the ones in use and the free ones
// (List1_GameObjects_PollingPTW is its one-list sibling).
using System.Collections.Generic;
using UnityEngine;

public class List2_GameObjects_PollingPTW
{
	#region Variables
	/// <summary>Los objetos dados y aún no liberados, en el orden en que se dieron.</summary>
	public List<GameObject> Objetos = new List<GameObject>();
	/// <summary>Los objetos liberados, listos para darse otra vez.</summary>
	public List<GameObject> ObjetosLibres = new List<GameObject>();

	private GameObject ItemInstaciar;
	private Transform Padre;
	#endregion

	/// <summary>
	/// El pool de copias de Item, hijas de Padre (o del padre de Item si no se da). La plantilla queda
	/// como está (activa, sus copias salen activas: DameCuboAgua lee el Data que pone su Awake); sólo se usan sus copias.
	/// </summary>
	public List2_GameObjects_PollingPTW(GameObject Item, Transform Padre = null)
	{
		ItemInstaciar = Item;
		this.Padre = Padre != null ? Padre : (Item != null ? Item.transform.parent : null);
	}

	public int Count
	{
		get { return Objetos.Count; }
	}

	public GameObject this[int index]
	{
		get { return Objetos[index]; }
	}

	/// <summary>
	/// Un objeto libre (uno liberado, o una copia nueva de la plantilla), ya en la lista de usados y
	/// al final de sus hermanos. Activar lo enseña; si no, se queda como esté.
	/// </summary>
	public GameObject DameObjetoLibre(bool Activar = true)
	{
		GameObject go = null;
		while (ObjetosLibres.Count > 0 && go == null)
		{
			go = ObjetosLibres[0];
			ObjetosLibres.RemoveAt(0);
		}
		if (go == null)
		{
			go = Object.Instantiate(ItemInstaciar, Padre, false);
			go.name = ItemInstaciar.name + "_" + (Objetos.Count + ObjetosLibres.Count);
		}
		go.transform.SetAsLastSibling();
		Objetos.Add(go);
		if (Activar) go.SetActive(true);
		return go;
	}

	/// <summary>El componente T del objeto libre que se da.</summary>
	public T DameObjetoLibre<T>(bool Activar = true) where T : Component
	{
		return DameObjetoLibre(Activar).GetComponent<T>();
	}

	/// <summary>Devuelve un objeto al pool (se oculta).</summary>
	public void ReleaseObject(GameObject Objeto)
	{
		if (Objeto == null) return;
		if (Objetos.Remove(Objeto))
		{
			ObjetosLibres.Add(Objeto);
		}
		Objeto.SetActive(false);
	}

	/// <summary>Devuelve todos los objetos al pool; Ocultar los oculta.</summary>
	public void ReleaseObjects(bool Ocultar = true)
	{
		for (int i = 0; i < Objetos.Count; i++)
		{
			if (Objetos[i] == null) continue;
			if (Ocultar) Objetos[i].SetActive(false);
			ObjetosLibres.Add(Objetos[i]);
		}
		Objetos.Clear();
	}

	/// <summary>El componente T de cada objeto en uso.</summary>
	public List<T> TolistAll<T>()
	{
		List<T> lista = new List<T>();
		for (int i = 0; i < Objetos.Count; i++)
		{
			if (Objetos[i] != null) lista.Add(Objetos[i].GetComponent<T>());
		}
		return lista;
	}

	/// <summary>Destruye todas las copias (la plantilla no).</summary>
	public void Dispose()
	{
		for (int i = 0; i < Objetos.Count; i++)
		{
			if (Objetos[i] != null) Object.Destroy(Objetos[i]);
		}
		for (int i = 0; i < ObjetosLibres.Count; i++)
		{
			if (ObjetosLibres[i] != null) Object.Destroy(ObjetosLibres[i]);
		}
		Objetos.Clear();
		ObjetosLibres.Clear();
	}
}
