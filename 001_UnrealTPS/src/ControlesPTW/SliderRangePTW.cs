/*
 * Makes two child sliders act as the lower and upper handles of one range and stretches a fill
 * rectangle between them. Awake gives both sliders the Range bounds and pulls out-of-range values
 * to the nearest edge while the suppression flag is set. Start then draws the fill once.
 * Values_Change reorders the handles and redraws through UpdateFill, then raises Cambiado with
 * this component unless the flag is set.
 */
using PorralCore;

using System;


using System.Security.Cryptography;



using UIWidgets;

using Unity.Mathematics;

using UnityEngine;

using UnityEngine.Events;

using UnityEngine.Networking;

using UnityEngine.UI;

namespace ControlesPTW
{
    public class SliderRangePTW: MonoBehaviour
    {
        // Inspector
        public RectTransform Fill;

        public SliderPTW Min;
        public SliderPTW Max;
        public RectTransform FillArea;

        public Vector2 Range = new Vector2(0, 10);

        // Events
        public UnityEvent<SliderRangePTW> Cambiado;
        private bool CancelEvent;

        public Vector2 value {
            get {
                return new Vector2(Min.value, Max.value);
            }
            set {
                Min.value = value.x;
                Max.value = value.y;
            }
        }

        private void Awake()
        {
           
            // While this flag is set, any Values_Change call raises no Cambiado.
            CancelEvent = true;
            Min.minValue = Range.x; Min.maxValue = Range.y;
            Max.minValue = Range.x; Max.maxValue = Range.y;
            if (!Min.value.Between(Range.x, Range.y, true, true))
                Min.value = Min.minValue;
            if (!Max.value.Between(Range.x, Range.y, true, true))
                Max.value = Max.maxValue;
            CancelEvent = false;
        }

        private void Start()
        {
            
            UpdateFill(false);
        }

        public void UpdateFill(bool MinValueChange)
        {
          
            if (MinValueChange)
            {
                if (Min.value > Max.value)
                {
                    // When Min passes Max, both handles end at Min's value: Min 7 and Max 5 give 7
                    // and 7.
                    Max.value = Min.value;
                    Min.value = Max.value;
                }
            }
            else
            {
                if (Max.value < Min.value)
                {
                    // When Max drops below Min, both handles end at Max's value: Min 5 and Max 3
                    // give 3 and 3.
                    float tm = Max.value;
                    Min.value = Max.value;
                    Max.value = tm;
                }
            }
            // Both fractions use Min's bounds, which Awake also gives to Max. With range 0 to 10,
            // width 200 and values 2 and 6, the fill starts at 40 and is 80 wide.
            float wDiver = FillArea.rect.width;
            float rMaxMin = Min.maxValue - Min.minValue;
            float minPer = (Min.value - Min.minValue) / rMaxMin;
            float maxPer = (Max.value - Min.minValue) / rMaxMin;

            Fill.anchoredPosition = new Vector2(wDiver * minPer, Fill.anchoredPosition.y);
            Fill.sizeDelta = new Vector2(wDiver * (maxPer - minPer), Fill.sizeDelta.y);
        }


        public void Values_Change(bool MinValueChange)
        {
            UpdateFill(MinValueChange);
            if (!CancelEvent) Cambiado?.Invoke(this);
        }







    }
}
