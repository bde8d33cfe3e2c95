/*
 * Shows a string on a row of flip displays, one upper-case character per display in countText. The
 * text comes from the input field or from the caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlipSentence : MonoBehaviour
{
    public FlipBase[] countText;
    public InputField inputText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetText()
    {
        SetText(inputText.text);
    }

    public void SetText(string text)
    {
        string newText = text;

        // Makes the text exactly as long as countText: longer text is cut and shorter text is
        // padded with spaces. For example, with 5 displays "hi" becomes "HI   " after ToUpper.
        if (text.Length > countText.Length)
        {
            newText = text.Substring(0, countText.Length);
        }
        if (newText.Length < countText.Length)
        {
            for (int i = newText.Length; i < countText.Length; i++)
            {
                newText += " ";
            }
        }

        newText = newText.ToUpper();
        for (int i = 0; i < countText.Length; i++)
        {
            // Each display gets the one-character substring at its own position.
            string t = newText.Substring(i, 1);
            countText[i].ChangeToCountText(t, false);
        }
    }



}
