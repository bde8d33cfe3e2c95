/*
 * Applies AudioData settings to an AudioSource through an AudioController, draws the sound's 3D
 * range around the asset each frame, and reads the current settings back. Init stores the data and
 * the asset, takes the transform from the asset's polygon controller, creates the AudioController
 * if needed, applies the settings and enables the component. LateUpdate uses the fields Init sets,
 * so Init must run before the first frame that draws.
 */
using UnityEngine;

public class AudioControllerPTW : MonoBehaviour
{
    public AudioSource Audio;
    public AudioData AudioData;
    private Asset Asset;
    public Transform Objeto;
    public AudioController AudioController;

    public bool Inicializado;
    public void Init(AudioData AudioData, AssetBase Asset1)
    {
        Inicializado = true;
        this.AudioData = AudioData;
        this.Asset = (Asset)Asset1;
        Objeto = Asset.DrawPoligonPTW_Controller.Objeto.transform;
        if (AudioController == null)
        {
            AudioController = new AudioController();
            AudioController.Init(Audio);
        }

        AplicarTo();
        enabled = true;
    }
    public void AplicarTo()
    {

        if (AudioController == null)
        {
            AudioController = new AudioController();
            AudioController.Init(Audio);
        }

        AudioController.AplicarToControl(AudioData);
    }
    private void LateUpdate()
    {
        // The flag is set again every frame, before the visibility check.
        Asset.TieneGizmo3D=true;  
        if (Asset.VisibleGizmo3D)
        {
             if (AudioData.Is3D)
                 {
                     // Fill alpha follows the volume: at volume 0.5 the alpha is 0.1 × 0.5 = 0.05,
                     // so a silent source draws an invisible fill and only its wire outline shows.
                     IMDraw.Sphere3D(Objeto.position, Audio.minDistance, new Color(1, 0, 0, 0.1f*Audio.volume));
                     IMDraw.WireSphere3D(Objeto.position, Audio.minDistance, new Color(1, 0, 0, 1f));
                     IMDraw.Sphere3D(Objeto.position, Audio.maxDistance, new Color(1, 1, 0, 0.1f*Audio.volume));
                     IMDraw.WireSphere3D(Objeto.position, Audio.maxDistance, new Color(1, 1, 0, 1f));                 
                 }             
        }

    }

    /// <summary>
    /// Replaces the stored data, then applies it through the parameterless overload, which creates
    /// the AudioController if it is missing.
    /// </summary>
    internal void AplicarTo(AudioData audioData)
    {
        AudioData = audioData;
        AplicarTo();
    }


    internal AudioData FromAsset()
    {
        AudioData dat =new AudioData();
        // The controller fills the new instance through the ref parameter; AudioController must
        // already exist from Init or AplicarTo, or this line throws.
        AudioController.ToAudioData(ref dat);
        return dat;
    }
}
