// Stand-in for CScape (namespace CScape): CSRooftops, the rooftop details of a building. Plain.
// Written from the scripts' calls.
using UnityEngine;

namespace CScape
{
    public class CSRooftops : MonoBehaviour
    {
        public void AwakeMe()
        {
        }
    }
}
