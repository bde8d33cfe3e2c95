/*
 * Placement helpers for world-space TextMeshPro labels. LookAt turns the text toward a point.
 * LabelShadowed places, colors, sizes and aligns a label, then fits its rect to the text with a
 * bottom-centre pivot.
 */
using UnityEngine;
using TMPro;
public static class TextMeshProExtensions
{
    public static void LookAt(this TextMeshPro texto, Vector3 Position)
    {
        // 2p − target mirrors the target through the text, so forward points away from it and the
        // readable side faces it. For example, text at the origin with a target at (0,0,-5) looks
        // at (0,0,5).
        texto.transform.LookAt(2*texto.rectTransform.position - Position);
    }

    public static void LabelShadowed(this TextMeshPro texto, Vector3 position, float positionOffsetX, float positionOffsetY, Color color, int fontSize, LabelPivot pivot, LabelAlignment alignment, string label)
{
        // The offsets are world X and Y; Z stays as given. For example, position (2,0,3) with
        // offsets 1 and 0.5 gives (3,0.5,3).
        texto.transform.position = position + new Vector3(positionOffsetX, positionOffsetY, 0);
        texto.color = color;
        texto.fontSize = fontSize;

        // Enum values not listed here leave the previous alignment in place.
        switch (pivot)
        {
            case LabelPivot.NORTH_WEST:
                texto.alignment = TextAlignmentOptions.TopLeft;
                break;
            case LabelPivot.NORTH:
                texto.alignment = TextAlignmentOptions.MidlineLeft;
                break;
            case LabelPivot.NORTH_EAST:
                texto.alignment = TextAlignmentOptions.TopRight;
                break;
            case LabelPivot.LEFT:
                texto.alignment = TextAlignmentOptions.MidlineLeft;
                break;
            case LabelPivot.CENTER:
                texto.alignment = TextAlignmentOptions.MidlineGeoAligned;
                break;
            case LabelPivot.RIGHT:
                texto.alignment = TextAlignmentOptions.MidlineRight;
                break;
            case LabelPivot.SOUTH_WEST:
                texto.alignment = TextAlignmentOptions.BottomLeft;
                break;
            case LabelPivot.SOUTH:
                texto.alignment = TextAlignmentOptions.BottomGeoAligned;
                break;
            case LabelPivot.SOUTH_EAST:
                texto.alignment = TextAlignmentOptions.BottomRight;
                break;
        }
        texto.text = label;
        // This must follow the text assignment, since preferred size is measured from the new
        // string.
        texto.rectTransform.sizeDelta = new Vector2(texto.preferredWidth, texto.preferredHeight);
        // The bottom-centre pivot makes the set position the label's bottom middle.
        texto.rectTransform.pivot = new Vector2(0.5f, 0);
    }
}
