/*
 * Every TimeDelayToReactivate seconds, starting immediately, switches each Transform under this
 * object, itself included, off and back on so its effects replay.
 */
using UnityEngine;

public class ExplosionDemoReactivator : MonoBehaviour
{
   public float TimeDelayToReactivate = 3f;
   void Start()
   {
      // The interval is read only here, so changing TimeDelayToReactivate later does not change
      // the repeat rate.
      InvokeRepeating("Reactivate", 0f, TimeDelayToReactivate);
   }
   void Reactivate()
   {
      var children = GetComponentsInChildren<Transform>();
      foreach(Transform trans in children)
      {
         var child = trans as Component;
         child.gameObject.SetActive(false);
         child.gameObject.SetActive(true);
      }
   }
}
