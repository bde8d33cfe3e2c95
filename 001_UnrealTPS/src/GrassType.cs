using UnityEngine;

    /// <summary>
    /// Carries no fields; its Start and Update bodies run nothing.
    /// </summary>
    public class GrassType : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
