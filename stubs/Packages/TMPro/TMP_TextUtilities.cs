// Stand-in for TextMesh Pro (TMPro): TMP_TextUtilities.FindIntersectingWord, tested against the character boxes
// of the text's layout (TMP_Text.textInfo).
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        /// <summary>Index of the word whose characters contain the screen position, or -1.</summary>
        public static int FindIntersectingWord(TMP_Text text, Vector3 position, Camera camera)
        {
            if (text == null) return -1;
            RectTransform rt = text.rectTransform;
            Vector3 world;
            if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, position, camera, out world)) return -1;
            Vector3 p = text.transform.InverseTransformPoint(world);
            TMP_TextInfo info = text.textInfo;
            for (int w = 0; w < info.wordCount; w++)
            {
                TMP_WordInfo word = info.wordInfo[w];
                for (int c = word.firstCharacterIndex; c <= word.lastCharacterIndex; c++)
                {
                    TMP_CharacterInfo ch = info.characterInfo[c];
                    if (p.x >= ch.bottomLeft.x && p.x <= ch.topRight.x && p.y >= ch.bottomLeft.y && p.y <= ch.topRight.y) return w;
                }
            }
            return -1;
        }
    }
}
