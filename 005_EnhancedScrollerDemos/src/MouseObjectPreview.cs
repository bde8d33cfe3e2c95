// The author's own code, missing from the tree, written from its callers (BehaviorEnemyOptionsController,
// OpcionesManadasController): MouseObjectPreview, the picture of an object shown in a panel (its
// camera renders it into the panel's RawImage). SetTarget frames the object: the camera looks at the
// centre of its bounds from far enough to see it whole; dragging the mouse over it turns the camera
// round the object.
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseObjectPreview : MonoBehaviour, IDragHandler
{
	public Camera mainCamera;
	public GameObject Target;
	public float Velocidad = 0.5f;
	private Vector3 Centro;
	private float Distancia = 3f;

	public void SetTarget(GameObject Target)
	{
		this.Target = Target;
		if (Target == null)
			return;
		Bounds b = new Bounds(Target.transform.position, Vector3.zero);
		Renderer[] Renderers = Target.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < Renderers.Length; i++)
		{
			if (i == 0) b = Renderers[0].bounds;
			else b.Encapsulate(Renderers[i].bounds);
		}
		Centro = b.center;
		Distancia = Mathf.Max(b.extents.magnitude * 2.5f, 1f);
		Encuadrar(mainCamera != null ? -mainCamera.transform.forward : Vector3.back);
	}

	private void Encuadrar(Vector3 Direccion)
	{
		if (mainCamera == null)
			return;
		if (Direccion.sqrMagnitude < 1e-8f)
			Direccion = Vector3.back;
		mainCamera.transform.position = Centro + Direccion.normalized * Distancia;
		mainCamera.transform.LookAt(Centro);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (mainCamera == null || Target == null)
			return;
		Quaternion giro = Quaternion.AngleAxis(eventData.delta.x * Velocidad, Vector3.up);
		Encuadrar(giro * (mainCamera.transform.position - Centro));
	}
}
