// The author's own code, missing from the tree, written from its callers: the paging event of the
// scroll views (give me NumeroElementos items starting at Index).
public delegate void DameElementosDelegate(int Index, int NumeroElementos);
