using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class ForcedReset : MonoBehaviour
{
    //This script is for demonstration purposes only!

    private void Update()
    {
        // The "ResetObject" button must be defined for CrossPlatformInput.
        if (CrossPlatformInputManager.GetButtonDown("ResetObject"))
        {
            //...reload the scene
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
        }
    }
}
