// The author's own code, missing from the tree, written from its callers (WaterSystemKriptoManager):
// KWS_EditorFlowmapPTW, the flow map editor of the KWS water: while the water editor is in flow map
// mode, each frame it is asked to draw the editor of the selected water. Drawing is plain here: it
// keeps which water is being edited and for how many frames.
using KWS;

public class KWS_EditorFlowmapPTW
{
	public WaterSystem WaterSystemEditado;
	public int FramesEditando;

	public void DrawFlowMapEditor(WaterSystem WaterSystem)
	{
		if (WaterSystemEditado != WaterSystem)
			FramesEditando = 0;
		WaterSystemEditado = WaterSystem;
		FramesEditando++;
	}
}
