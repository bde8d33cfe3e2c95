// The author's own code, missing from the tree, written from its callers: GizmoObjetoPTW, the base of the
// editor's clickable gizmos (VerticeGizmoPTW, VerticeGizmoObjetoEntero): its own cached transform, the
// object it stands for, the editor's gizmo and selection systems, and the Init/AwakeInt steps the
// subclasses extend.
using System.Collections.Generic;
using UnityEngine;

public class GizmoObjetoPTW : MonoBehaviour
{
	/// <summary>La transformada guardada (la propia; AwakeInt la refresca, p. ej. tras clonar).</summary>
	public new Transform transform;
	/// <summary>El objeto que representa el gizmo.</summary>
	protected GameObject _targetObject;
	/// <summary>True después del primer AwakeInt.</summary>
	protected bool Inicializado;
	public RTEditor_V12.EditorGizmoSystem_V12 EditorGizmoSystem;
	public RTEditor_V12.EditorObjectSelection_V12 EditorObjectSelection;

	public GameObject TargetObject
	{
		get { return _targetObject; }
	}

	/// <summary>Al crearse: guarda su transformada y el objeto al que representa.</summary>
	public virtual void AwakeInt()
	{
		transform = base.transform;
		if (_targetObject == null) _targetObject = gameObject;
		Inicializado = true;
	}

	/// <summary>Quita el objeto del gizmo de la selección del editor (si está seleccionado).</summary>
	public virtual void DesseleccionarObjeto()
	{
		if (EditorObjectSelection == null) return;
		List<GameObject> Seleccionados = new List<GameObject>(EditorObjectSelection.SelectedGameObjects);
		if (Seleccionados.Remove(gameObject))
		{
			EditorObjectSelection.SetSelectedObjects(Seleccionados, false, true);
		}
	}

	/// <summary>Al asignarle su objeto: se asegura de estar inicializado.</summary>
	public virtual void Init()
	{
		if (!Inicializado) AwakeInt();
	}
}
