/*
 * Holds ground material entries, each pairing a PhysicMaterial with a tire marks renderer, a
 * particle emitter, a surface type, grip and drag. Awake copies the serialized entries whose
 * TipoMaterialFisica is Fisica into MaterialesSuelo, and GetGroundMaterial searches that list by
 * physic material. The index lookups read either the serialized array or MaterialesFisica,
 * depending on a ground flag. GetDensity turns a mesh's material into a density by matching
 * substrings of the material's name against a fixed table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVP
{
    //this class stores physic materials along with related tire marks and particle effects
    [System.Serializable]
    public class GroundMaterial
    {
        public GroundMaterial() { }

        public enum SurfaceType
        {
            Hard,
            Soft
        }

        public UnityEngine.PhysicMaterial physicMaterial;
        public TireMarksRenderer marksRenderer;
        public TireParticleEmitter particleEmitter;

        public SurfaceType surfaceType;
        /// <summary>
        /// Awake copies only entries left at Fisica into MaterialesSuelo, so any other value hides
        /// the entry from GetGroundMaterial.
        /// </summary>
        public TipoMaterialFisica TipoMaterialFisica = TipoMaterialFisica.Fisica;
        public float grip = 1f;

        public float drag = 0.1f;
    }

    public class GroundMaterialManager : MonoBehaviour
    {
        /// <summary>
        /// When the ground flag is set, DameGroundMaterial and DameMaterial index this array
        /// directly, including entries that Awake filtered out.
        /// </summary>
        [SerializeField] private GroundMaterial[] groundMaterials = new GroundMaterial[0];

        [HideInInspector]
        public List <GroundMaterial> MaterialesSuelo = new List<GroundMaterial>();

        public List<GroundMaterial> MaterialesFisica = new List<GroundMaterial>();

        private void Awake()
        {
            int ContadorMaterialesFisica = groundMaterials.Length;
            for (int i = 0; i < ContadorMaterialesFisica; i++)
            {
                if (groundMaterials[i].TipoMaterialFisica == TipoMaterialFisica.Fisica)
                {
                    MaterialesSuelo.Add(groundMaterials[i]);
                }
            }
        }

        /// <summary>
        /// Linear scan using Unity object equality, where the first match wins; returns null when
        /// nothing matches or before Awake has filled the list.
        /// </summary>
        public GroundMaterial GetGroundMaterial(PhysicMaterial physicMaterial)
        {
            int Tamano = MaterialesSuelo.Count;

            for (int i = 0; i < Tamano; i++)
            {
                if (MaterialesSuelo[i].physicMaterial == physicMaterial) return MaterialesSuelo[i];
            }

            return null;
        }

        public float GetDensity(PropiedadesAssetMesh PropiedadesAssetMesh)
        {
            float Densidad = 0;
            // Ground meshes get a fixed density of 1 without consulting any material.
            if (PropiedadesAssetMesh.EsSuelo)
            {
                Densidad = 1;
            }
            else
            {
                PhysicMaterial Material = DameMaterial(PropiedadesAssetMesh.PhysicsMaterialIndex, false);
                if (Material != null)
                {
                    // The table is in kg/m3 and is scaled by 0.001, so a name containing Wood
                    // yields 500 * 0.001 = 0.5, and the water fallback yields 1.
                    Densidad = GetDensityFromMaterial(Material.name) * 0.001f;
                }
                else
                {
                    // Index 0 makes DameMaterial return null, which lands here with the same value
                    // of 1 as water.
                    Densidad = 1;
                }
            }
            return Densidad;
        }

        /// <summary>
        /// Contains is case-sensitive and the first matching substring wins, so order matters:
        /// ConcreteLightWeight is tested before Concrete, because the reverse order would return
        /// 2240 for it instead of 1560.
        /// </summary>
        private float GetDensityFromMaterial(string materialName)
        {
            // La densidad se expresa en kg/m3

            if (materialName.Contains("Wood")) return 500; // Promedio para madera

            if (materialName.Contains("Iron") || materialName.Contains("Metal")) return 7870; // Densidad del hierro fundido

            if (materialName.Contains("Stone")) return 2550; // Promedio para piedra

            if (materialName.Contains("Paper")) return 925; // Promedio para papel

            if (materialName.Contains("ConcreteLightWeight")) return 1560; // Densidad del hormigón ligero

            if (materialName.Contains("Concrete")) return 2240; // Densidad del hormigón

            if (materialName.Contains("Clay")) return 2000; // Promedio para arcilla

            if (materialName.Contains("Aluminum")) return 2700; // Densidad del aluminio

            if (materialName.Contains("Gold")) return 19290; // Densidad del oro

            if (materialName.Contains("Bone")) return 1850; // Promedio para hueso

            if (materialName.Contains("Glass")) return 2600; // Promedio para vidrio

            if (materialName.Contains("Dirt")) return 1200; // Promedio para tierra

            if (materialName.Contains("Rubber")) return 1100; // Promedio para caucho

            if (materialName.Contains("Ice")) return 917; // Densidad del hielo

            if (materialName.Contains("PlasticSoft")) return 940; // Propileno

            if (materialName.Contains("PlasticHard")) return 1390; // Densidad Policarbonato

            if (materialName.Contains("Steel")) return 7872; // Densidad acero

            if (materialName.Contains("Copper")) return 8850; // Desidad Cobre

            if (materialName.Contains("Flour")) return 560; // Densidad harina de trigo

            if (materialName.Contains("Sugar")) return 1040; // Densidad azúcar granulado

            if (materialName.Contains("Lead")) return 11340; // Densidad Plomo

            if (materialName.Contains("Cork")) return 225; // Promedio para Corcho

            if (materialName.Contains("Water")) return 1000; // Densidad agua

            // An unmatched name logs a warning against this GameObject and falls back to water.
            DebugPTW.LogWarning($"No density value found for {materialName} default density of water is used for mass calculation.", transform.gameObject);
            return 1000; // Densidad del agua dulce
        }

        /// <summary>
        /// Unlike GetDensity, this overload passes the mesh's own EsSuelo flag, so ground meshes
        /// read from the serialized array.
        /// </summary>
        internal PhysicMaterial DameMaterial(PropiedadesAssetMesh propiedadesAssetMesh)
        {
            return DameMaterial(propiedadesAssetMesh.PhysicsMaterialIndex, propiedadesAssetMesh.EsSuelo);
        }

        /// <summary>
        /// Uses the index as given with no zero check, unlike DameMaterial; an out-of-range index
        /// throws.
        /// </summary>
        public GroundMaterial DameGroundMaterial(int PhysicsMaterialIndex, bool Essuelo)
        {
            if (Essuelo)
            {
                return groundMaterials[PhysicsMaterialIndex];
            }
            return MaterialesFisica[PhysicsMaterialIndex];
        }

        public PhysicMaterial DameMaterial(byte PhysicsMaterialIndex, bool Essuelo)
        {
            // Index 0 means no material; other indexes are one-based, so index 3 reads element 2
            // of the chosen collection.
            if (PhysicsMaterialIndex == 0)
            {
                return null;
            }
            if (Essuelo)
            {
                return groundMaterials[PhysicsMaterialIndex - 1].physicMaterial;
            }
            else
            {
                return MaterialesFisica[PhysicsMaterialIndex - 1].physicMaterial;
            }
        }
    }
}
