// The author's own code, missing from the tree, written from its callers: SelectedDelegate, the
// callback a scroller cell view raises when it is selected (the cell views of 001, 005 and 008 keep
// one in their `selected` field and call it with themselves).
using EnhancedUI.EnhancedScroller;

public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);
