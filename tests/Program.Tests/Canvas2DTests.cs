// The 2D canvas of a Six (SIX2D): its page, its elements (picture, text, button, drop-down), the 2D editor and its option
// panels, each reached from the start as its user reaches them.
using System.Linq;
using UnityEngine;
using Xunit;

public class Canvas2DTests
{
	// The editor started, the scene's 2D page emptied (its element lists are static: they outlive a scene, as closing a
	// scene empties them) and an empty page opened in the scene's 2D editor, which turns editing on.
	static SIX2D_EditorController Editor2D()
	{
		Game.Start(30);
		var pagina = Game.Find<Canvas2DSIX>();
		pagina.Dispose();
		SIX2D.BancoFotos.Dispose();
		var editor = Game.Find<SIX2D_EditorController>();
		editor.Init("<Canvas2D></Canvas2D>");
		Assert.True(Canvas2DController.EditMode);
		return editor;
	}

	// A picture added with the 2D editor on that empty page, with its picture from the page's photo bank; the editor shows
	// the photo's option panel.
	internal static (SIX2D_EditorController, Asset2DFoto) FotoEnLaPagina()
	{
		var editor = Editor2D();
		editor.AddFoto_Click();
		var foto = (Asset2DFoto)Canvas2DController.Assets2D.Last();
		var imagen = SIX2D.BancoFotos.DameTexturaPTW(new Texture2D(8, 8), foto.gameObject, foto.IDAsset, "", true);
		imagen.Name = "cuadro" + foto.IDAsset + ".png";
		foto.Foto = imagen;
		EngineHost.Run(2);
		return (editor, foto);
	}

	// The page left as its user leaves it: the 2D editor's exit (editing off: Canvas2DController.EditMode, a static of the
	// program, back to false for later tests) and the page emptied.
	static void Cerrar(SIX2D_EditorController editor)
	{
		editor.Exit_Click();
		SIX2D.Canvas2D.Dispose();
		Assert.False(Canvas2DController.EditMode);
	}

	// canvas2d-text-asset: a text box added with the 2D editor; the user types, selects "hola" and makes it bold: the box
	// shows it bold, and a copy made through the element's XML keeps the text and its bold range.
	[Fact]
	public void TextAsset_BoldSelectionKeptInTheCopy()
	{
		var editor = Editor2D();
		editor.AddTexto_Click();
		var texto = (Asset2DText)Canvas2DController.Assets2D.Last();
		Assert.Equal("NewText", texto.Text.text);
		EngineHost.Run(2);
		texto.Text.text = "hola mundo";
		// the field's On Value Changed handler (the prefab's event)
		texto.Text_Change();
		texto.Text.ActivateInputField();
		texto.Text.SelectTexto(new RangeInt(0, 4));
		EngineHost.Run(2);
		texto.AplicarNegrita(true);
		EngineHost.Run(2);
		Assert.Equal("<b>hola</b> mundo", texto.Text.text);
		var copia = (Asset2DText)SIX2D.Canvas2D.Clone(texto);
		EngineHost.Run(2);
		Assert.NotEqual(texto.IDAsset, copia.IDAsset);
		Assert.Equal("<b>hola</b> mundo", copia.Text.text);
		var negrita = Assert.Single(copia.Asset2DTextData.EffectsTextPTW.Etiquetas);
		Assert.Equal(EffectTextRTF_TypePTW.Negrita, negrita.TipoRTF);
		Assert.Equal((0, 4), (negrita.inicio, negrita.final));
		Cerrar(editor);
	}

	// A Six enum of three fruits (the Six's enums are the drop-downs' item sources).
	static EnumSix Frutas()
	{
		var frutas = new EnumSix { Name = "Frutas " + System.Guid.NewGuid().ToString("N") };
		foreach (string n in new[] { "Manzana", "Pera", "Mango" }) frutas.Items.Add(new EnumSixItem { itemName = n });
		EnumeradosSIX.AddEnum(frutas);
		return frutas;
	}

	// canvas2d-button-dropdown-video: a button added with the 2D editor tells its click; a drop-down fed by a Six enum lists
	// its items, and typing "ma" in it leaves the ones containing it.
	[Fact]
	public void ButtonAndDropDown_ClickAndTypeToFilter()
	{
		var editor = Editor2D();
		editor.AddBoton_Click();
		var boton = (Asset2dBoton)Canvas2DController.Assets2D.Last();
		int clics = 0;
		boton.OnClickBoton += b => clics++;
		// the button's On Click handler (the prefab's event)
		boton.OnClick();
		Assert.Equal(1, clics);
		var frutas = Frutas();
		editor.AddDropDown_Click();
		var lista = (Asset2dDropDown)Canvas2DController.Assets2D.Last();
		lista.idEnumSix = frutas.ID;
		Assert.Equal(new[] { "Manzana", "Pera", "Mango" }, lista.DropDown.dropdownItems.Select(i => i.itemName));
		// the typing field's On Value Changed handler
		lista.InputField_Change("ma");
		Assert.Equal(new[] { "Manzana", "Mango" }, lista.DropDown.dropdownItems.Select(i => i.itemName));
		Cerrar(editor);
	}

