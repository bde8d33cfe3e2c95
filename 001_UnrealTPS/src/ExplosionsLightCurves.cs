/*
 * Drives the attached Light's intensity along LightCurve each time the object is enabled, so a
 * Light component on the same object is required.
 */
using UnityEngine;

public class ExplosionsLightCurves : MonoBehaviour
{
   public AnimationCurve LightCurve = AnimationCurve.EaseInOut(0f,0f, 1f,1f);
   public float GraphTimeMultiplier = 1;
   public float GraphIntensityMultiplier = 1;
   
   private bool canUpdate;
   private float startTime;
   private Light lightSource;

   void Awake()
   {
      lightSource = GetComponent<Light>();
      lightSource.intensity = LightCurve.Evaluate(0);
   }
   
   void OnEnable()
   {
      startTime = Time.time;
      canUpdate = true;
   }
   
   void Update()
   {
      var currentTime = Time.time - startTime;
      if (canUpdate)
      {
         // Elapsed time is divided so that GraphTimeMultiplier seconds spans curve time 0 to 1;
         // with 2, after 1 s the curve is read at 0.5.
         var intensity = LightCurve.Evaluate(currentTime/GraphTimeMultiplier)*GraphIntensityMultiplier;
         lightSource.intensity = intensity;
      }
      // Checked after the update, so the frame that reaches the end still writes one last value
      // before the intensity stops changing.
      if (currentTime >= GraphTimeMultiplier)
         canUpdate = false;
   }
}
