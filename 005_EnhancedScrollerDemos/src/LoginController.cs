/*
 * Moves the camera's local z by z times screen width over 2560, once in Awake; at 1280 px wide, z
 * of -10 becomes -15.
 */
using UnityEngine;

public class LoginController : MonoBehaviour {

    //rellena l pantalla arriba y abajo
    public void AjustarCamara() {
        GetComponent<Camera>().transform.localPosition += new Vector3(0,
     0, (Screen.width * GetComponent<Camera>().transform.localPosition.z) // distancia actual del eje z
           / 2560f); //2560 px width

    }


	void Awake () {
        AjustarCamara();
	}
	
	void Start () {
	
	}
}
