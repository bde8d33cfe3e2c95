/*
 * Shows and edits the anchor preset of one Rect2DAsset. Init stores the asset and calls ToForm,
 * which shows the preset image when the asset's data has a PID above zero and otherwise activates
 * NoParent. The AnchorType value is used as the index into both presets and AnchorsImages, so both
 * arrays must follow the enum's order.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnchorsPresetsController : MonoBehaviour
{
	public GameObject AnchorPresetPanel;
	public Image ImageAnchor;
	public Sprite[] AnchorsImages;
	public Button[] presets;
	Rect2DAsset Asset2d;
	public GameObject NoParent;
	public void Init(Rect2DAsset Asset)
	{
		Asset2d = Asset;
		ToForm();
	}

	public void Anchor_Click()
	{
		if (!AnchorPresetPanel.activeInHierarchy)
		{
			AnchorPresetPanel.gameObject.SetActive(true);
			// Highlights the button of the current preset each time the panel opens.
			presets[(int)Asset2d.Rect2DAssetData.AnchorType].Select();
		}
		else
		{
			AnchorPresetPanel.gameObject.SetActive(false);
		}
	}

	public void Preset_Click(int Preset)
	{
		AnchorPresetPanel.gameObject.SetActive(false);
		SetAnchorPresetImage((AnchorType)Preset);
		Asset2d.SetAnchor((AnchorType)Preset);
	}

	public void ToForm()
	{
		if (Asset2d.Rect2DAssetData.PID > 0)
		{
			SetAnchorPresetImage(Asset2d.Rect2DAssetData.AnchorType);
			NoParent.SetActive(false);
		}
		else
		{
			NoParent.SetActive(true);
		}
	}

	public void SetAnchorPresetImage(AnchorType Type)
	{
		ImageAnchor.sprite = AnchorsImages[(int)Type];
	}
}