	// button-dropdown-2d-options: the options panel of a selected button copies its colours (normal colour made red in the
	// panel) and pastes them on another button (a copy of which keeps them); a drop-down's panel gives it the Six enum
	// chosen in its list.
	[Fact]
	public void ButtonAndDropDownOptions_ColoursPastedAndEnumChosen()
	{
		var editor = Editor2D();
		var panel = editor.OpcionesAssets2D.OpcionesBoton;
		editor.AddBoton_Click();
		var a = (Asset2dBoton)Canvas2DController.Assets2D.Last();
		panel.normalColor.Color = Color.red;
		// the colour picker's change handler
		panel.ToPath();
		Assert.Equal(Color.red, a.Boton.colors.normalColor);
		panel.CopyBlockColor_Click();
		editor.AddBoton_Click();
		var b = (Asset2dBoton)Canvas2DController.Assets2D.Last();
		Assert.Equal(Color.white, b.Boton.colors.normalColor);
		Assert.True(panel.PasteColors.interactable);
		panel.PasteBlockColor_Click();
		Assert.Equal(Color.red, b.Boton.colors.normalColor);
		Assert.Equal(Color.red, b.Asset2dBotonData.Colors.normalColor);
		// a copy (through the button's XML) keeps them
		var copia = (Asset2dBoton)SIX2D.Canvas2D.Clone(b);
		Assert.Equal(Color.red, copia.Boton.colors.normalColor);
		var frutas = Frutas();
		editor.AddDropDown_Click();
		var lista = (Asset2dDropDown)Canvas2DController.Assets2D.Last();
		var opciones = editor.OpcionesAssets2D.OpcionesDropDown;
		opciones.EnumeradosSix.SeleccionarEnumerado(frutas);
		opciones.EnumSIXCombo_Change();
		Assert.Equal(frutas.ID, lista.idEnumSix);
		Assert.Equal(3, lista.DropDown.dropdownItems.Count);
		Cerrar(editor);
	}

	// text2d-style-panel: with a word of a text box selected, the text options panel's italic toggle makes it italic (the
	// toggle shows it), and the page's undo takes the change back.
	[Fact]
	public void TextStylePanel_ItalicWordAndUndo()
	{
		var editor = Editor2D();
		editor.AddTexto_Click();
		var texto = (Asset2DText)Canvas2DController.Assets2D.Last();
		var panel = editor.OpcionesAssets2D.OpcionesTexto;
		Assert.Same(texto, panel.Asset2d);
		EngineHost.Run(2);
		texto.Text.text = "hola mundo";
		texto.Text_Change();
		texto.Text.ActivateInputField();
		texto.Text.SelectTexto(new RangeInt(5, 5));
		EngineHost.Run(2);
		panel.Cursiva.isOn = true;
		// the toggle's change handler
		panel.Cursiva_click();
		EngineHost.Run(2);
		Assert.Equal("hola <i>mundo</i>", texto.Text.text);
		Assert.True(panel.Cursiva.isOn);
		SIX2D.Canvas2D.Undo_Click(null, null);
		EngineHost.Run(2);
		Assert.Equal("hola mundo", texto.Text.text);
		Cerrar(editor);
	}

	// photo2d-options: a picture added with the 2D editor opens its options panel; its zoom slider zooms the picture
	// (no undo step for a zoom) and "reset" puts it back.
	[Fact]
	public void PhotoOptions_ZoomAndReset()
	{
		var (editor, foto) = FotoEnLaPagina();
		var panel = editor.OpcionesAssets2D.OpcionesFoto;
		int undos = SIX2D.Canvas2D.Undos.Undos.Count;
		panel.Zoom.value = 0.5f;
		// the slider's change handler
		panel.Zoom_Change();
		Assert.Equal(0.5f, foto.Zoom);
		Assert.Equal(0.5f, ((Asset2DFotoData)foto.Rect2DAssetData).Zoom);
		Assert.Equal(undos, SIX2D.Canvas2D.Undos.Undos.Count);
		panel.ZoomReset_Click();
		panel.Zoom_Change();
		Assert.Equal(0f, foto.Zoom);
		Cerrar(editor);
	}

