/*
 * Raises a material's render queue by AddQueue when the object starts: the Renderer's shared
 * material, or, if there is no Renderer, the Projector's material a tenth of a second later.
 */
using UnityEngine;

public class ExplosionsShaderQueue : MonoBehaviour
{
   public int AddQueue = 1;
   private Renderer rend;
   
   void Start()
   {
      rend = GetComponent<Renderer>();
      if(rend != null)
      {
         rend.sharedMaterial.renderQueue += AddQueue;
      }
      else
      {
         Invoke("SetProjectorQueue", 0.1f);
      }
   }
   
   void SetProjectorQueue()
   {
      var projector = GetComponent<Projector>();
      projector.material.renderQueue += AddQueue;
   }
   
   void OnDisable()
   {
      if(rend != null)
      {
         // -1 makes the material fall back to its shader's queue; only the Renderer case is reset.
         rend.sharedMaterial.renderQueue = -1;
      }
   }
}
