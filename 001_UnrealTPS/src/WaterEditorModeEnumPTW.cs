// The author's own code, missing from the tree, written from its callers: what the water editor is
// doing (nothing: the default tools, or painting the flow map). None and Default are the one "not
// painting" mode, written both ways by the callers.
public enum WaterEditorModeEnumPTW
{
	None,
	Default = None,
	FlowmapEditor,
}
