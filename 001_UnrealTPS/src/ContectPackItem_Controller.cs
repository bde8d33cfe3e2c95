/*
 * Drives one row of a content-pack list. Init fills the labels from the pack and sizes the row,
 * showing an attach-point dropdown only for footwear. Add_Click adds or removes the pack through
 * PanelMorph3d_Controller, depending on the toggle. When adding, it passes the anchor whose name
 * matches the dropdown's selected text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MORPH3D.COSTUMING;

public class ContectPackItem_Controller : MonoBehaviour
{
	public Toggle Seleccionado;

	public Text CaptionText;

	public GameObject tempPack;

	public float AltoNormal = 25f;

	public float AltoProp = 50f;

	public PanelMorph3d_Controller PanelMorph3d_Controller;

	public ContenPackPTW ContenPackPTW;

	public Text Type;

	public Dropdown AttachPoint;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Add_Click()
	{
		if (Seleccionado.isOn)
		{
			PanelMorph3d_Controller.AddContentPack(tempPack, DropValuetoAnchorPoint());
		}
		else
		{
			PanelMorph3d_Controller.DelContentPack(tempPack);
		}
	}

	internal void Init(GameObject tempPack, PanelMorph3d_Controller PanelMorph3d_Controller, ContenPackPTW ContenPackPTW, ContentsPackPTW_Controller Manager)
	{
		// Init runs on the passed pack before its MeshType and anchor list are read below.
		ContenPackPTW.Init();
		// Uses the mesh type of the first CoreMeshMetaData found in the pack's children, inactive
		// ones included.
		Type.text = tempPack.GetComponentInChildren<CoreMeshMetaData>(includeInactive: true).meshType.ToString();
		CaptionText.text = ((UnityEngine.Object)tempPack).name;
		Seleccionado.isOn = false;
		this.tempPack = tempPack;
		this.PanelMorph3d_Controller = PanelMorph3d_Controller;
		this.ContenPackPTW = ContenPackPTW;
		if (ContenPackPTW.MeshType == MORPH3D.CONSTANTS.MESH_TYPE.FOOTWEAR)
		{
			GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, AltoProp);
			InitAttachPoint(ContenPackPTW);
		}
		else
		{
			((Component)AttachPoint).gameObject.SetActive(false);
			GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, AltoNormal);
		}
	}

	private void InitAttachPoint(ContenPackPTW contenPackPTW)
	{
		AttachPoint.ClearOptions();
		List<string> list = new List<string>();
		// Only enabled anchors become options, so dropdown indices need not match list indices,
		// which is why DropValuetoAnchorPoint matches by name.
		for (int i = 0; i < contenPackPTW.AnchorsPointsProps_PTW.Count; i++)
		{
			if (contenPackPTW.AnchorsPointsProps_PTW[i].enabled)
			{
				list.Add(contenPackPTW.AnchorsPointsProps_PTW[i].Name);
			}
		}
		AttachPoint.AddOptions(list);
	}

	public void SeleccionadoValor(bool valor)
	{
		SeleccionadoValor(valor, null);
	}

	internal void SeleccionadoValor(bool valor, ContentPack_and_ContentPackData contentPack_and_ContentPackData)
	{
		// The public overload passes null, which only sets the toggle; either way the dropdown is
		// locked while the row is selected.
		Seleccionado.isOn = valor;
		if (contentPack_and_ContentPackData != null && contentPack_and_ContentPackData.ContentPackData.AnchorPointPropsSeleccionado != null)
		{
			AttachPoint.value = NombreAttachPontTODropValue(contentPack_and_ContentPackData.ContentPackData.AnchorPointPropsSeleccionado.Name);
		}
		((Selectable)AttachPoint).interactable = !valor;
	}

	public int NombreAttachPontTODropValue(string NombreAttatc)
	{
		for (int i = 0; i < AttachPoint.options.Count; i++)
		{
			if (AttachPoint.options[i].text == NombreAttatc)
			{
				return i;
			}
		}
		// When no option has that text, the first option is chosen.
		return 0;
	}

	public AnchorPointProps_PTW DropValuetoAnchorPoint()
	{
		for (int i = 0; i < ContenPackPTW.AnchorsPointsProps_PTW.Count; i++)
		{
			// Returns the first anchor, enabled or not, whose name equals the selected option's
			// text, and null if none does.
			if (ContenPackPTW.AnchorsPointsProps_PTW[i].Name == AttachPoint.options[AttachPoint.value].text)
			{
				return ContenPackPTW.AnchorsPointsProps_PTW[i];
			}
		}
		return null;
	}
}
