/*
 * Gives an animated 3D asset's controller a link to the animation controller in its children,
 * found in Awake, and resets that animation when the slide is about to stop.
 */
using UnityEngine;
public class ControllerAssets_Asset3dAnimationPTW : ControllerAssets {

    public AnimacionesAnim3d_Controller AnimacionesAnim3d_Controller;
    public override void Awake()
    {
        base.Awake();
        // Passing true also finds the controller on inactive children.
        AnimacionesAnim3d_Controller = GetComponentInChildren<AnimacionesAnim3d_Controller>(true);
    }

    public override void PreStopDiapositiva()
    {
        base.PreStopDiapositiva();
        // Unity's bool conversion skips the reset when no controller was found or the one found
        // has been destroyed.
        if (AnimacionesAnim3d_Controller)
        {

            AnimacionesAnim3d_Controller.Reset(gameObject,"");
        }
    
    }
}
