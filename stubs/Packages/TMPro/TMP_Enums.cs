// Stand-in for TextMesh Pro (TMPro): the enums the scripts name (text alignment, overflow modes).
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260,
        BottomLeft = 1025, BottomRight = 1028, BottomGeoAligned = 1056,
        MidlineLeft = 4097, MidlineRight = 4100, MidlineGeoAligned = 4128
    }

    public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }
}
