/*
 * Records the starting particlesScale in Start, in edit mode as well as play mode; Update does
 * nothing with it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ExplosionsParticleSystemScaler : MonoBehaviour
{
   public float particlesScale = 1f;
   private float oldScale;

   void Start()
   {
      oldScale = particlesScale;
   }
    
   void Update()
   {
   }
}
