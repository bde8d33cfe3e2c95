// Stand-in for IMDraw: the label pivot and alignment values the scripts switch on, and IMDrawAxis.
// Written from the scripts' calls.
public enum LabelPivot
{
    NORTH_WEST,
    NORTH,
    NORTH_EAST,
    LEFT,
    CENTER,
    RIGHT,
    SOUTH_WEST,
    SOUTH,
    SOUTH_EAST,
}

public enum LabelAlignment
{
    LEFT,
    CENTER,
    RIGHT,
}

public enum IMDrawAxis
{
    X,
    Y,
    Z,
}
