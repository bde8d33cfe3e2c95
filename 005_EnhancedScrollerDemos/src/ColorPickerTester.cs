/*
 * Keeps a renderer's material color equal to an HSVPicker's color, setting it once at Start and
 * again on each change.
 */
using UnityEngine;

public class ColorPickerTester : MonoBehaviour {
    public Renderer renderer;
    public HSVPicker picker;

    private void Start() {
        picker.onValueChanged.AddListener(color => {
            renderer.material.color = color;
        });
        renderer.material.color = picker.currentColor;
    }
}
