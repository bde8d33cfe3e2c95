// The author's own code, missing from the tree, written from its callers: what the water editor is
// doing (nothing, the default tools, painting the flow map).
public enum WaterEditorModeEnumPTW
{
	None,
	Default,
	FlowmapEditor,
}
