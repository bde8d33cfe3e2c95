/*
 * Draws a vertical height marker for a set of vertices. It takes their top and bottom from
 * Vertex.MasAltoBajoDerechaIzquierda, labels the difference, stretches a two-point line between
 * them and centres itself vertically. UpdateSize scales the marker with the camera zoom, and
 * visible or Visible show or hide it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurvaDragController : MonoBehaviour {

    public LineRenderer lr;
    public TextMesh Alto;
    // Use this for initialization
    void Start () {
        
    }

    // Update is called once per frame
    void Update () {
		
	}

    internal void UpdateEjerotacion(List<Vertex> puntos)
    {
        float ALTO = float.MinValue;
        float BAJO = float.MaxValue;
        float DERECHA = float.MinValue;
        float IZQUIERDA = float.MaxValue;

        int NumeroTotalPuntos = puntos.Count;
        
        for (int i = 0; i < NumeroTotalPuntos; i++)
        {
            BAJO = (puntos[i].point.y < BAJO) ? puntos[i].point.y : BAJO;
            ALTO = (puntos[i].point.y > ALTO) ? puntos[i].point.y : ALTO;
        }
        Vertex.MasAltoBajoDerechaIzquierda(puntos, out ALTO, out BAJO, out DERECHA, out IZQUIERDA);
        // The label shows the height with two decimals; for example ALTO 3.5 and BAJO 1.25 give
        // "2.25".
        Alto.text = (ALTO-BAJO).ToString("0.00");
        lr.SetPosition(0, new Vector3(transform.position.x, ALTO, transform.position.z));
        lr.SetPosition(1, new Vector3(transform.position.x, BAJO, transform.position.z));
        // Moves to the midpoint height while keeping x and z, so the marker sits centred on the
        // span.
        transform.position = new Vector3(transform.position.x, (ALTO + BAJO)*0.5f, transform.position.z);
    }

    internal void visible(bool drawCenter)
    {
        gameObject.SetActive(drawCenter);
    }
    
    /// <summary>
    /// Dibuja puntos con el tamaño del zoom en niveles
    /// </summary>
    /// <param name="Camara"></param>
    internal void UpdateSize(Camera Camara, Vector3 SizeInicial)
    {
        // Orthographic cameras use orthographicSize as the zoom and perspective ones the distance;
        // for example size 4 with SizeInicial 1 gives a scale of 2.
        float DistanciaCamara = (Camara.orthographic == true) ? Camara.orthographicSize : Vector3.Distance(transform.position, Camara.transform.position);
        transform.localScale = SizeInicial * (DistanciaCamara * 0.5f);
    }

    internal void Visible(bool valor)
    {
        gameObject.SetActive(valor);
    }
}
