/*
 * Counts frames and, once per second of summed frame time, shows that count as a whole-number FPS
 * label in the top-left corner.
 */
using UnityEngine;

public class ExplosionsFPS : MonoBehaviour
{
   private readonly GUIStyle guiStyleHeader = new GUIStyle();
   private float timeleft;
   private float fps;
   private int frames;

   void Awake()
   {
      guiStyleHeader.fontSize = 14;
      guiStyleHeader.normal.textColor = new Color(1f, 1f, 1f);
   }
   void OnGUI()
   {
      GUI.Label(new Rect(0,0, 30, 30),"FPS: "+((int)fps).ToString(), guiStyleHeader);
   }
   void Update()
   {
      timeleft -= Time.deltaTime;
      frames ++;
      // timeleft starts at 0, so the very first frame sets fps to 1 before the one-second windows
      // begin.
      if(timeleft <= 0.0)
      {
         fps = frames;
         timeleft = 1.0f;
         frames = 0;
      }
   }
}
