/*
 * Audio key row whose ToPath stores the slider volume, then has the clip row push the change.
 */
using UnityEngine;

public class PropiedadAudio_KeyController : AnimationMIMENIX_Key_Controller
{
    
 
    public override void ToPath()
    {
        base.ToPath();
       AnimClip_Controller.ToPath();
    }

    public override void init(KeyAnim KeyAnim, AnimClip_Controller AnimClip_Controller)
    {
        base.init(KeyAnim, AnimClip_Controller);
    }
}
