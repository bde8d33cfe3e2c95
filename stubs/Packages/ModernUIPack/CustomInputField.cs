// Stand-in for Modern UI Pack (Michsky.UI.ModernUIPack): CustomInputField, the animated frame of a TMP input
// field; UpdateState sets it to "filled" when the field has text, "empty" otherwise (no animation is played).
using TMPro;
using UnityEngine;

namespace Michsky.UI.ModernUIPack
{
    public class CustomInputField : MonoBehaviour
    {
        public TMP_InputField inputText;
        /// <summary>True while the field holds text (the label is moved up).</summary>
        public bool isEmpty = true;

        void Awake()
        {
            if (inputText == null) inputText = GetComponent<TMP_InputField>();
        }

        public void UpdateState()
        {
            if (inputText == null) inputText = GetComponent<TMP_InputField>();
            isEmpty = inputText == null || inputText.text.Length == 0;
        }
    }
}
