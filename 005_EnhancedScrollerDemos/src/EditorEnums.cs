// The author's own code, missing from the tree, written from its callers: the small enums of the mesh
// editor and its panels that are declared nowhere (their members are the ones the callers name; where
// a value is saved as a number the callers' order is kept).

/// <summary>Qué guarda un paso de deshacer de la malla.</summary>
public enum TipoUndoMesh
{
	Completo,
	SoloSeleccionVerticesCarasyEdges,
	Transformada,
	Delete,
}

/// <summary>La acción (herramienta de dibujo o generador) elegida en la barra superior.</summary>
public enum TipodeAction
{
	nada,
	DrawPoligono,
	DrawRoad,
	DrawCity,
	Rokuro,
	Zbrush,
	BoolOperation,
	SelectLookAtVertex,
	PrivimitaBox,
	CubeGenerator,
	ConeGenerator,
	Cylinder,
	ArchGenerator,
	PipeGenerator,
	PlaneGenerator,
	Prims,
	StairsGenerator,
	CurveStairs,
	Torus,
	Icosahedro,
	Door,
}

/// <summary>Qué se está editando en el editor de mallas.</summary>
public enum TipodeEdicion
{
	nodefinida,
	Nada,
	DrawPrimitiva,
	DrawPoligono,
	SeleccionandoObjetos,
	SeleccionandoCaras,
	SeleccionandoEdges,
	CarasSeleccionadas,
	ModificandoVertices,
	ModificandoCota,
}

/// <summary>La unidad de medida base del editor.</summary>
public enum TipoUnidadBase
{
	Milimetro,
	Centimetro,
	Decimetro,
	Metro,
	Decametro,
	Hectometro,
	Kilometro,
}

/// <summary>La pestaña del árbol de capas a la que va un objeto.</summary>
public enum TipoTreeViewLayerMesh
{
	_3D,
	_2D,
	Camara,
	Sounds,
}

/// <summary>La parte de la transformada que edita el panel X/Y/Z.</summary>
public enum TipoTransformada
{
	Position,
	EulerAngles,
	Scale,
}

/// <summary>El vértice extremo que se busca en altura.</summary>
public enum TipoVerticeMas
{
	Abajo,
	Centro,
	Arriba,
}

/// <summary>El modo de mezcla de un material estándar.</summary>
public enum ModoRenderizadoMaterial
{
	Opaque,
	Cutout,
	Fade,
	Transparent,
}

/// <summary>El tipo de valor de una propiedad de shader (como ShaderUtil.ShaderPropertyType).</summary>
public enum TipoValorMaterialProperty
{
	Color,
	Vector,
	Float,
	Range,
	TexEnv,
}

/// <summary>
/// Los bundles del sistema: sus IDs son negativos (llevan "-") y no están en el inventario.
/// </summary>
public enum TipodeBundle
{
	AssetStoreBundle = 0,
	Carpeta = -1,
	Cota = -2,
	DiapositivaRoot = -3,
}

/// <summary>El tipo de una variable del visual script.</summary>
public enum TipodeVariablePTW
{
	Texto,
	Entero,
	Decimal,
}

/// <summary>El grupo de materiales físicos de un objeto.</summary>
public enum TipoMaterialFisica
{
	Fisica,
	Suelo,
}

/// <summary>Las ventanas del editor que CanvasResicePTW enseña u oculta.</summary>
public enum TipoVentana
{
	All,
	FormularioPropiedadesObjeto,
	PanelPrimitivas,
	PanelTipoSelectoryCuotas,
	PanelPlay,
	PanelPropiedadesObjeto,
	PanelOpcionesVerticalLayout,
	LayerAssetMeshNew,
	CanvasGizmoRotacionCamara,
	PanelMonitorFPS,
}

/// <summary>El formato de imagen al guardar una textura.</summary>
public enum TexureFormatPTW
{
	PNG,
	JPG,
}
