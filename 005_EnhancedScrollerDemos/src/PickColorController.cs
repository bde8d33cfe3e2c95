/*
 * Edits a color with three 0–255 sliders, shows it on a preview Image, and sends it to AvisarA as
 * PickColor_Seleccionado on apply.
 */
using UnityEngine;
using UnityEngine.UI;
public class PickColorController : MonoBehaviour {
public Slider Rojo, Verde, Azul;
public Image ColorMuestra;
public GameObject AvisarA;

  public void Aplicar_Click()
  {
    if (AvisarA != null) { AvisarA.SendMessage("PickColor_Seleccionado",new Color32((byte)Rojo.value,(byte)Verde.value,(byte)Azul.value,255)); }
  }

	void Start () {
	
	}
	
	void Update () {
	
	}

  public void UpdateColor()
  {
    ColorMuestra.color = new Color32((byte)Rojo.value,(byte)Verde.value,(byte)Azul.value,255);

  }
  /// <summary>
  /// Loads the given color into the sliders and preview before the panel is activated.
  /// </summary>
  public void Show(Color32 Color) {
    Rojo.value = Color.r;
    Verde.value = Color.g;
    Azul.value = Color.b;
    ColorMuestra.color = Color;
    gameObject.SetActive(true);
  }
  public void Hide() {
    gameObject.SetActive(false);
  }
}
