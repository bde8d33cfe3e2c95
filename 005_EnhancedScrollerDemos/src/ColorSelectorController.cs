/*
 * Runs an RGB picker panel that slides in and out through its PTWTweenGui_Rectransform tween. On
 * apply it stores the slider color and sends AvisarA the filter name passed to Show.
 */
using UnityEngine;
using UnityEngine.UI;
public class ColorSelectorController : MonoBehaviour {
public Slider Rojo, Verde, Azul;
public GameObject AvisarA;
public Text CaptionText;
public Color32 ColorSeleccionado;
public string Filtro="";
public PTWTweenGui_Rectransform PTWTweenGui_Rectransform;

  public void Aplicar_Click()
  {
    // Slider values are truncated to bytes, so 200.7 becomes 200. The color is stored before
    // messaging, so a receiver can read it back.
    ColorSeleccionado = new Color32((byte)Rojo.value,(byte)Verde.value,(byte)Azul.value,255);
    if (AvisarA != null) { AvisarA.SendMessage("ColorSelectorController_AplicarFiltro",Filtro); }
  }
  public void Show(string Filtro, string CaptionText){
    gameObject.SetActive(true);
    this.Filtro = Filtro;
    this.CaptionText.text = CaptionText ?? "";
    PTWTweenGui_Rectransform.Saliendo = false;
    PTWTweenGui_Rectransform.AvisaraGameObjectalTerminar = true;
    PTWTweenGui_Rectransform.init();
  }
  public void Hide(){
    PTWTweenGui_Rectransform.Saliendo = true;
    PTWTweenGui_Rectransform.AvisaraGameObjectalTerminar = true;
    PTWTweenGui_Rectransform.init();
  }
  /// <summary>
  /// Private, so it can only run when reached by name as a Unity message once the tween finishes.
  /// </summary>
  private void PTWTweenGui_Fin()
  {
    if (PTWTweenGui_Rectransform.Saliendo)
    {
      gameObject.SetActive(false);
    }
    else
    {
      gameObject.SetActive(true);
    }
  }
	void Awake () {
    PTWTweenGui_Rectransform = gameObject.GetComponent<PTWTweenGui_Rectransform>();
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