	// canvas2d-six: a text put inside a button on the Six's 2D page; the page's XML, opened again in the 2D editor, gives
	// back one root (the button, same id) with the text as its child, inside it on the canvas too.
	[Fact]
	public void SixPage_ParentAndChildBackFromItsXml()
	{
		var editor = Editor2D();
		var pagina = helperPTW.Canvas2DSIX;
		editor.AddBoton_Click();
		var boton = Canvas2DSIX.Assets2DSIX.Last();
		editor.AddTexto_Click();
		var texto = Canvas2DSIX.Assets2DSIX.Last();
		boton.AddHijo(texto);
		Assert.True(boton.EsDescendiente(texto));
		Assert.Same(boton, texto.PadreAsset);
		Assert.Equal(-1, boton.CompareTo(texto));
		string xml = pagina.ToXML().ToString();
		pagina.Dispose();
		Assert.Empty(Canvas2DSIX.Assets2DSIX);
		editor.Init(xml);
		EngineHost.Run(2);
		Assert.Equal(2, Canvas2DSIX.Assets2DSIX.Count);
		var raiz = Assert.Single(Canvas2DSIX.Assets2DRecienCargado);
		Assert.Equal(boton.IDAsset, raiz.IDAsset);
		Assert.Equal(TipoRect2DAsset.boton, raiz.Tipo2D);
		var hijo = Assert.Single(raiz.Hijos);
		Assert.Equal(TipoRect2DAsset.Text, hijo.Tipo2D);
		Assert.Same(raiz, hijo.PadreAsset);
		Assert.Same(raiz.RectAsset2D.transform, hijo.RectAsset2D.transform.parent);
		Cerrar(editor);
	}

	// canvas2d-six: a text taken out of its button (as the layers tree does on a drop to the root) has no parent left.
	[Fact]
	public void SixPage_ChildTakenOutOfItsParent()
	{
		var editor = Editor2D();
		editor.AddBoton_Click();
		var boton = Canvas2DSIX.Assets2DSIX.Last();
		editor.AddTexto_Click();
		var texto = Canvas2DSIX.Assets2DSIX.Last();
		boton.AddHijo(texto);
		texto.PadreAsset = null;
		Assert.Null(texto.PadreAsset);
		Assert.Empty(boton.Hijos);
		Assert.Null(texto.RectAsset2D.Padre);
		Cerrar(editor);
	}

	// six2d-editor: the element clicked on the page is the editor's selection; "clone" makes a copy (selected then) and
	// "delete" deletes the selected copy, the original staying.
	[Fact]
	public void Editor2D_CloneAndDeleteTheSelection()
	{
		var editor = Editor2D();
		editor.AddBoton_Click();
		var boton = Canvas2DSIX.Assets2DSIX.Last();
		boton.Seleccionar();
		Assert.Same(boton, editor.AssetSeleccionado);
		editor.Clone_Click();
		Assert.Equal(2, Canvas2DSIX.Assets2DSIX.Count);
		var copia = Canvas2DSIX.Assets2DSIX.Last();
		Assert.NotEqual(boton.IDAsset, copia.IDAsset);
		Assert.Same(copia, editor.AssetSeleccionado);
		editor.Delete_click();
		Assert.True(copia.RectAsset2D.Delete);
		Assert.False(boton.RectAsset2D.Delete);
		Assert.Equal(new[] { boton }, Canvas2DSIX.Assets2DSIX);
		Cerrar(editor);
	}

	// text-linked-pick: the text panel's "select linked" waits for a text; a button clicked meanwhile is passed over, and
	// the next text clicked becomes the linked one.
	[Fact]
	public void TextLinked_AButtonClickedWhilePickingIsPassedOver()
	{
		var editor = Editor2D();
		editor.AddTexto_Click();
		var texto = (Asset2DText)Canvas2DController.Assets2D.Last();
		editor.AddBoton_Click();
		var boton = Canvas2DSIX.Assets2DSIX.Last();
		editor.AddTexto_Click();
		var destino = (Asset2DText)Canvas2DController.Assets2D.Last();
		EngineHost.Run(2);
		texto.Seleccionar();
		EngineHost.Run(2);
		var panel = Game.Find<OpcionesTexto2DController>();
		Assert.Same(texto, panel.Asset2d);
		panel.SelectLinked_Click();
		boton.Seleccionar();
		Assert.True(Canvas2DController.SeleccionandoTextoLinkado);
		destino.Seleccionar();
		Assert.False(Canvas2DController.SeleccionandoTextoLinkado);
		Assert.Same(destino, texto.LinkedAsset2DText);
		Cerrar(editor);
	}

