/*
 * Builds an icosphere by cloning the IcosphereHard template, adding a pb_Object to the clone and
 * importing the clone's own mesh into it as triangles without smoothing. The result is then passed
 * to a DrawPoligonPTW_Controller. Init writes defaults while Cancel is held true, so only its last
 * call generates.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;
using System.Linq;
using UIWidgets;
using UnityEngine.UI;

public class IcosahedroGeneratorController : MonoBehaviour
{
    public GameObject IcosphereHard;

    public SpinnerFloat radius ;
    public RangeSlider subdivisions ;

    bool Cancel = true;
    public DrawPoligonPTW_Controller DrawPoligonPTW_Controller;

    internal void Init(DrawPoligonPTW_Controller drawPoligonPTW_Controller)
    {

        Cancel = true;
        radius.Value = 0.5f;
        subdivisions.ValueMax = 2;

        DrawPoligonPTW_Controller = drawPoligonPTW_Controller;
        gameObject.SetActive(true);
        Cancel = false;

        ToPb_Object();
    }

    public void ToPb_Object()
    {
        if (!Cancel)
        {
            var n = ObjectPTW.Instantiate(IcosphereHard);
            n.SetActive(true);
            var pbo = n.AddComponent<pb_Object>();
            // Empties the new pb_Object so the import fills it from scratch.
            pbo.Clear();

            pb_MeshImporter import = new pb_MeshImporter(pbo);
            pb_MeshImporter.Settings settings = new pb_MeshImporter.Settings();
            settings.quads = false;
            settings.smoothing = false;


            import.Import(n, settings);


            pbo.RefreshAll(RefreshMask.All);

            DrawPoligonPTW_Controller.fromPb_objet(pbo, false);
            // Real-time UV generation is turned off after the mesh is handed over and before
            // RefreshNew.
            DrawPoligonPTW_Controller.GenerarUVpintarRealTime = false;
            DrawPoligonPTW_Controller.RefreshNew();


        }
    }
}
