/*
 * Loads animation data into an object's AnimacionesAnim3d_Controller from XML text and shows it in
 * the grid. Selections the grid sends back are stored and run on that controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScript : MonoBehaviour
{
    public AnimacionesAnim3d_Controller Objeto;
    AnimacionesAnim3d_Controller Anim3dController;
    public AnimationMIMENIXGrid_Controller AnimationMIMENIXGrid;
    public AnimationClipsSeleccionados AnimationClipsSeleccionados;
    [TextArea(12,100)]
    public string XMLanimaciones = "";
    void Start()
    {
        AnimationMIMENIXGrid.ToPathRaiseEvent += ToPath;
    }

    void ToPath(AnimationClipsSeleccionados AnimationClipsSeleccionados) {
        this.AnimationClipsSeleccionados = AnimationClipsSeleccionados;
        // Anim3dController is assigned only in CargarAnimaciones_Click, so that must run before
        // the grid sends a selection.
        Anim3dController.EjecutarAnimationClipsSeleccionados(AnimationClipsSeleccionados);
    }

   
    public void CargarAnimaciones_Click()
    {
        Anim3dController = Objeto.GetComponentInChildren<AnimacionesAnim3d_Controller>();
        // With no XML text, the controller's current state is serialized first, so the load
        // round-trips its own data.
        if (XMLanimaciones == "") {
            if (Anim3dController)
                XMLanimaciones = Anim3dController.ToXML().ToString();
        }
        Anim3dController.FromXML(XMLanimaciones);
        AnimationMIMENIXGrid.Init(Anim3dController);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
