using UnityEngine;

public class ngui : MonoBehaviour {

	// Use this for initialization
	void Start () {

    }

    public void iniciarAnimacion()
    {
    }

    public void TerminarAnimacion()
    {
    }

    // Update is called once per frame
    void Update () {
		
	}
}