	// layers-tree-2d: the 2D editor's layers tree has a row per element added, with its name; its filter leaves the
	// matching ones; "select a parent" with the text selected, then the button picked, puts the text under the button.
	[Fact]
	public void LayersTree2D_RowsFilterAndPickAParent()
	{
		var editor = Editor2D();
		var arbol = editor.LayersAssetMeshNew;
		editor.AddBoton_Click();
		var boton = Canvas2DSIX.Assets2DSIX.Last();
		editor.AddTexto_Click();
		var texto = Canvas2DSIX.Assets2DSIX.Last();
		EngineHost.Run(2);
		Assert.Equal(new[] { "Button", "TextBox" }, arbol.ItemsData.Select(i => i.Nombre));
		Assert.Equal(new[] { "Button", "TextBox" }, arbol.GetComponentsInChildren<VTreeViewAssetsMeshItem2D>().Select(f => f.Nombre.text));
		arbol.RootFilter.isOn = false;
		arbol.FiltroChange("text");
		Assert.Same(texto, Assert.Single(arbol.ItemsData).Asset);
		arbol.FiltroChange("");
		texto.Seleccionar();
		arbol.SeleccionarPadre_Click();
		arbol.MeterPadre(boton);
		Assert.Same(boton, texto.PadreAsset);
		// the tree rebuilt as the editor does on a page load
		editor.ReloadJerarquia(Canvas2DSIX.Assets2DSIX);
		var fila = Assert.Single(arbol.ItemsData);
		Assert.Same(boton, ((TreeViewAssetMeshDataNew2D)fila).Asset);
		Assert.Equal("TextBox", Assert.Single(fila.Hijos).Nombre);
		Cerrar(editor);
	}

	// canvas2d-element: an element placed a quarter in and three quarters up, half the page wide, keeps that place and size
	// when the page's resolution panel goes from 1920x1080 to the next size (2560x1440): its pixels scale with the page.
	[Fact]
	public void Element_KeepsItsPlaceAcrossAResolutionChange()
	{
		var editor = Editor2D();
		editor.AddBoton_Click();
		var datos = Canvas2DController.Assets2D.Last().Rect2DAssetData;
		var resolucion = Game.Find<PanelResolucionController>();
		try
		{
			Assert.Equal(1920, Canvas2DController.Screenwidth);
			datos.PositionRelative = new Vector2(0.25f, 0.75f);
			datos.SizeRelative = new Vector2(0.5f, 0.25f);
			Assert.Equal(new Vector2(480, 810), datos.Position);
			resolucion.Siguiente_Click();
			Assert.Equal(2560, Canvas2DController.Screenwidth);
			Assert.Equal(new Vector2(640, 1080), datos.Position);
			Assert.Equal(new Vector2(1280, 360), datos.Size);
			Assert.Equal(new Vector2(0.25f, 0.75f), datos.PositionRelative);
			Assert.Equal(new Vector2(0.5f, 0.25f), datos.SizeRelative);
		}
		finally
		{
			// the page's size is a static of the program: back to the screen's for later tests
			resolucion.Init(1920, 1080, true);
			Cerrar(editor);
		}
	}

	// tmp-input-field-effects: a colour effect put on "mundo" of a text box follows the word when the user types a
	// character before it.
	[Fact]
	public void TextEffects_FollowTheWordWhileTyping()
	{
		var editor = Editor2D();
		editor.AddTexto_Click();
		var texto = (Asset2DText)Canvas2DController.Assets2D.Last();
		EngineHost.Run(2);
		texto.Text.text = "hola mundo";
		texto.Text_Change();
		texto.Text.ActivateInputField();
		texto.Text.SelectTexto(new RangeInt(5, 5));
		EngineHost.Run(2);
		texto.AddTextEffect(EffectTexteBehaviorTypePTW.Rainbow);
		EngineHost.Run(2);
		var efecto = Assert.Single(texto.Asset2DTextData.EffectsTextPTW.Etiquetas);
		Assert.Equal(EffectTexteBehaviorTypePTW.Rainbow, efecto.TipoBehavior);
		Assert.Equal((5, 10), (efecto.inicio, efecto.final));
		// the caret at the start, a key typed there (TMP hands the field its key events)
		texto.Text.SelectTexto(new RangeInt(0, 0));
		EngineHost.Run(2);
		texto.Text.ProcessEvent(new Event { type = EventType.KeyDown, character = '!' });
		EngineHost.Run(2);
		Assert.Equal("!hola mundo", texto.Text.text);
		efecto = Assert.Single(texto.Asset2DTextData.EffectsTextPTW.Etiquetas);
		Assert.Equal((6, 11), (efecto.inicio, efecto.final));
		Cerrar(editor);
	}
}
