// Jobs of 005 PanelTopActionController.cs → end (../shared/jobs/005-c.md), each from the Player's start (Game.Start).
using System.Collections.Generic;
using System.Linq;
using ProBuilder2.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class S005cTests
{
	// A user logged in as the user does it: a new account made with the login screen's form, then Login (the
	// editor's mesh tools read the session the login sets up, e.g. Ologin.AutoSave). A developer account (as the
	// server marks it) may make new scenes.
	internal static void Entrar(bool desarrollador = false)
	{
		string usuario = "p5c" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
		var login = Game.Find<Controller_Login_UI>();
		login.MakeNewAccount_Click();
		var form = Game.Find<CrearUsuarioController>();
		form.Usuario.text = usuario;
		form.Pass.text = form.Pass1.text = "secreto1";
		form.UserName.text = usuario;
		form.Email.text = form.Email1.text = usuario + "@example.com";
		form.User_EndEdit();
		form.Email_EndEdit();
		Assert.True(Esperar(() => form.UserFree && form.EmailFree));
		form.CrearUsuario_click();
		Assert.True(Esperar(() => { lock (Game.Server.Lock) return Game.Server.Estado.CuentaPorUsuario(usuario) != null; }));
		if (desarrollador)
			lock (Game.Server.Lock) Game.Server.Estado.CuentaPorUsuario(usuario).TipoUsuario = (int)TipoUsuario.DeveloperUser;
		Campo(login, "Usuario").text = usuario;
		Campo(login, "PassWordLabel").text = "secreto1";
		login.loguin();
		Assert.True(Esperar(() => !login.isActiveAndEnabled));
	}

	static UnityEngine.UI.InputField Campo(Controller_Login_UI login, string nombre) =>
		(UnityEngine.UI.InputField)typeof(Controller_Login_UI).GetField(nombre, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(login);

	// Frames until the condition holds, a few milliseconds apart (the server answers in real time); at most 20 s.
	internal static bool Esperar(System.Func<bool> condicion)
	{
		var reloj = System.Diagnostics.Stopwatch.StartNew();
		while (!condicion())
		{
			if (reloj.Elapsed.TotalSeconds > 20) return false;
			EngineHost.Step();
			System.Threading.Thread.Sleep(2);
		}
		return true;
	}

	// helper-conversions
	[Fact]
	public void Helper_ConvertsTextBase64AndColours()
	{
		Game.Start(3);
		Assert.Equal("YWJj", helperPTW.Encode64("abc"));
		Assert.Equal("abc", helperPTW.Decode64toString("YWJj"));
		Assert.Equal("ef", helperPTW.Right("abcdef", 2));
		Assert.Equal("ab", helperPTW.Left("abcdef", 2));
		var c = new[] { new Color32(1, 2, 3, 4), new Color32(250, 0, 9, 255) };
		Assert.Equal(c, helperPTW.BytesArrayToColor32(helperPTW.Color32ToBytesArray(c)));
		Assert.Equal(1.5f, helperPTW.ToFloat("1.5"));
	}

	// helper-files-cache-screens
	[Fact]
	public void Helper_FitsATextureInABox()
	{
		Game.Start(3);
		Assert.Equal(new Vector2(100, 50), helperPTW.DevolverTamanoTextura(new Texture2D(400, 200), 100, 100));
		Assert.Equal(new Vector2(50, 100), helperPTW.DevolverTamanoTextura(new Texture2D(200, 400), 100, 100));
	}

	// helper-asset-instancing: a loaded mesh gets its colliders; a plain cube is no animated mesh, one with
	// an animation controller and a skinned mesh is
	[Fact]
	public void Helper_CollidersAndAnimatedMeshes()
	{
		Game.Start(30);
		var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		Object.DestroyImmediate(go.GetComponent<Collider>());
		helperPTW.CrearColliders(go);
		Assert.NotNull(go.GetComponentInChildren<Collider>());
		Assert.False(helperPTW.EsAnimationMesh(go));
		var sk = new GameObject("skin");
		sk.AddComponent<SkinnedMeshRenderer>();
		sk.transform.SetParent(go.transform);
		Assert.False(helperPTW.EsAnimationMesh(go));
		go.AddComponent<AnimacionesPTWController>();
		Assert.True(helperPTW.EsAnimationMesh(go));
	}

	// helper-editor-state: numeric keys are new each time; a subkey kind takes its colour and name from the
	// editor's property registry (magenta / "unknown" for a kind it does not hold)
	[Fact]
	public void Helper_GivesNewKeysAndSubkeyColours()
	{
		Game.Start(30);
		Assert.NotEqual(helperPTW.DameKeyNumerica(), helperPTW.DameKeyNumerica());
		Assert.Same(Game.Find<FormularioPropiedadesController>().PropiedadesAssets, helperPTW.PropiedadesAssets);
		var escala = helperPTW.PropiedadesAssets.First(p => p.TipoPropiedad == TipoPropiedadObjeto.LocalScale);
		Assert.Equal(escala.ColorPropiedad, helperPTW.PropiedadSubkey_Color(TipoPropiedadObjeto.LocalScale));
		Assert.Equal(escala.Nombre, helperPTW.PropiedadSubkey_Nombre(TipoPropiedadObjeto.LocalScale));
		Assert.DoesNotContain(helperPTW.PropiedadesAssets, p => p.TipoPropiedad == TipoPropiedadObjeto.Zoom);
		Assert.Equal(Color.magenta, helperPTW.PropiedadSubkey_Color(TipoPropiedadObjeto.Zoom));
	}

	// path-save-load-copy
	[Fact]
	public void PathDefaultAndVector3Bool_RoundTripThroughXML()
	{
		Game.Start(3);
		var d = new PathDefault();
		d.Add(5); d.Add(7); d.Add(5);
		var e = new PathDefault();
		e.FromXML(d.ToXML().ToString());
		Assert.True(e.isDefault(5));
		Assert.True(e.isDefault(7));
		Assert.False(e.isDefault(6));
		var v = new Vector3Bool(true, false, true);
		var w = new Vector3Bool();
		w.FromXML(v.ToXML("").ToString());
		Assert.Equal(v, w);
	}

	// path-subkeys: a subkey percentage is remapped when its segment is resized
	[Fact]
	public void PorcentajePTW_RemapsASubkeyIntoTheNewSegment()
	{
		Game.Start(3);
		Assert.Equal(0.7f, new PorcentajePTW(new Vector2(.2f, .6f)).PorcentajeNuevo(new Vector2(.5f, .9f), .4f), 4);
	}

	// vehicle-settings-data
	[Fact]
	public void PropiedadesCar_BlendsAndRoundTrips()
	{
		Game.Start(3);
		var a = new PropiedadesCar { MaxSpeedForward = 100 };
		var b = new PropiedadesCar { MaxSpeedForward = 200 };
		var m = new PropiedadesCar();
		m.Interpolar(a, b, .5f, EaseType.Linear);
		Assert.Equal(150f, m.MaxSpeedForward, 3);
		var c = new PropiedadesCar();
		c.FromXML(b.ToXML().ToString());
		Assert.Equal(200f, c.MaxSpeedForward);
	}

	// base-units
	[Fact]
	public void Unidades_ConvertToMetres()
	{
		Game.Start(3);
		Assert.Equal(2.5f, UnidadesPTW.SizeRatioFromUnidadBase(250, TipoUnidadBase.Centimetro), 4);
		Assert.Equal(3000f, UnidadesPTW.SizeRatioFromUnidadBase(3, TipoUnidadBase.Kilometro), 2);
	}

	// ui-small-helpers: the undo/redo stack with a cursor
	[Fact]
	public void PilaConCursor_PopsBackAndPushOverwrites()
	{
		Game.Start(3);
		var s = new PilaConCursorPTW<int>();
		s.Push(1); s.Push(2); s.Push(3);
		Assert.Equal(3, s.Pop());
		Assert.Equal(2, s.Pop());
		s.Push(9);
		Assert.Equal(9, s.Pop());
		int x = 5;
		Assert.False(SetPropertyUtility.SetStruct(ref x, 5));
		Assert.True(SetPropertyUtility.SetStruct(ref x, 6));
		Assert.Equal(6, x);
	}

	// floorplan-polygon-walls: the scene's polygon generator
	[Fact]
	public void PoligonGenerator_WindingAndIntersection()
	{
		Game.Start(3);
		var p = Game.Find<PoligonGeneratorController>();
		Assert.True(p.IsClockwise(new List<Vector3> { new Vector3(0, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 0, 0) }));
		Assert.False(p.IsClockwise(new List<Vector3> { new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1), new Vector3(0, 0, 0) }));
		var i = Vector2.zero;
		Assert.True(PoligonGeneratorController.LineIntersection(new Vector2(0, 0), new Vector2(2, 0), new Vector2(1, -1), new Vector2(1, 1), ref i));
		Assert.Equal(new Vector2(1, 0), i);
	}

	// angle-ring-grid: the scene's protractor
	[Fact]
	public void PortaAngulos_MakesARingOfMarkers()
	{
		Game.Start(3);
		var p = Game.Find<PortaAngulosController>();
		p.CrearPortaangulos(Vector3.zero, 2, PlanoRotacion.Y);
		var activos = p.Angulos.Where(a => a.activeSelf).ToList();
		Assert.Equal(36, activos.Count);
		Vector3 c = p.CentroRotacion.transform.position;
		Assert.All(activos, a => Assert.Equal(2f, Vector3.Distance(a.transform.position, c), 3));
	}

	// texture-filters
	[Fact]
	public void Bitonal_LeavesOnlyTheTwoColours()
	{
		Game.Start(3);
		var t = new Texture2D(4, 4);
		var px = new Color32[16];
		for (int i = 0; i < 16; i++) px[i] = new Color32((byte)(i * 16), (byte)(i * 16), (byte)(i * 16), 255);
		t.SetPixels32(px); t.Apply();
		var f = new Texture2dFiltersPTW();
		f.Bitonal(t, new Color32(0, 0, 0, 255), new Color32(255, 255, 255, 255), 384);
		var r = f.TexturaResultado.GetPixels32();
		Assert.All(r, c => Assert.True(c.r == 0 && c.g == 0 && c.b == 0 || c.r == 255 && c.g == 255 && c.b == 255));
		Assert.Equal(0, r[0].r);
		Assert.Equal(255, r[15].r);
	}

	// animator-motion-lookup
	[Fact]
	public void MotionLookup_FindsDurationsByName()
	{
		Game.Start(3);
		var r = new RuntimeAnimatorControllerPTW();
		r.MotionTypes.Add(new EstadosMotionPTW { nombre = "Walk", duracion = 1.2f });
		Assert.Equal(1.2f, r.DameDuracionMotionType("Walk"));
		Assert.Equal(0f, r.DameDuracionMotionType("X"));
	}

	// probuilder-mesh-ops and mesh-binary-format: a face's area; an object's faces to bytes and back
	[Fact]
	public void PbObject_FaceAreaAndFacesBytesRoundTrip()
	{
		Game.Start(3);
		pb_Object cube = pb_ShapeGenerator.CubeGenerator(Vector3.one);
		Assert.Equal(1f, cube.AreadeCara(cube.faces[0]), 3);
		cube.faces[2].elementGroup = 4;
		byte[] b = cube.Faces2Bytes(out string xml);
		pb_Object otro = pb_ShapeGenerator.CubeGenerator(Vector3.one);
		otro.FacesFromBytes(b);
		Assert.Equal(cube.faces.Length, otro.faces.Length);
		for (int i = 0; i < cube.faces.Length; i++)
			Assert.Equal(cube.faces[i].indices, otro.faces[i].indices);
		Assert.Equal(4, otro.faces[2].elementGroup);
	}

	// measurements-cotas
	[Fact]
	public void Cota_RoundTripsThroughXML()
	{
		Game.Start(3);
		var c = new CotaPTW();
		c.From.AssetID = 7; c.From.VertexIndex = 3;
		c.To.AssetID = 8; c.To.VertexIndex = 5; c.To.MeshIndex = 1;
		var d = new CotaPTW();
		d.FromXML(c.ToXML().ToString());
		Assert.Equal(7, d.From.AssetID); Assert.Equal(3, d.From.VertexIndex);
		Assert.Equal(8, d.To.AssetID); Assert.Equal(5, d.To.VertexIndex); Assert.Equal(1, d.To.MeshIndex);
	}

	// path-property-model: a subkey through XML keeps its place, blend and flags
	[Fact]
	public void PropiedadNormal_RoundTripsThroughXML()
	{
		Game.Start(3);
		var a = new PropiedadNormal(false, null) { PorcentajeSegmento = .25f, InterPolarSubkey = true, TweenType = EaseType.easeInOutQuad };
		var b = new PropiedadNormal(true, null);
		b.FromXML(a.ToXML());
		Assert.Equal(.25f, b.PorcentajeSegmento, 4);
		Assert.True(b.InterPolarSubkey);
		Assert.Equal(EaseType.easeInOutQuad, b.TweenType);
		Assert.Equal(0, a.CompareTo(b));
		Assert.Equal(-1, new PropiedadNormal(false, null) { PorcentajeSegmento = .1f }.CompareTo(b));
	}

	// player-controller-asset: the player subkey keeps the player kind and the car settings
	[Fact]
	public void PlayerPropiedad_RoundTripsThroughXML()
	{
		Game.Start(3);
		var a = new Player_Propiedad { TipoPlayer = TipoControllerPlayer.Coche, PorcentajeSegmento = .5f };
		a.PropiedadesCar.MaxSpeedForward = 123;
		var b = new Player_Propiedad();
		b.FromXML(a.ToXML());
		Assert.Equal(TipoControllerPlayer.Coche, b.TipoPlayer);
		Assert.Equal(123f, b.PropiedadesCar.MaxSpeedForward);
		Assert.Equal(.5f, b.PorcentajeSegmento, 4);
	}

	// mesh-object-types: the mesh-object subkey keeps its type, portal target, share link and flags (the target starts at -1)
	[Fact]
	public void PbObjectPropiedad_RoundTripsThroughXML()
	{
		Game.Start(3);
		var a = new PbObject_Propiedad(null) { Tipo = TipoPbObject.PortalObject, PorcentajeSegmento = .3f, IDAssetGoto = 7, ShareLink = "six7", IDAyVuelta = false, VerOtroLado = false };
		var b = new PbObject_Propiedad(null);
		Assert.Equal(-1, b.IDAssetGoto);
		b.FromXML(a.ToXML());
		Assert.Equal(TipoPbObject.PortalObject, b.Tipo);
		Assert.Equal(.3f, b.PorcentajeSegmento, 4);
		// its target, share link and flags too
		Assert.Equal(7, b.IDAssetGoto);
		Assert.Equal("six7", b.ShareLink);
		Assert.False(b.IDAyVuelta);
		Assert.False(b.VerOtroLado);
		Assert.True(b.SiempreVisible);
	}

	// folder-types
	[Fact]
	public void TipoCarpetas_RoundTripThroughXML()
	{
		Game.Start(3);
		var t = new TipoCarpetas();
		t.Tipos.Add(new TipoCarpeta { Nombre = "Casas", Color = Color.red });
		t.Tipos.Add(new TipoCarpeta { Nombre = "Arboles", Color = Color.green });
		var u = new TipoCarpetas();
		u.FromXML(t.ToXML().ToString());
		Assert.Equal(2, u.Tipos.Count);
		Assert.Equal("Arboles", u.Tipos[1].Nombre);
		Assert.Equal(Color.green, u.Tipos[1].Color);
	}

	// script-model-to-lua
	[Fact]
	public void Sentencias_WriteLua()
	{
		Game.Start(3);
		Assert.Equal("return;", new Sentencia_Return_Data().ToLua(0).ToString().Trim());
		Assert.Equal("break;", new Sentencia_Break_Data().ToLua(0).ToString().Trim());
	}

	// arithmetic-in-text
	[Fact]
	public void ExpresionAritmetica_Evaluates()
	{
		Game.Start(3);
		var e = new VM_ExpresionAritmetica { Expresion = "2*3" };
		Assert.True(e.Ejecutar());
		Assert.Equal("6", e.Resultado);
	}

	// arithmetic-in-text: with "fast script" off each run rebuilds the script; the second run still gives the result, not 0
	[Fact]
	public void ExpresionAritmetica_WithoutFastScript_EvaluatesEachRun()
	{
		Game.Start(3);
		LUAPTW_Interprete.FastScript = false;
		try
		{
			var e = new VM_ExpresionAritmetica { Expresion = "2*3" };
			Assert.True(e.Ejecutar());
			Assert.True(e.Ejecutar());
			Assert.Equal("6", e.Resultado);
		}
		finally { LUAPTW_Interprete.FastScript = true; }
	}

	// path-bar-timeline: the bar's time text
	[Fact]
	public void PathBar_TimeText()
	{
		Game.Start(3);
		Assert.Equal("01:15:456", PathBarController.ToTime(75.4567f, out int h, out int m, out int s, out int ms));
		Assert.Equal(0, h); Assert.Equal(1, m); Assert.Equal(15, s); Assert.Equal(456, ms);
	}

	// path-keyframe-engine: keys laid out over the path, lengths, lookup and pose between keys
	[Fact]
	public void Path_KeysDistanceLookupAndPose()
	{
		Game.Start(3);
		var go = new GameObject("movido");
		go.transform.SetParent(Game.Find<CintaMain_MeshEditor>().transform);
		var p = new PathGameObject(new Asset { GameObject = go, VerticeAnimacion_Rojo = go.transform });
		p.Addkey(0f, new Vector3(0, 0, 0));
		p.Addkey(1f, new Vector3(10, 0, 0));
		p.Addkey(.5f, new Vector3(5, 0, 0));
		Assert.Equal(new[] { 0f, .5f, 1f }, p.Keys.Select(k => k.Porcentaje).ToArray());
		// The first segment is a straight line; the others are summed along the spline up to 0.9 of the way.
		float d = p.DistanciaTotal();
		Assert.InRange(d, 9.5f, 10f);
		Assert.Equal(1, p.PorcentajeToKey(.6f, false));
		Vector3 pos = p.LocalPosition(.75f, out Key key, out int index, out float sub);
		// Catmull-Rom between keys 1 and 2 (the end key doubles as the last control point).
		Assert.Equal(7.8125f, pos.x, 3);
		Assert.Equal(0f, pos.y, 3);
		Assert.Equal(1, index);
	}

	static PathGameObject NuevoPath(string nombre)
	{
		var go = new GameObject(nombre);
		go.transform.SetParent(Game.Find<CintaMain_MeshEditor>().transform);
		return new PathGameObject(new Asset { GameObject = go, VerticeAnimacion_Rojo = go.transform });
	}

	// path-subkeys: timed subkeys of the object's properties, sorted, looked up forward and back, deleted
	[Fact]
	public void Path_SubkeysAddFindAndDelete()
	{
		Game.Start(3);
		var p = NuevoPath("con subkeys");
		p.CrearSubKey_PropObjeto(new PropiedadNormal(false, p) { PorcentajeSegmento = .7f }, out bool creada1);
		p.CrearSubKey_PropObjeto(new PropiedadNormal(false, p) { PorcentajeSegmento = .3f }, out bool creada2);
		Assert.True(creada1 && creada2);
		var lista = p.SubKeys.PropsObj;
		Assert.Equal(new[] { .3f, .7f }, lista.items.Select(e => e.PorcentajeSegmento).ToArray());
		int i = lista.DameSubkeyIndex_Siguiente(.5f, false);
		Assert.Equal(.7f, lista.items[i].PorcentajeSegmento, 4);
		Assert.Equal(.3f, lista.DameSubKeyAnterior(.5f).PorcentajeSegmento, 4);
		p.CrearSubKey_PropObjeto(new PropiedadNormal(false, p) { PorcentajeSegmento = .7f }, out bool creada3);
		Assert.False(creada3);
		Assert.Equal(2, lista.items.Count);
	}

	// path-save-load-copy: a path with keys and a subkey through XML onto another asset
	[Fact]
	public void Path_RoundTripsThroughXML()
	{
		Game.Start(3);
		var p = NuevoPath("original");
		p.Addkey(0f, new Vector3(0, 0, 0));
		p.Addkey(1f, new Vector3(0, 4, 0));
		p.Loop = true;
		p.CrearSubKey_PropObjeto(new StopSubkey { Path = p, PorcentajeSegmento = .4f }, out bool creada);
		var otro = NuevoPath("copia");
		Assert.True(otro.FromXML(p.ToXML().ToString(), otro.Asset, false));
		Assert.Equal(2, otro.Keys.Count);
		Assert.Equal(new Vector3(0, 4, 0), otro.Keys[1].LocalPosition);
		Assert.True(otro.Loop);
		Assert.IsType<StopSubkey>(Assert.Single(otro.SubKeys.PropsObj.items));
		Assert.Equal(.4f, otro.SubKeys.PropsObj.items[0].PorcentajeSegmento, 4);
	}

	// script-variables: a variable's type through the dropdown index and its start value survive XML
	[Fact]
	public void VariableLua_RoundTripsThroughXML()
	{
		Game.Start(3);
		var v = new VariableLUA { Nombre = "vida", Tipo = MoonSharp.Interpreter.DataType.Number, Valor_NumeroInicial = 5 };
		Assert.Equal("vida", v.ToLua().ToString());
		var w = VariableLUA.FromXML(v.ToXML(), null);
		Assert.Equal("vida", w.Nombre);
		Assert.Equal(MoonSharp.Interpreter.DataType.Number, w.Tipo);
		Assert.Equal(5.0, w.Valor_NumeroInicial);
	}

	// lua-vm: the lite VM runs a snippet (a chunk that returns the function to run as a coroutine)
	[Fact]
	public void LuaLite_RunsASnippet()
	{
		Game.Start(3);
		var vm = new VM_PTWlite();
		vm.Init("return function() x = 1 + 1 end");
		vm.Ejecutar("return function() x = 1 + 1 end");
		Assert.Equal(2.0, vm.script.Globals.Get("x").Number);
	}

	// lua-vm: a box's collision script (its OnCollisionEnter event; a written statement asks the class of what it hit) played
	// from the script editor; the box hits plain scenery (a collider with no script object): the script runs to its end, no
	// error, and the class it gets is "".
	[Fact]
	public void LuaVm_CollisionWithPlainSceneryHasNoClass()
	{
		Game.LogIn();
		var editor = Game.NewExperience();
		LUAPTW_Interprete.BasixProgram = new BasixProgram();
		try
		{
			editor.CubeGenerator_Click();
			var caja = Game.Find<CubeGeneratorController>().DrawPoligonPTW_Controller;
			var script = ReloadTests.AbrirScript(caja);
			var lua = LUAPTW_Interprete.LuaControllers.LuaPTW_EditorController;
			lua.EventoDisparador.value = (int)TipoEventoBasix.OnCollisionEnter;
			lua.Eventodisparador_UpadteSelected();
			var bloque = (BloqueLUA_Sentencia_Controller)script.AddBloque(BloqueLuaTipo.Sentencia);
			bloque.TipoSentencia = TipoSentencia.SentenciaEscrita;
			var fila = Assert.IsType<Sentencia_Escrita_Controller>(bloque.SentenciaController);
			fila.Sentencia.text = "clase = this.CollisionObject_GetClass()";
			fila.ToData();
			script.Play_Click();
			EngineHost.Run(5);
			var suelo = new GameObject("suelo").AddComponent<BoxCollider>();
			var objeto = caja.Asset.BasixObject;
			var errores = Game.Errores(() =>
			{
				objeto.OnCollisionEnter(new Collision(suelo, Vector3.zero, Vector3.up, Vector3.down));
				EngineHost.Run(5);
			});
			Assert.Empty(errores);
			var evento = objeto.ClaseBasix.Eventos.Find(e => e.Tipo == TipoEventoBasix.OnCollisionEnter);
			Assert.Equal("", evento.Script.VM.script.Globals.Get("clase").String);
		}
		finally
		{
			LUAPTW_Interprete.BasixProgram = new BasixProgram();
		}
	}

	// ground-snap: a point drops onto the ground below it (ground layer); a box that is not ground is
	// passed through, and a point just under the ground comes up onto it
	[Fact]
	public void PegadoAlSuelo_SnapsOntoTheGround()
	{
		Game.Start(3);
		var suelo = new GameObject("suelo");
		suelo.layer = helperPTW.LayerSuelo;
		suelo.AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
		suelo.transform.position = new Vector3(100, -0.5f, 0); // away from the scene's own objects at the origin
		var tejado = new GameObject("tejado");
		tejado.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 2);
		tejado.transform.position = new Vector3(100, 2, 0);
		Assert.Equal(0f, PegadoAlSuelo.Calcular(new Vector3(100, 5, 0)).y, 3);
		Assert.Equal(0f, PegadoAlSuelo.Calcular(new Vector3(103, -0.2f, 1)).y, 3);
	}

	// uv-editor: a face's UV settings copy; each texture group's UVs are fitted into the unit square
	[Fact]
	public void UVs_CloneAndFitByMaterial()
	{
		Game.Start(3);
		var uv = new pb_UV { rotation = 30, offset = new Vector2(1, 2), scale = new Vector2(3, 3) };
		var copia = uv.Clone();
		Assert.NotSame(uv, copia);
		Assert.Equal(30f, copia.rotation);
		Assert.Equal(new Vector2(1, 2), copia.offset);
		pb_Object cube = pb_ShapeGenerator.CubeGenerator(new Vector3(4, 2, 1));
		foreach (var f in cube.faces) f.elementGroup = -1;
		Assert.Null(cube.FitUVbyMaterial());
		for (int i = 0; i < cube.faces.Length; i++) cube.faces[i].elementGroup = i % 2;
		cube.gameObject.AddComponent<DrawPoligonoPTWObjeto_Controller>();
		Vector2[] uvs = cube.FitUVbyMaterial();
		Assert.NotNull(uvs);
		Assert.All(uvs, u => Assert.True(u.x >= -0.001f && u.x <= 1.001f && u.y >= -0.001f && u.y <= 1.001f, u.ToString()));
	}

	// vertex-mesh-registry: vertex meshes are registered (not those without a mesh) and found by name
	[Fact]
	public void VertexMeshes_RegisterAndFindByName()
	{
		Game.Start(3);
		helperPTW_SA.Dispose();
		var a = new MeshVertext(new Mesh { name = "a" }, Color.red);
		var b = new MeshVertext(new Mesh { name = "b" }, Color.blue);
		var vacio = new MeshVertext(new Mesh { name = "c" }, Color.blue) { mesh = null };
		helperPTW_SA.AddVertexMesh(a); helperPTW_SA.AddVertexMesh(b); helperPTW_SA.AddVertexMesh(vacio);
		Assert.Equal(2, helperPTW_SA.Vertexmeshses.Count);
		Assert.Same(b, helperPTW_SA.DameVertexMesh("b"));
		helperPTW_SA.RemoveVertexMesh(a);
		Assert.Null(helperPTW_SA.DameVertexMesh("a"));
		helperPTW_SA.Dispose();
		Assert.Empty(helperPTW_SA.Vertexmeshses);
	}

	// renderer-materials: a renderer wrapper knows its material and gives the renderer its own copies
	[Fact]
	public void RendererPTW_MaterialsAndClones()
	{
		Game.Start(3);
		var cubo = GameObject.CreatePrimitive(PrimitiveType.Cube);
		var mr = cubo.GetComponent<MeshRenderer>();
		var mat = new Material(Shader.Find("Standard")) { name = "piedra" };
		mr.sharedMaterials = new[] { mat };
		var r = new RendererPTW();
		Assert.True(r.Init(mr));
		Assert.True(r.TieneMaterial(mat));
		Assert.False(r.TieneLOD);
		r.CloneMaterials();
		Assert.NotSame(mat, mr.sharedMaterials[0]);
		Assert.False(r.TieneMaterial(mat));
		Assert.Same(mr.sharedMaterials[0], r.SharedMateriales[0]);
	}

	// picture-preview: the file picker's preview fits the picture into its frame keeping the aspect, and closes
	[Fact]
	public void Preview_FitsThePictureAndCloses()
	{
		Game.Start(3);
		var p = Game.Find<PreviewController>();
		p.MarcoPreview.sizeDelta = new Vector2(400, 400);
		p.Show(new Texture2D(200, 100), "foto.png");
		var image = (UnityEngine.UI.RawImage)typeof(PreviewController).GetField("image", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(p);
		Assert.True(p.gameObject.activeSelf);
		Assert.Equal("foto.png", p.Archivo);
		Assert.Equal(new Vector2(400, 200), image.rectTransform.rect.size);
		p.Close_Click();
		Assert.False(p.gameObject.activeSelf);
	}

	// camera-keyframes: zoom keys blend their field of view across the segment and keep it through XML
	[Fact]
	public void CZoom_BlendsAndRoundTrips()
	{
		Game.Start(3);
		var a = new CZoom { Value = 30, PorcentajeSegmento = .2f, TweenType = EaseType.linear };
		var b = new CZoom { Value = 60, PorcentajeSegmento = .6f };
		Assert.Equal(45f, a.Interpolar(b, .4f).Value, 3);
		var c = new CZoom();
		c.Especifico_FromXML(b.Especifico_ToXML().ToString());
		Assert.Equal(60f, c.Value, 3);
	}

	// camera-fx-blocks: vignette keys blend while enabled and keep their values through XML
	[Fact]
	public void Vignetting_BlendsAndRoundTrips()
	{
		Game.Start(3);
		var a = new VignettingPTW { Enabled = TogglePTWValor.On, Vignetting = 0, Aberracion = 0 };
		var b = new VignettingPTW { Enabled = TogglePTWValor.On, Vignetting = 1, Aberracion = 2 };
		var m = a.Interpolar(b, .5f, EaseType.linear);
		Assert.Equal(.5f, m.Vignetting, 3);
		Assert.Equal(1f, m.Aberracion, 3);
		var c = new VignettingPTW();
		c.FromXML(b.ToXML());
		Assert.Equal(1f, c.Vignetting, 3);
		Assert.Equal(2f, c.Aberracion, 3);
	}

	// simple-variable-table: names ignore case (a second add replaces), values compare as text, XML keeps them
	[Fact]
	public void VariablesPTW_TableAndXML()
	{
		Game.Start(3);
		var t = new VariablesPTW();
		t.AddVariable(new VariablePTW { nombre = "A", Tipo = TipodeVariablePTW.Entero, Valor = 5 });
		t.AddVariable(new VariablePTW { nombre = "a", Tipo = TipodeVariablePTW.Entero, Valor = 6 });
		t.AddVariable(new VariablePTW { nombre = "Nombre", Tipo = TipodeVariablePTW.Texto, Valor = "Ana" });
		Assert.Equal(2, t.Variables.Count);
		Assert.True(t.DameVariable("A").IgualA(6));
		Assert.True(t.DameVariable("nombre").IgualA("ana"));
		var u = new VariablesPTW();
		u.FromXML(t.ToXML());
		Assert.Equal(2, u.Variables.Count);
		Assert.Equal(6, u.DameVariable("a").Valor);
		Assert.Equal("Ana", u.DameVariable("Nombre").Valor);
		u.DelVariable("NOMBRE");
		Assert.Null(u.DameVariable("Nombre"));
	}

	// video-player-asset: the playlist of cuts moves on, wraps with loop, and keeps its cuts through XML
	[Fact]
	public void VideoPlayerPropiedad_PlaylistAndXML()
	{
		Game.Start(3);
		var p = new VideoPlayerPropiedad();
		p.VideoCutsInsert(0, new VideoCut { URL = "a" });
		p.VideoCutsInsert(1, new VideoCut { URL = "b", inicio = 3, final = 9 });
		Assert.Equal(0, p.IndexActivo);
		p.SiguienteVideo("a");
		Assert.Equal("b", p.VideoCutActivo.URL);
		p.SiguienteVideo("b");
		Assert.Equal(-1, p.IndexActivo);
		p.loop = true;
		p.IndexActivo = 1;
		p.SiguienteVideo("b");
		Assert.Equal(0, p.IndexActivo);
		var q = new VideoPlayerPropiedad();
		q.Especifico_FromXML(p.Especifico_ToXML().ToString());
		Assert.Equal(2, q.VideoCutsCount);
		Assert.True(q.loop);
		q.IndexActivo = 1;
		Assert.Equal(3, q.VideoCutActivo.inicio);
		Assert.Equal(9, q.VideoCutActivo.final);
	}

	// store-tiles-and-folders: a store folder row through XML
	[Fact]
	public void DirTreeItem_RoundTripsThroughXML()
	{
		Game.Start(3);
		var d = new DirTreeItem { nombre = "Casas", idasset = "12", idDirectorioPadre = "3" };
		var e = new DirTreeItem();
		e.FromXML(d.ToXML().ToString());
		Assert.Equal("Casas", e.nombre);
		Assert.Equal("12", e.idasset);
		Assert.Equal("3", e.idDirectorioPadre);
	}

	// song-playlist-model: a clip on the soundtrack converts seconds and pixels through the song's rate;
	// "to the end" (-1) takes the song length; a new crossfade takes 5% at each side
	[Fact]
	public void Track_SecondsPixelsAndEnd()
	{
		Game.Start(3);
		var cancion = new CancionPTW { Clip = AudioClip.Create("tema", 44000 * 5, 2, 44000, false), frequency = 44000 };
		var t = new TrackPTW(-1, -1, cancion);
		Assert.Equal(0f, t.inicio);
		Assert.Equal(5f, t.Final, 3);
		int px = t.SegundosToPixeles(10, 440);
		Assert.Equal(1000, px);
		Assert.Equal(10f, t.PixelesToSegundos(px, 440), 3);
		Assert.Equal(.05f, t.SoundTransition.PorcentajeOut, 4);
		Assert.Equal(.05f, t.SoundTransition.PorcentajeIn, 4);
	}

	// text-world-panel: the in-world text keyframe has no data of its own: an empty "Especifico" node
	[Fact]
	public void Texto2dWorld_EmptySpecificNode()
	{
		Game.Start(3);
		Assert.Equal("<Especifico></Especifico>", new Texto2dWorldPropiedad().Especifico_ToXML().ToString());
	}

	// expression-id-codec: a script parameter's object id, -1 when the statement has none for that slot
	[Fact]
	public void TextExpresion_ParameterIds()
	{
		Game.Start(3);
		Assert.Equal("-1", TextExpresionBasix.DameAssetIDFromParametosconID(0, null));
		var ps = new List<ParametoSentenciaConID> { new ParametoSentenciaConID { index = 1, ID = "77" } };
		Assert.Equal("77", TextExpresionBasix.DameAssetIDFromParametosconID(1, ps));
		Assert.Equal("-1", TextExpresionBasix.DameAssetIDFromParametosconID(0, ps));
	}

	// recent-scenes-browser: the Recientes window asks the server for the public metaverse scenes matching the name typed
	// and fills a row with each one found, with its counts (seen more than 32767 times: the real ones)
	[Fact]
	public void Recientes_ListsTheServersScenes()
	{
		Game.Start(3);
		lock (Game.Server.Lock)
		{
			// a public scene published to the metaverse (the window's default filter: public metaverses)
			Game.Server.Estado.Escenas["s005c-1"] = new ProgramServerStub.Escena { IDSix = "s005c-1", IDUsuario = 1, NombreCreador = "ana", Nombre = "Casa de prueba s005c", Publico = true, Views = 40000, Likes = 33000 };
			Game.Server.Estado.Metaversos["s005c-1"] = "<ID>77</ID><IDP>1</IDP>";
		}
		var r = Game.Find<RecientesController>();
		r.NombreSIX.text = "prueba s005c";
		r.BuscarPresentacion(false, false, false);
		Assert.True(EngineHost.RunUntil(() => r.Recientes.Any(x => x.gameObject.activeSelf && x.RecienteItem_Data?.NombreSixCaption == "Casa de prueba s005c"), 600));
		var fila = r.Recientes.First(x => x.gameObject.activeSelf);
		Assert.Equal("1", fila.RecienteItem_Data.IDusuario);
		Assert.Equal("40000", fila.Views.text);
		Assert.Equal("33000", fila.Likes.text);
	}

	// store-purchase-currency: the currency dialog shows what the user lacks in each currency; choosing diamonds
	// puts the asset in the cart, pending, paid in diamonds
	[Fact]
	public void CurrencyDialog_ShowsTheShortfallAndAddsToTheCart()
	{
		Game.Start(3);
		var store = Game.Find<AssetStoreController>();
		store.Pesetas.text = "30";
		store.Diamantes.text = "100";
		var sel = Game.Find<SeleccionarTipoMonedaController>();
		var tile = new TileAssetStore { Name = "Casa", preciopesetas = 50, preciodiamantes = 20 };
		sel.PonerTile(tile);
		Assert.Equal("-20", sel.NecesitasPesetas.text);
		Assert.True(sel.Obtenerpesetas.activeSelf);
		Assert.False(sel.ObtenerDiamantes.activeSelf);
		int antes = store.ElementosCarrito;
		sel.Diamantes_Click();
		Assert.Equal(TipoMoneda.Diamantes, tile.Moneda);
		Assert.Equal(TileAssetStore.EstadoCompra.PendienteCompra, tile.comprado);
		Assert.Equal(antes + 1, store.ElementosCarrito);
	}

	// store-purchase-currency: a cart the user can't pay for, bought: the message says so, with its button and without the
	// waiting spinner
	[Fact]
	public void Cart_PurchaseWithoutFundsShowsTheMessageWithoutTheSpinner()
	{
		Game.LogIn(carpetasDescargas: "<c><n>Assets</n><id>1</id><ie>False</ie><cs></cs></c>");
		long id;
		lock (Game.Server.Lock)
		{
			id = Game.Server.Estado.Tienda.Keys.DefaultIfEmpty(0).Max() + 1;
			Game.Server.Estado.Tienda[id] = new ProgramServerStub.ItemTienda { Id = id, Nombre = "Casa", PrecioDiamantes = 1000000 };
		}
		var store = Game.Find<AssetStoreController>();
		// the tile's buy button, diamonds chosen, then the store's cart tab (it shows the cart with its line)
		store.Comprar_Click(new TileAssetStore { Name = "Casa", idassetDB = id.ToString(), preciodiamantes = 1000000 });
		Game.Find<SeleccionarTipoMonedaController>().Diamantes_Click();
		store.Pestana_Click((int)PestanaTiendaController.PestanasTiendaType.Carrito);
		var carrito = store.CarritodelaCompra;
		Assert.True(carrito.gameObject.activeSelf);
		// buy: the folder panel opens with the user's first download folder picked (Init(true)); accepted
		carrito.Comprar_Click();
		Assert.True(Game.Until(() => carrito.PanelInstruccionesCarpetaDescargas.Finalizar.interactable, 10));
		carrito.PanelInstruccionesCarpetaDescargas.Aceptar_Click();
		var cartel = carrito.CartelCargando;
		Assert.True(Game.Until(() => cartel.Boton.gameObject.activeSelf, 10));
		Assert.Equal("Saldo insuficiente para realizar la compra", cartel.Texto.text);
		Assert.False(cartel.L53.activeSelf);
	}

	// scene-loading-screen: loading a scene from the Recientes window: the loading screen shows the scene's name,
	// counts a view and fetches the scene's file and land file from the server into the cache
	[Fact]
	public void LoadingScreen_FetchesTheScenesFiles()
	{
		Game.Start(3);
		var six = new byte[] { 1, 2, 3, 4 };
		var land = new byte[] { 9, 8, 7 };
		lock (Game.Server.Lock)
		{
			Game.Server.Estado.Escenas["s005cload"] = new ProgramServerStub.Escena { IDSix = "s005cload", IDUsuario = 5, NombreCreador = "ana", Nombre = "Casa", Publico = true };
			string carpeta = ProgramServerStub.Estado.CarpetaEscena(5, "s005cload");
			Game.Server.Estado.GuardarFichero(carpeta + "s005cload.sixmm", six);
			Game.Server.Estado.GuardarFichero(carpeta + "s005cload.SixLandZ", land);
		}
		var datos = new RecienteItem_Data { IDusuario = "5", NombreSixCaption = "Casa", DescripcionCaption = "una casa", IDSix1 = "s005cload", LongitudBytes = 4, LongitudBytesEnviroment = 3 };
		var cargando = Game.Find<cargando_UI>();
		byte[] a = null, b = null;
		Game.Find<RecientesController>().CargarSIX(datos);
		Assert.True(cargando.gameObject.activeSelf);
		Assert.True(EngineHost.RunUntil(() => HelperCache.DameFicheroSixMM(datos, out a, out b), 600));
		Assert.Equal(six, a);
		Assert.Equal(land, b);
		Assert.Equal("Casa", cargando.NombreEscena.text);
		lock (Game.Server.Lock) Assert.Equal(1, Game.Server.Estado.Escenas["s005cload"].Views);
	}

	// music-preview: the file picker's music preview plays the loaded song with the cursor over its length
	[Fact]
	public void MusicPreview_PlaysTheClip()
	{
		Game.Start(3);
		var p = Game.Find<Preview_MusicController>();
		var clip = AudioClip.Create("tema", 44100 * 3, 1, 44100, false);
		p.Show(true);
		p.StartCoroutine(p.ProcesarClip(clip, ""));
		EngineHost.Run(3);
		Assert.False(p.Button_Select.activeSelf);
		Assert.Equal(3f, p.Cursor.maxValue, 2);
		Assert.Same(clip, p.AudioSource.clip);
		Assert.True(p.AudioSource.isPlaying);
		Assert.StartsWith("tema :: ", p.Info.text);
	}

	// sponsored-promotions: a promotion published for a scene comes with the Recientes search and shows as a
	// sponsored item with that scene's name
	[Fact]
	public void Recientes_ShowsTheSponsoredPromotion()
	{
		Game.Start(3);
		var promo = new PromocionNormal { Nombre = "Oferta", idusuariopublicador = 1, RecienteItemDataXML = "<IDusuario>1</IDusuario><NombreSixCaption>Casa promocionada s005c</NombreSixCaption>" };
		lock (Game.Server.Lock)
		{
			Game.Server.Estado.Escenas["s005c-p"] = new ProgramServerStub.Escena { IDSix = "s005c-p", IDUsuario = 1, NombreCreador = "ana", Nombre = "Casa promocionada s005c", Publico = true };
			Game.Server.Estado.Metaversos["s005c-p"] = "<ID>78</ID><IDP>1</IDP>";
			Game.Server.Estado.Promociones["s005c-p"] = PorralCore.objectExtensions.ToXML(promo);
		}
		var r = Game.Find<RecientesController>();
		r.NombreSIX.text = "promocionada s005c";
		r.BuscarPresentacion(false, false, false);
		var pat = Game.Find<PatrocinadosController>();
		Assert.True(EngineHost.RunUntil(() => pat.promociones != null && pat.promociones.Promos.Count == 1, 600));
		Assert.Equal(TipoPromocion.Normal, pat.promociones.Promos[0].Tipo);
		Assert.Equal("Oferta", pat.promociones.Promos[0].Nombre);
		var item = pat.Items.Objetos.Select(o => o.GetComponent<RecienteItemControllerPatrocinado>()).Single(i => i.gameObject.activeSelf);
		Assert.Equal("Casa promocionada s005c", item.RecienteItem_Data.NombreSixCaption);
	}

	// path-3d-drawing: the path's 3D drawing puts a marker on each key plus the blue start and end ones, and a
	// spline segment between them, each coloured by its speed
	[Fact]
	public void PathDrawing_MarkersAndSegments()
	{
		Game.Start(3);
		var go = new GameObject("movido");
		go.transform.SetParent(Game.Find<CintaMain_MeshEditor>().transform);
		var p = new PathGameObject(new Asset { GameObject = go, VerticeAnimacion_Rojo = go.transform, PositionTransformada = go.transform });
		p.Addkey(0f, new Vector3(0, 0, 0));
		p.Addkey(.5f, new Vector3(5, 0, 0));
		p.Addkey(1f, new Vector3(10, 0, 5));
		var dibujo = Game.Find<PathObjectController>();
		dibujo.Init(p, true);
		Assert.Equal(5, dibujo.KeysNaranjasActivas.Count);
		Assert.Equal("KeyFrameAzul_Inicio", dibujo.KeysNaranjasActivas[0].name);
		Assert.Equal("KeyFrameAzul_Final", dibujo.KeysNaranjasActivas[4].name);
		Assert.Equal(new Vector3(5, 0, 0), dibujo.KeysNaranjasActivas[2].transform.localPosition);
		Assert.Equal(3, dibujo.Materiales.Count);
		Assert.Equal(4, dibujo.Segmentos.Objetos.Count(o => o.activeSelf));
	}

	// variables-windows: a script variable's row shows its start and live values, flashes while the live value
	// has changed, and writes an edited start value back to the variable
	[Fact]
	public void VariableRow_ShowsFlashesAndWritesBack()
	{
		Game.Start(3);
		var v = new VariableLUA { Nombre = "vida", Tipo = MoonSharp.Interpreter.DataType.Number, Valor_NumeroInicial = 5, Valor_NumeroEnEjecucion = 7 };
		var valor = Game.Find<ValorVariableController>();
		valor.Set(v, null);
		Assert.Equal("5", valor.valor.text);
		Assert.Equal("7", valor.valorActual.text);
		EngineHost.Run(2);
		Assert.False(valor.AnimacionFinalizada);
		Assert.True(EngineHost.RunUntil(() => valor.AnimacionFinalizada, 200));
		valor.valor.text = "9";
		valor.ToVariable();
		Assert.Equal(9.0, v.Valor_NumeroInicial);
	}

	// code-autocomplete-syntax-help: a library function read from the functions XML; the arguments written pick
	// its overload, and the syntax tooltip shows "n of m" overloads, the current parameter in bold and its help,
	// and cycles through them
	[Fact]
	public void SyntaxTooltip_OverloadsAndParameterHelp()
	{
		Game.Start(3);
		string Parametro(string tipo, string nombre, string ayuda) => "<Parametro><TipoVariable>" + tipo + "</TipoVariable><TipoParametro>" + nombre + "</TipoParametro><ParametroText>" + tipo + " " + nombre + "</ParametroText><ParametroAyuda>" + ayuda + "</ParametroAyuda></Parametro>";
		LUAPTW_Interprete.FuncionesFromXML("<Sentencias><func><t>0</t><f>MoverS5(</f><a>Mueve el objeto</a><Sobrecargas>"
			+ "<SobreCarga><Sintaxis>MoverS5(number metros)</Sintaxis><Parametros>" + Parametro("number", "metros", "distancia") + "</Parametros></SobreCarga>"
			+ "<SobreCarga><Sintaxis>MoverS5(string destino)</Sintaxis><Parametros>" + Parametro("string", "destino", "objeto al que ir") + "</Parametros></SobreCarga>"
			+ "</Sobrecargas></func></Sentencias>");
		FuncionLUAPTW f = LUAPTW_Interprete.FuncionesLuaPTW.Funciones.Single(e => e.funcion == "MoverS5(");
		Assert.Equal(2, f.SobreCargasFuncion.Count);
		Assert.Equal("MoverS5(string destino)", f.DameSintaxis(new[] { "\"casa\"" }));
		Assert.Equal("MoverS5(number metros)", f.DameSintaxis(null));
		var tip = Game.Find<ToolTipSintaxisController>();
		tip.Show(Game.Find<WordListBehaviour>(), Game.Find<InputFieldModified>(), f, 0);
		Assert.True(tip.gameObject.activeSelf);
		Assert.Equal("1 de 2", tip.SobreCargasText.text);
		Assert.Contains("<color=navy>number metros</color>", tip.Sintaxis);
		Assert.Equal("Mueve el objeto", tip.AyudaText.text);
		Assert.EndsWith(":: distancia", tip.AyudaParametroText.text);
		tip.Siguiente_Click();
		Assert.Equal("2 de 2", tip.SobreCargasText.text);
		Assert.EndsWith(":: objeto al que ir", tip.AyudaParametroText.text);
	}

	// vertex-handles: an editable box gets one handle per welded corner; a dragged handle snaps to 0.1 and moves
	// every copy of that corner in the mesh data
	[Fact]
	public void VertexHandles_OnePerCornerAndSnapMovesTheWeldGroup()
	{
		Game.Start(30);
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		caja.Refresh_VerticesRealesGizmos();
		Assert.Equal(8, caja.VerticesGizmo.Count);
		var g = caja.VerticesGizmo[0];
		int[] grupo = g.Indexs();
		Assert.True(grupo.Length >= 3);
		Vector3 destino = g.transform.localPosition + new Vector3(0.26f, 0, 0);
		g.transform.localPosition = destino;
		g.SnapVertex();
		Vector3 esperado = new Vector3((float)System.Math.Round(destino.x, 1), (float)System.Math.Round(destino.y, 1), (float)System.Math.Round(destino.z, 1));
		Assert.Equal(esperado, g.transform.localPosition);
		Assert.All(grupo, i => Assert.Equal(esperado, caja.AssetMesh.MeshPTWData.VerticesMalla[i]));
	}

	// mesh-action-toolbar + parametric-primitives: "Pipe" in the mesh editor opens the top action bar on a new
	// object with only the pipe generator's panel; the generator builds the pipe; the bar's button ends the
	// action and the pipe stays as an object of the editor
	[Fact]
	public void TopBar_PipeGeneratorBuildsAndEnds()
	{
		Game.Start(30);
		Entrar();
		var cinta = Game.Find<CintaMain_MeshEditor>();
		cinta.PipeGenerator_Click();
		var bar = Game.Find<PanelTopActionController>();
		Assert.True(bar.gameObject.activeSelf);
		Assert.True(bar.PipeGeneratorController.gameObject.activeSelf);
		Assert.False(bar.TorusGeneratorController.gameObject.activeSelf);
		Assert.Equal(TipodeAction.PipeGenerator, cinta.TipodeAction);
		var pipe = cinta.DrawPoligonPTW_Activo;
		Assert.True(pipe.m_Mesh.faceCount > 6);
		// The new pipe is hollow: radius 0.5 less its wall leaves a hole of 0.3 round its axis (x 0, z -0.5).
		Assert.Equal(0.3f, pipe.m_Mesh.vertices.Min(v => new Vector2(v.x, v.z + 0.5f).magnitude), 3);
		bar.Button_Click();
		Assert.False(bar.gameObject.activeSelf);
		Assert.Contains(pipe, cinta.Objetos);
	}

	// cutting-plane: a face of a mesh object becomes a section plane registered with the editor; it
	// tells whether two points are on the same side and whether a point touches it
	[Fact]
	public void PlanodeCorte_SidesAndCollision()
	{
		Game.Start(3);
		pb_Object cubo = pb_ShapeGenerator.CubeGenerator(Vector3.one);
		var plano = cubo.gameObject.AddComponent<PlanodeCorteController>();
		Assert.Contains(plano, helperPTW.CintaMain_MeshEditor.PlanosdeCorte);
		Vector3[] v = cubo.VerticesCara(plano.cara);
		Vector3 centro = (v[0] + v[1] + v[2]) / 3f;
		Vector3 n = Vector3.Cross(v[1] - v[0], v[2] - v[0]).normalized;
		Assert.True(plano.Mismacara(centro + n, centro + 2 * n));
		Assert.False(plano.Mismacara(centro + n, centro - n));
		Assert.True(plano.Colisioinado(centro + 0.01f * n, 0.1f, out Vector3 proyeccion));
		Assert.Equal(0f, Vector3.Distance(proyeccion, centro), 3);
		Assert.False(plano.Colisioinado(centro + n, 0.1f, out proyeccion));
	}

	// layers-tree-3d: the editor's layers tree lists its objects, a row each with the object's name; the name filter
	// (not "root only") leaves the matching ones
	[Fact]
	public void LayersTree_ListsAndFiltersTheObjects()
	{
		Game.Start(30);
		var a = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		var b = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, new Vector3(3, 0, 0));
		a.AssetMesh.Nombre = "Casa roja";
		b.AssetMesh.Nombre = "Arbol";
		var cinta = Game.Find<CintaMain_MeshEditor>();
		cinta.RefreshLayers();
		var tree = cinta.LayersAssetMeshNew;
		Assert.Equal(new[] { "Arbol", "Casa roja" }, tree.ItemsData.Select(i => i.Nombre).Where(n => n == "Arbol" || n == "Casa roja").OrderBy(x => x));
		var filas = tree.GetComponentsInChildren<VTreeViewAssetsMeshItem>().Select(f => f.Nombre.text).ToList();
		Assert.Contains("Casa roja", filas);
		tree.RootFilter.isOn = false;
		tree.FiltroChange("casa");
		Assert.Equal("Casa roja", Assert.Single(tree.ItemsData).Nombre);
		Assert.Same(a.AssetMesh, tree.ItemsData[0].Asset);
	}

	// mesh-undo: a snapshot taken before a vertex is moved brings the box's vertex back on Undo
	[Fact]
	public void MeshUndo_BringsTheVertexBack()
	{
		Game.Start(30);
		S005cTests.Entrar();
		var cinta = Game.Find<CintaMain_MeshEditor>();
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		caja.Refresh_VerticesRealesGizmos();
		var g = caja.VerticesGizmo[0];
		int i0 = g.Indexs()[0];
		Vector3 antes = caja.m_Mesh.msh.vertices[i0];
		cinta.AddUndo(caja, false);
		Assert.Single(cinta.Undo);
		g.transform.localPosition = g.transform.localPosition + new Vector3(0.5f, 0, 0);
		g.SnapVertex();
		Assert.NotEqual(antes, caja.m_Mesh.msh.vertices[i0]);
		cinta.Undo_Click();
		Assert.Equal(antes, caja.m_Mesh.msh.vertices[i0]);
	}

	// photo-crop-and-filter-panel: a cropped photo gets the contrast filter chosen on the panel's slider
	[Fact]
	public void RecortarFotos_ContrastThroughTheSlider()
	{
		Game.Start(3);
		var r = Game.Find<RecortarFotosCrontoller>();
		var tex = new Texture2D(8, 8);
		var px = new Color32[64];
		for (int i = 0; i < 64; i++) px[i] = new Color32((byte)(100 + i), (byte)(100 + i), (byte)(100 + i), 255);
		tex.SetPixels32(px); tex.Apply();
		r.TexturaRecortada = tex; // the crop already taken (the screen read is a picture)
		r.Filter_Click("Contrast");
		Assert.True(r.SimpleSlider.gameObject.activeSelf);
		Assert.Equal(5f, r.SimpleSlider.Valor);
		r.SimpleSlider.AvisarA = r.gameObject;
		r.SimpleSlider.Valor = 20;
		r.SimpleSlider.Aplicar_Click();
		EngineHost.RunUntil(() => r.FilterImage.gameObject.activeSelf, 300);
		var res = (Texture2D)r.FilterImage.texture;
		Assert.NotNull(res);
		Assert.Equal(8, res.width);
		Color32[] salida = res.GetPixels32();
		Assert.NotEqual(px[0].r, salida[0].r);
	}

	// progress-indicators: while the photo panel's glow filter runs on its worker thread, the panel's progress bar
	// mirrors the filter's progress
	[Fact]
	public void FilterProgressBar_FollowsTheFilter()
	{
		Game.Start(3);
		var r = Game.Find<RecortarFotosCrontoller>();
		var barra = r.GetComponentInChildren<ProcesoAsincronoProgresoController>(true);
		var tex = new Texture2D(32, 32);
		r.TexturaRecortada = tex;
		r.Filter_Click("Glow");
		Assert.True(EngineHost.RunUntil(() => r.FilterImage.gameObject.activeSelf, 600));
		EngineHost.Run(1);
		Assert.True(helperPTW.ProcesoAsincrono_Porcentaje > 0.5f);
		Assert.Equal(helperPTW.ProcesoAsincrono_Porcentaje, barra.Progreso.value, 3);
	}

	// mesh-object-physics-panel: the properties of two selected objects that differ in "ground" show the toggle
	// as mixed (tag "M", off); when they agree, turning it on writes "ground" to both
	[Fact]
	public void PhysicsPanel_MixedGroundFlagAndWriteBack()
	{
		Game.Start(30);
		var a = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		var b = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, new Vector3(3, 0, 0));
		a.AssetMesh.PropiedadesAssetMesh.EsSuelo = true;
		b.AssetMesh.PropiedadesAssetMesh.EsSuelo = false;
		var cinta = Game.Find<CintaMain_MeshEditor>();
		cinta.ObjetosSeleccionados.Clear();
		cinta.ObjetosSeleccionados.Add(a);
		cinta.ObjetosSeleccionados.Add(b);
		cinta.AssetsPropiedades_Click();
		var panel = cinta.PropiedadesObjeto;
		Assert.True(panel.gameObject.activeSelf);
		Assert.Equal("Properties of Multiple Objects", panel.CaptionLabel.text);
		Assert.Equal("M", panel.EsSuelo.tag);
		Assert.False(panel.EsSuelo.isOn);
		a.AssetMesh.PropiedadesAssetMesh.EsSuelo = false;
		cinta.AssetsPropiedades_Click();
		Assert.Equal("Untagged", panel.EsSuelo.tag);
		panel.EsSuelo.isOn = true;
		panel.EsSuelo_Click();
		Assert.True(a.AssetMesh.PropiedadesAssetMesh.EsSuelo);
		Assert.True(b.AssetMesh.PropiedadesAssetMesh.EsSuelo);
	}

	// mesh-object-physics-panel: an object whose physics material is the scene's second one keeps it when the user turns
	// physics on in its properties
	[Fact]
	public void PhysicsPanel_OtherOptionKeepsTheMaterial()
	{
		Game.Start(30);
		var gm = Game.Find<EVP.GroundMaterialManager>();
		gm.MaterialesFisica.Add(new EVP.GroundMaterial { physicMaterial = new PhysicMaterial("Stone") });
		gm.MaterialesFisica.Add(new EVP.GroundMaterial { physicMaterial = new PhysicMaterial("Wood") });
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		caja.AssetMesh.PropiedadesAssetMesh.PhysicsMaterialIndex = 2;
		var cinta = Game.Find<CintaMain_MeshEditor>();
		cinta.ObjetosSeleccionados.Clear();
		cinta.ObjetosSeleccionados.Add(caja);
		cinta.AssetsPropiedades_Click();
		var panel = cinta.PropiedadesObjeto;
		Assert.Equal("Wood", panel.TipoMaterialDrop.captionText.text);
		panel.FisicaActiva.isOn = true;
		panel.ToData();
		Assert.Equal(2, caja.AssetMesh.PropiedadesAssetMesh.PhysicsMaterialIndex);
	}

	// postprocess-volume: a focal-camera key on the editor's camera turns its volume's depth of field on with the key's
	// values (speed 4 → a 0.5 s autofocus); the volume's XML keeps them and loads them back
	[Fact]
	public void PostProcess_DepthOfFieldFromTheFocalKeyAndXML()
	{
		Game.Start(30);
		var cam = Game.Find<CintaMain_MeshEditor>().Camara;
		var ppv = cam.GetComponent<PostProcessVolumePTW>();
		new FocalCameraPTW(null) { enabled = true, focusDistance = 7, aperture = 2.8f, focalLength = 50, SpeedFocus = 4 }.ToCamera(cam);
		Assert.True(ppv.DepthOfField.active);
		Assert.Equal(7f, ppv.DepthOfField.focusDistance.value);
		Assert.Equal(2.8f, ppv.DepthOfField.aperture.value);
		Assert.Equal(0.5f, ppv.VelocidadAutofocos);
		string xml = ppv.ToXML().ToString();
		ppv.DepthOfField.focusDistance.value = 1;
		ppv.FromXML(xml);
		Assert.Equal(7f, ppv.DepthOfField.focusDistance.value);
	}

	// store-reviews-ratings: on an asset's "more info" page the user rates it: with no star chosen the store says so and
	// sends nothing; 4 stars with a title and text (with '&' and '=' in them) go to the server whole, and the page's review list
	// shows the new review
	[Fact]
	public void StoreRating_SendsTheStarsAndListsTheReview()
	{
		Game.Start(3);
		Entrar();
		string fichero = "p5c" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
		var item = new ProgramServerStub.ItemTienda { Id = System.DateTime.Now.Ticks, BundleFile = fichero, Nombre = "Sofa" };
		lock (Game.Server.Lock) Game.Server.Estado.Tienda[item.Id] = item;
		Game.Find<AssetStoreController>().Masinfo_click(new TileAssetStore { Name = "Sofa", NombreFichero = fichero });
		var info = Game.Find<MasInformacionAssetController>();
		info.Valorar_Click();
		var valorar = Game.Find<ValorarController>();
		Assert.True(valorar.gameObject.activeSelf);
		Assert.True(Esperar(() => !valorar.ConectandoServidor.activeSelf));
		valorar.EnviarValoraion_click();
		Assert.True(valorar.Msgbox.gameObject.activeSelf);
		valorar.Valoracion_click(4);
		valorar.Titulo.text = "Comodo & bonito";
		valorar.ValoracionTEXT.text = "Calidad = precio";
		valorar.EnviarValoraion_click();
		Assert.True(Esperar(() => !valorar.gameObject.activeSelf));
		lock (Game.Server.Lock)
		{
			var v = item.Valoraciones.Values.Single();
			Assert.Equal(4, v.Estrellas);
			Assert.Equal("Comodo & bonito", v.Titulo);
			Assert.Equal("Calidad = precio", v.Texto);
		}
		Assert.True(Esperar(() => !info.RecuperandoValoraciones.activeSelf));
		var filas = info.ReviewScrollView.Reviews.Objetos.Where(o => o.activeSelf).Select(o => o.GetComponent<ItemReviewController>()).ToList();
		Assert.Equal("Calidad = precio", filas.Single().TextoValoracion.text);
	}

	// store-publish-bundle: the publish panel (as the editor opens it with the built file and its picture) takes the
	// store name, price and keywords; Publish uploads the bundle and the picture, and the store holds the asset under the user
	[Fact]
	public void PublishPanel_UploadsTheBundleToTheStore()
	{
		Game.Start(3);
		Entrar();
		var cinta = Game.Find<CintaMain_MeshEditor>();
		cinta.BytesFichero = new byte[] { 1, 2, 3, 4, 5 };
		var panel = cinta.PublicarMM;
		panel.Show(new AssetBundleStorePTW_Info { StoreName = "Mesa", IDbundle = "", Secret_IDPublisher = Ologin.IDUsuario }, new Texture2D(4, 4).EncodeToJPG(75), 4, 4);
		Assert.Equal("Mesa", panel.StoreName.text);
		string nombre = "Mesa p5c " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		panel.StoreName.text = nombre;
		panel.Pesetas.text = "12";
		panel.Keywords.text = "mueble";
		panel.Publicar_Click();
		Assert.True(Esperar(() => { lock (Game.Server.Lock) return Game.Server.Estado.Tienda.Values.Any(i => i.Nombre == nombre); }));
		lock (Game.Server.Lock)
		{
			var item = Game.Server.Estado.Tienda.Values.Single(i => i.Nombre == nombre);
			Assert.Equal(12f, item.PrecioPesetas);
			Assert.Equal("mueble", item.Keywords);
			Assert.Equal(Ologin.NombreUsuario_Login, item.NombrePublicador);
		}
	}

	// environment-panels: the environment's storm form (the sun button, then the storms button) lists the storm kinds; the
	// kind picked in its dropdown goes into the environment path's active storm subkey
	[Fact]
	public void StormForm_WritesTheChosenStormKind()
	{
		Game.LogIn();
		Game.NewExperience();
		var env = (Asset)helperPTW.AssetEnviroment;
		Game.Find<PanelTipoSelectorController>().Luz_Click();
		var form = Assert.IsType<TormentasPropiedadesController>(PropertyFormsTests.Boton(TipoPropiedadObjeto.Tormentas));
		Assert.Equal("LluviaIntensa", form.Tormentas.options[(int)TipoEventoAtmosferico.LluviaIntensa].text);
		form.Tormentas.value = (int)TipoEventoAtmosferico.LluviaIntensa;
		form.ToPath();
		Assert.Equal(TipoEventoAtmosferico.LluviaIntensa, ((CTormentas)env.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.Tormentas)).TipoTormenta);
	}

	// dissolve-panels: the environment's dissolve form (the sun button, then the dissolvers button) shows the active dissolve
	// subkey; its intensity button opens the interpolation panel, and an intensity set on the slider goes into the subkey
	// (value and curve end)
	[Fact]
	public void DissolveForm_IntensityIntoTheSubkey()
	{
		Game.LogIn();
		Game.NewExperience();
		var env = (Asset)helperPTW.AssetEnviroment;
		Game.Find<PanelTipoSelectorController>().Luz_Click();
		var form = Assert.IsType<PropiedadesDisolverController>(PropertyFormsTests.Boton(TipoPropiedadObjeto.Disolvers));
		var sub = form.DameSubkeyActiva(env);
		Assert.Equal(sub.intensity, form.intensity.value);
		form.A_IntensityBoton_Click();
		Assert.True(form.PanelIterpolarController.gameObject.activeInHierarchy);
		form.intensity.value = 0.7f;
		form.ToPath();
		sub = form.DameSubkeyActiva(env);
		Assert.Equal(0.7f, sub.intensity, 3);
		Assert.Equal(0.7f, sub.A_Intensity.To, 3);
	}

	// share-link: the recents window's share panel builds the scene's link from the item's ids and the option toggles;
	// Copy puts it on the clipboard, and the program opening that link reads the same scene and options back
	[Fact]
	public void ShareLink_CopiedAndReadBack()
	{
		Game.Start(3);
		try
		{
			Game.Find<RecientesController>().ShowSharedLink(new RecienteItem_Data { IDSix1 = "4321", IDusuario = "77" });
			var share = Game.Find<ShareLinkController>();
			Assert.True(share.gameObject.activeSelf);
			share.AutoRun.isOn = true;
			share.UsarArmas.isOn = false;
			share.ToForm();
			string link = share.ShareLink.text;
			Assert.StartsWith("C=", link);
			share.Copiar_Click();
			Assert.Equal(link, ClipboardHelper.clipBoard);
			share.Cerrar_Click();
			Assert.Equal("", ArgumentosSIX.IDSix1);
			Assert.True(ArgumentosSIX.CargarArgumentos(link.Substring(2)));
			Assert.Equal("4321", ArgumentosSIX.IDSix1);
			Assert.Equal("77", ArgumentosSIX.IDusuario);
			Assert.True(ArgumentosSIX.OpcionesJuego.AutoRun);
			Assert.False(ArgumentosSIX.OpcionesJuego.UsarArmas);
		}
		finally { ArgumentosSIX.Dispose(); }
	}

	// waveform-track-editor: in a new scene the soundtrack editor adds a track for a chosen song: a track row with its
	// waveform drawn into tiles, the track capped at the song's length and kept in the scene's montage
	[Fact]
	public void Soundtrack_AddsATrackWithItsWaveform()
	{
		Game.Start(30);
		Entrar(desarrollador: true);
		Game.Find<RecientesController>().CrearNuevo_Click();
		EngineHost.Run(5);
		var ed = Game.Find<EditTrakerPTWController>();
		ed.Show();
		ed.AddTrack_ClicK();
		var cancion = new CancionPTW { Clip = AudioClip.Create("tema", 44100 * 3, 1, 44100, false), frequency = 44100 };
		ed.AddTrackFromCancionSeleccionada(cancion);
		Assert.True(Esperar(() => ed.WaveSoundTracks.Count == 1 && !ed.WaveSoundTracks[0].CargandoCancion));
		var fila = ed.WaveSoundTracks[0];
		Assert.Equal(3f, fila.Track.Final, 2);
		Assert.Contains(fila.Track, helperPTW.SixActivo.SixMontajeActivo.Tracks);
		Assert.True(Esperar(() => fila.rawimage != null && fila.rawimage.Length > 0 && fila.rawimage.All(r => r != null && r.texture != null)));
		// zoomed out to twice the Six's span, the time cursor dragged to 4% of its range plays the mix from 4% of the span
		// shown (60 s), 2.4 s, not from 4% of the unzoomed span
		Assert.True(Esperar(() => !ed.CargandoTracks));
		ed.Zoom.value = 0.5f;
		ed.Zoom_Drag();
		ed.Cursor.value = 0.04f;
		ed.Cursor_Drag();
		Assert.Equal(2.4f, fila.AudioSource.time, 2);
	}

	// scene-save-dialog: after File > New, File > Save opens the save dialog filled from the scene's item; with a name and
	// description typed and the cover taken, Save uploads the scene to the server under the logged-in user
	[Fact]
	public void SaveDialog_UploadsTheScene()
	{
		var g = DialogoDeGuardar(out var nombre);
		Assert.True(g.gameObject.activeSelf);
		Assert.Equal(helperPTW.escenaMM.RecienteItemData.NombreSixCaption, nombre.text);
		string n = "Casa p5c " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		nombre.text = n;
		g.Descripcion.text = "Con jardin";
		// the cover picture: the camera's capture (HacerFoto_Click renders the screen, which the stand-in can't)
		g.IconoPresentacion.texture = new Texture2D(64, 64);
		g.CapturaFinalizada_MSG();
		Assert.Equal(1351, g.IconoPresentacion.texture.width);
		g.Save_Click();
		Assert.True(Esperar(() => { lock (Game.Server.Lock) return Game.Server.Estado.Escenas.Values.Any(e => e.Nombre == n); }));
		lock (Game.Server.Lock)
		{
			var escena = Game.Server.Estado.Escenas.Values.Single(e => e.Nombre == n);
			Assert.Equal("Con jardin", escena.Descripcion);
			Assert.Equal(Ologin.NombreUsuario_Login, escena.NombreCreador);
		}
	}

	// scene-save-dialog: a new scene saved with no cover taken (it has no icon yet) still uploads to the server
	[Fact]
	public void SaveDialog_WithoutACover_UploadsTheScene()
	{
		var g = DialogoDeGuardar(out var nombre);
		Assert.Null(g.IconoPresentacion.texture);
		string n = "Sin portada " + System.Guid.NewGuid().ToString("N").Substring(0, 6);
		nombre.text = n;
		g.Save_Click();
		Assert.True(Esperar(() => { lock (Game.Server.Lock) return Game.Server.Estado.Escenas.Values.Any(e => e.Nombre == n); }));
	}

	// File > New, then File > Save: the save dialog and its name field
	static guardando_UI DialogoDeGuardar(out UnityEngine.UI.InputField nombre)
	{
		Game.Start(30);
		Entrar(desarrollador: true);
		Game.Find<RecientesController>().CrearNuevo_Click();
		EngineHost.Run(10);
		var cinta = Game.Find<CintaMain_MeshEditor>();
		cinta.SaveAll_Click(false);
		var g = cinta.Guardando;
		nombre = (UnityEngine.UI.InputField)typeof(guardando_UI).GetField("LabelNombre", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(g);
		return g;
	}

	// statement-editor-rows: in a new scene's script editor for a box, a "written statement" block gets its row; code typed
	// in the row goes into the statement's data spaced out (shown back in the row), and an error mark colours the row; a
	// "play sound" block from the script menu gets the sound row
	[Fact]
	public void StatementRow_WritesItsCodeAndMarksErrors()
	{
		Game.Start(30);
		Entrar(desarrollador: true);
		Game.Find<RecientesController>().CrearNuevo_Click();
		Assert.True(Esperar(() => Camera.main != null && helperPTW.Camara1 != null));
		var caja = DrawPoligonPTW_Controller.CrearPrimitivaVacia(Vector3.one, Vector3.zero);
		caja.CrearBasixObject();
		var editor = Game.Find<LUAVisualScript_Controller>();
		editor.Basix_Show(caja.Asset.BasixObject);
		var bloque = (BloqueLUA_Sentencia_Controller)editor.AddBloque(BloqueLuaTipo.Sentencia);
		bloque.TipoSentencia = TipoSentencia.SentenciaEscrita;
		var fila = Assert.IsType<Sentencia_Escrita_Controller>(bloque.SentenciaController);
		fila.Sentencia.text = "x=1";
		fila.ToData();
		Assert.Equal("x = 1", fila.Sentencia.text);
		Assert.Equal("x = 1", fila.SentenciaDataBase.DameSentenciaData(LUAPTW_Interprete.BasixObjectActivo).sentencia);
		fila.MarcarError(true);
		Assert.Equal(fila.ColorError, fila.Sentencia.GetComponent<UnityEngine.UI.Image>().color);
		// the script menu's "play sound" adds a statement block with the sound row
		Game.Find<OpcionesLuaVisualScript_Controller>().AddFunctions_Click(TipoSentencia.PlaySound);
		var sonido = editor.BloquesLUAControllers.OfType<BloqueLUA_Sentencia_Controller>().Last();
		Assert.IsType<Sentencia_PlaySound_Controller>(sonido.SentenciaController);
	}
}
