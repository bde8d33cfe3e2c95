// Stand-in for TextMesh Pro (TMPro): TMP_TextInfo and the per-character/line/page/word records a layout fills in.
using UnityEngine;

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public char character;
        /// <summary>Index of the character in the raw text (tags included).</summary>
        public int index;
        public int lineNumber;
        public int pageNumber;
        public bool isVisible;
        public Vector3 topLeft;
        public Vector3 topRight;
        public Vector3 bottomLeft;
        public Vector3 bottomRight;
    }

    public struct TMP_LineInfo
    {
        public int characterCount;
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float lineHeight;
    }

    public struct TMP_PageInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
    }

    public struct TMP_WordInfo
    {
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public int characterCount;
    }

    public class TMP_TextInfo
    {
        public TMP_Text textComponent;
        public int characterCount;
        public int lineCount;
        public int pageCount;
        public int wordCount;
        /// <summary>
        /// These arrays start empty and only a layout pass fills them, whereas TMP's constructor
        /// preallocates small arrays.
        /// </summary>
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_LineInfo[] lineInfo = new TMP_LineInfo[0];
        public TMP_PageInfo[] pageInfo = new TMP_PageInfo[0];
        public TMP_WordInfo[] wordInfo = new TMP_WordInfo[0];

        public TMP_TextInfo() { }
        public TMP_TextInfo(TMP_Text textComponent) { this.textComponent = textComponent; }
    }
}
