using UnityEngine;
using TMPro;

public class posicionynegativa : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }

    public void Inicializar()
    {
    }

    // Update is called once per frame
    void Update () {
        Vector3 Posicion = this.transform.position;
        float y = this.transform.position.y;
    }
}
