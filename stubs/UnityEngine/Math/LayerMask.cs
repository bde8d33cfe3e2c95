// Stand-in for Unity: UnityEngine.LayerMask (bit mask of the 32 layers; a fixed table of layer names).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        int m_Mask;

        // The project's layer table. 0-5 are Unity's built-in names; the others are the names and
        // numbers the scripts use (27 "Terrain", 29 objects, 25 lights, 30 player, 31 rotation gizmo).
        static readonly string[] s_Names = BuildNames();

        static string[] BuildNames()
        {
            string[] n = new string[32];
            for (int i = 0; i < 32; i++) n[i] = "";
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[8] = "ObjetoSeleccionado";
            n[9] = "LayerWordlEdge";
            n[10] = "SIX2D_GUI";
            n[25] = "Luz";
            n[27] = "Terrain";
            n[29] = "objeto";
            n[30] = "Player";
            n[31] = "GizmoRotacion";
            return n;
        }

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < 32; i++)
                if (s_Names[i] == layerName) return i;
            return -1;
        }
    }
}
