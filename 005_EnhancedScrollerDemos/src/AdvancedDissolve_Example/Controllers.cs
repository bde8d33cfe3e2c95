// Stand-in for Amazing Assets Advanced Dissolve (author-modified; not in the tree): the example controller
// components (cutout, edge, box/cone/cylinder/plane/sphere/XYZ masks) as the author changed them to hold
// Material2MaterialDisolver pairs and mask objects. Plain: they hold their materials and mask objects;
// the keyword calls only matter to the shaders, which do not run here. Written from the scripts' calls.
using UnityEngine;

namespace AdvancedDissolve_Example
{
    public class Controller_Cutout : MonoBehaviour
    {
        public Material2MaterialDisolver[] materials;
    }
    public class Controller_Edge : MonoBehaviour
    {
        public Material2MaterialDisolver[] materials;
    }
    public class Controller_Mask_Box : MonoBehaviour
    {
        public void UpdateMaskKeyword() { }
        public Material2MaterialDisolver[] materials;
        public GameObject box1;
        public GameObject box2;
        public GameObject box3;
        public GameObject box4;
        public void UpdateMaskCountKeyword(int count) { }
    }
    public class Controller_Mask_Cone : MonoBehaviour
    {
        public void UpdateMaskKeyword() { }
        public Material2MaterialDisolver[] materials;
    }
    public class Controller_Mask_Cylinder : MonoBehaviour
    {
        public void UpdateMaskKeyword() { }
        public Material2MaterialDisolver[] materials;
        public GameObject cylinder1;
        public GameObject cylinder2;
        public GameObject cylinder3;
        public GameObject cylinder4;
        public void UpdateMaskCountKeyword(int count) { }
    }
    public class Controller_Mask_Cylinder_Alt : MonoBehaviour
    {
        public Material2MaterialDisolver[] materials;
    }
    public class Controller_Mask_Plane : MonoBehaviour
    {
        public void UpdateMaskKeyword() { }
        public Material2MaterialDisolver[] materials;
        public GameObject plane1;
        public GameObject plane2;
        public GameObject plane3;
        public GameObject plane4;
        public void UpdateMaskCountKeyword(int count) { }
    }
    public class Controller_Mask_Sphere : MonoBehaviour
    {
        public void UpdateMaskKeyword() { }
        public Material2MaterialDisolver[] materials;
        public GameObject sphere1;
        public GameObject sphere2;
        public GameObject sphere3;
        public GameObject sphere4;
        public void UpdateMaskCountKeyword(int count) { }
    }
    public class Controller_Mask_XYZ_Axis : MonoBehaviour
    {
        public void EnableMaskKeyword() { }
        public Material2MaterialDisolver[] materials;
    }
}
