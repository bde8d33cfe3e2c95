/*
 * Validator that ignores the typed character and always returns '<'.
 */
using UnityEngine;

public class InputValidatorWordPTW : TMPro.TMP_InputValidator
{
    public override char Validate(ref string text, ref int pos, char ch)
    {
        return char.Parse("<");
    }
}
