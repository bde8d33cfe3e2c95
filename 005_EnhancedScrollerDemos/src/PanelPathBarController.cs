using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty placeholder component; it has no behaviour yet.
/// </summary>
public class PanelPathBarController : MonoBehaviour {
    // Start is called before the first frame update
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }
}
