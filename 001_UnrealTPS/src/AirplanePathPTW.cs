/*
 * Stores per-node path data, with control points kept relative to the node position. It also
 * provides a barrel-roll helper: once given a path, it animates the path's roll offset from 0 to
 * 360 degrees when B is pressed during playback, then resets the offset to zero.
 */
using System;
using UnityEngine;


[System.Serializable]
public class AirplaneNodePTW
{

    // donde se ubica en la escena
    public Vector3 Position;
    public float tangentStrength;// mueve el control point
    public float tangentAngleOffset;

    // [0 , 100%]
    public float PorcentajeEscena;

    public Vector3[] controlPoints;
    [HideInInspector]
    public AirplanePathPTW path;

    // posicion real del nodo en la escena
    public Vector3 LocalPosition3D
    {
        get {
            return Position;
        }
    }

    public AirplaneNodePTW(float PorcentajeEscena)
    {
        this.tangentStrength = 0.5f;
        this.tangentAngleOffset = 0.5f;
        this.PorcentajeEscena = PorcentajeEscena;
        this.Position = Vector3.zero;
        this.controlPoints = null;
        this.path = null;
    }

    /// <summary>
    /// Returns control point i moved into scene space by adding Position; it throws while
    /// controlPoints is still null, as the constructor leaves it.
    /// </summary>
    public Vector3 this[int i]
    {
        get {
            return controlPoints[i] + Position;
        }
    }

}





public class PathBarrelRoll
{


    public float rollingSpeed = 0.5f; // Velocidad de rotación del barrel roll

    private AirplanePathPTW path;
    private bool rolling = false;
    private float t;

    /// <summary>
    /// Must run before Update, because Update reads path.Playing.
    /// </summary>
    public void Start(AirplanePathPTW AirplanePath)
    {
        path = AirplanePath;
    }

    public void Update()
    {
        if (rolling)
        {
            Roll();
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.B) && path.Playing)
            {
                t = 0f;
                rolling = true;
            }
        }
    }

    private void Roll()
    {

        // With rollingSpeed 0.5, t reaches 1 after two seconds, so one roll takes about 2 s.
        t += Time.deltaTime * rollingSpeed;

        path.RollOffset = Mathf.Lerp(0f, 360f, t);


        if (t >= 1f)
        {
            // Barrel rolll terminado
            rolling = false;
            path.RollOffset = 0f; // Restablecer la rotación del roll
        }
    }


}
