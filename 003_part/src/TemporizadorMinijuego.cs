/*
 * Shows elapsed seconds as MM:SS on four flip displays. Each call splits the time into minutes and
 * seconds and returns early unless the whole second has changed. Only the low seconds digit is
 * passed an extra flag, and that flag depends on how far the shown seconds jumped.
 */
using UnityEngine;

public class TemporizadorMinijuego : MonoBehaviour
{
    public FlipBase minuteHigh;
    public FlipBase minuteLow;
    public  FlipBase secondHigh;
    public FlipBase secondLow;
    /// <summary>
    /// Stores the last seconds value shown; it starts at 0, so a first call with 0 seconds returns
    /// early.
    /// </summary>
    private int s0;

    public void UpdateTime(float Segundos)
    {
        // For example, 125.7 gives mins 2 and secs 5, shown as "02:05".
        int mins = (int)(Segundos / 60);
        int secs = (int)(Segundos - (mins * 60));

        if (s0==secs)
            return;
            s0=secs;
        if (mins > 9)
        {
            // With two or more minute digits only the first two are shown, so 123 minutes shows
            // "12".
            string high = mins.ToString().Substring(0, 1);
            string low = mins.ToString().Substring(1, 1);
            minuteHigh.ChangeToCountText(high);
            minuteLow.ChangeToCountText(low);
        }
        else
        {
            string low = mins.ToString();
            minuteHigh.ChangeToCountText("0");
            minuteLow.ChangeToCountText(low);
        }
         
        bool efecto = false;
        // Reads the seconds currently on the displays as a number so it can be compared with the
        // new value.
        int sold= System.Convert.ToInt32(secondHigh.GetCurrentText()+secondLow.GetCurrentText());
        // The flag is true only when the seconds jump by more than 3, e.g. from 10 to 20, and not
        // on a normal one-second step.
        if (System.Math.Abs(secs - sold) > 3)
            efecto=true;

        // Clears the flag at the minute rollover, because going from 59 to 0 is a normal step even
        // though the difference is large.
        if (secs == 59 || secs == 60 || secs == 0)
            efecto = false;

        if (secs > 9)
        {
            string high = secs.ToString().Substring(0, 1);
            string low = secs.ToString().Substring(1, 1);
            secondHigh.ChangeToCountText(high);
            secondLow.ChangeToCountText(low,efecto);
        }
        else
        {
            string low = secs.ToString();
            secondHigh.ChangeToCountText("0");
            secondLow.ChangeToCountText(low,efecto);
        }

    }

}
