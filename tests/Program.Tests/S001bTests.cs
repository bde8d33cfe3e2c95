// Jobs of 001_UnrealTPS/src (MPTW_Manager.cs … the end, ../shared/jobs/001-b.md), each from the
// start: the Player's scenes are loaded, the editor runs, and the job's code is used on the objects of the
// running program (the metaverse controller, the environment's sun and moon, the editor's panels …).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class S001bTests
{
	static void Inicio()
	{
		Game.Start(30);
	}

	// The editor with a user logged in (an account made on the server stand-in, the login form filled and sent).
	static void Entrar()
	{
		Game.LogIn(false);
	}

	// avatar-required-objects: the metaverse controller's avatar bundle lists every body bone to sync.
	[Fact]
	public void AvatarRequiredObjects()
	{
		Inicio();
		var metaverso = Game.Find<MetaversoController>();
		Assert.NotNull(metaverso);
		var obligatorios = metaverso.ObjetosObligatorios;
		obligatorios.HumanBodyAvatar.Clear();
		obligatorios.CrearLista();
		int huesos = System.Enum.GetValues(typeof(HumanBodyBones)).Length;
		Assert.Equal(huesos, obligatorios.HumanBodyAvatar.Count);
		Assert.All(obligatorios.HumanBodyAvatar, h => Assert.True(h.Sincronizar));
	}

	// six-message-types: a meeting point and a page shown, to bytes and back.
	[Fact]
	public void SixMessageTypes()
	{
		Inicio();
		var m = new MeetingPoint_MSG(new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
		var b = new MensajeSIXBase();
		b.CargarMensaje(m.Bytes);
		Assert.Equal(TipoMensajeSIXBase.MensajeSIXPP, b.TipoMensajeSIXBase);
		Assert.Equal((byte)TipoMensajesSIXPP.MeetingPoint, b.TipoSubMensajeByte);
		var r = new MeetingPoint_MSG(b.BytesDatos, b.Cabecera);
		Assert.Equal(new Vector3(1, 2, 3), r.Posicion);
		Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), r.Rotacion) < 0.01f);
		var p = new MensajeSIXBase();
		p.CargarMensaje(new MostraPagina_MSG(12).Bytes);
		Assert.Equal(12, new MostraPagina_MSG(p.BytesDatos, p.Cabecera).PaginaIndex);
	}

	// sun-moon-clock: the scene's sun and moon clock places the sun for a date, hour and place (above the
	// horizon at midday in Madrid, below it at one in the morning) and keeps them through its XML.
	[Fact]
	public void SunMoonClock()
	{
		Inicio();
		var env = Game.Find<EnviromentPTW_Controller>();
		var reloj = env.SunMoon.RotacionSolLuna;
		var sol = new GameObject("sol").transform;
		reloj.latitude = 40.4; reloj.longitude = -3.7; reloj.Year = 2021; reloj.Month = 6; reloj.Day = 21;
		reloj.hora = 14;
		Assert.True(reloj.UpdatePTW(sol, null, null));
		Assert.True(reloj.ElevacionSol > 50);
		var copia = new SunScript();
		copia.FromXML(reloj.ToXML().ToString());
		reloj.hora = 1;
		reloj.UpdatePTW(sol, null, null);
		Assert.True(reloj.ElevacionSol < 0);
		Assert.Equal(14, copia.hora, 2);
		Assert.Equal(21, copia.Day);
		reloj.Day = 31;
		Assert.False(reloj.UpdatePTW(sol, null, null)); // 31 June is no date
	}

	// record-table-data: a table's field definitions, records with values, the cursor and its XML.
	[Fact]
	public void RecordTableData()
	{
		Inicio();
		var ds = new DataSourcePTW(true) { Name = "Puntos" };
		var nombre = ds.RecordDefinition.AddField("Nombre", TipoVariableSIX.String, true, "");
		var puntos = ds.RecordDefinition.AddField("Puntos", TipoVariableSIX.Number, true, 0f);
		Assert.Equal(0, nombre.IDField);
		Assert.Equal(1, puntos.IDField);
		var a = ds.CreateNewRecord();
		a.SetValue(0, "Ana");
		a.SetValue(1, 10f);
		var b = ds.CreateNewRecord();
		b.SetValue(0, "Bea");
		b.SetValue(1, 7f);
		var set = ds.RecordSetPTW;
		Assert.Equal(2, set.Count);
		set.MoveFirst();
		Assert.False(set.BOF);
		set.MoveNext();
		set.MoveNext();
		Assert.True(set.EOF);
		var copia = new DataSourcePTW();
		var carga = copia.FromXML(ds.ToXML().ToString());
		while (carga.MoveNext()) { }
		Assert.Equal("Puntos", copia.Name);
		Assert.Equal(2, copia.RecordSetPTW.Count);
		Assert.Equal("Bea", copia.RecordSetPTW.Records[1].GetValue(0).ToString());
		// A filter that takes out a record before the cursor leaves the cursor on its record.
		set.SetCursorAtRecord(b);
		ds.Filtrar("Nombre", "Bea", DataSourceFilter.Igual);
		Assert.Same(b, set.Records[set.Cursor]);
	}

	// ptw-xml-format: nodes of several value types written and read back by name, compressed "--T" text too.
	[Fact]
	public void PtwXmlFormat()
	{
		Inicio();
		var x = new PTW_XML();
		x.CrearNodo("N", 42);
		x.CrearNodo("F", 1.5f);
		x.CrearNodo("T--T", "texto con <etiquetas> y acentos: áé");
		// The nodes just written are listed, and the text reads back with the compressed one decompressed.
		Assert.Equal(new[] { "N", "F", "T--T" }, x.Nodos);
		Assert.Equal("<N>42</N><F>1.5</F><T--T>texto con <etiquetas> y acentos: áé</T--T>", x.XMLRaw());
		string xml = x.CrearNodoFinal("Raiz", x.XML).ToString();
		var r = new PTW_XML(new PTW_XML(xml).Nodo("Raiz"));
		Assert.Equal(42, r.Nodo("N").ToINT());
		Assert.Equal(1.5f, r.Nodo("F").ToFloat());
		Assert.Equal("texto con <etiquetas> y acentos: áé", r.Nodo("T--T"));
		Assert.Equal("def", r.Nodo("NoEsta", "", "def"));
		// A missing node asked for within a parent, on the first lookup, gives the default asked for too.
		Assert.Equal("def", new PTW_XML(xml).Nodo("NoEsta", "Raiz", "def"));
		// A node read and taken out of the text (as an asset's children are) leaves the other nodes whole.
		var q = new PTW_XML("<E>1</E><N>10</N>");
		Assert.Equal("1", q.Nodo("E", "", "", true, false, true));
		Assert.Equal("10", q.Nodo("N"));
	}

	// rotation-math: the SQUAD spline passes through its key rotations and stays unit length between them.
	[Fact]
	public void RotationMath()
	{
		Inicio();
		var q0 = Quaternion.Euler(0, 0, 0);
		var q1 = Quaternion.Euler(0, 30, 0);
		var q2 = Quaternion.Euler(0, 60, 0);
		var q3 = Quaternion.Euler(0, 90, 0);
		var t = typeof(MeetingPoint_MSG).Assembly.GetType("SQUAD_QuartenionPTW");
		var squad = t.GetMethod("SQUAD_PTW");
		Quaternion Eval(float f) => (Quaternion)squad.Invoke(null, new object[] { q0, q1, q2, q3, f });
		Assert.True(Quaternion.Angle(q1, Eval(0)) < 0.1f);
		Assert.True(Quaternion.Angle(q2, Eval(1)) < 0.1f);
		var mitad = Eval(0.5f);
		Assert.Equal(45f, mitad.eulerAngles.y, 0);
		Assert.Equal(1f, Mathf.Sqrt(mitad.x * mitad.x + mitad.y * mitad.y + mitad.z * mitad.z + mitad.w * mitad.w), 3);
	}

	// player-hud-panel: the scene's player panel moves into another parent stretched to it, and comes back.
	[Fact]
	public void PlayerHudPanel()
	{
		Inicio();
		var panel = Game.Find<PanelPlayer>();
		Assert.NotNull(panel);
		var original = panel.transform.parent;
		var ancla = new GameObject("AnclaVR").AddComponent<RectTransform>();
		panel.SetPadre(ancla);
		Assert.Same(ancla, panel.transform.parent);
		Assert.Equal(Vector3.zero, panel.Rect.anchoredPosition3D);
		Assert.Equal(Vector2.zero, panel.Rect.sizeDelta);
		panel.SetPadreOriginal();
		Assert.Same(original, panel.transform.parent);
	}

	// transform-serialisation: a transform snapshot through XML back onto another transform.
	[Fact]
	public void TransformSerialisation()
	{
		Inicio();
		var a = new GameObject("a").transform;
		a.localPosition = new Vector3(1, 2, 3);
		a.localEulerAngles = new Vector3(0, 45, 0);
		a.localScale = new Vector3(2, 2, 2);
		var foto = new TransformPTW(a);
		var leida = new TransformPTW(true);
		leida.FromXML(foto.ToXML().ToString());
		var b = new GameObject("b").transform;
		leida.ToTransform(b, true);
		Assert.Equal(new Vector3(1, 2, 3), b.localPosition);
		Assert.Equal(45f, b.localEulerAngles.y, 2);
		Assert.True(leida.EsIgual(b));
		b.localPosition = Vector3.zero;
		Assert.False(leida.EsIgual(b));
		// a matrix through its XML back into a matrix variable
		var matriz = Matrix4x4.TRS(new Vector3(1, 2, 3), Quaternion.identity, new Vector3(2, 2, 2));
		var matrizLeida = Matrix4x4.identity;
		matrizLeida.FromXML(matriz.ToXML().ToString());
		Assert.Equal(matriz, matrizLeida);
	}

	// six-variables-memory: the scene's variables (made by the 2D canvas's start) saved and loaded back.
	[Fact]
	public void SixVariablesMemory()
	{
		Inicio();
		Assert.NotNull(VariablesSIXMemory.VariableMemoryState);
		var vidas = VariablesSIXMemory.CrearVariable("vidas", TipoVariableSIX.Number, 3f);
		var nombre = VariablesSIXMemory.CrearVariable("nombre", TipoVariableSIX.String, "Ana");
		var tabla = VariablesSIXMemory.CrearVariable("tabla", TipoVariableSIX.Table, null);
		int cuantas = VariablesSIXMemory.VariableMemoryState.Variables.Count;
		string xml = VariablesSIXMemory.ToXML().ToString();
		MovementEffects.Timing.RunCoroutine(VariablesSIXMemory.FromXML(xml));
		EngineHost.Run(5);
		Assert.Equal(cuantas, VariablesSIXMemory.VariableMemoryState.Variables.Count);
		Assert.Equal(3f, System.Convert.ToSingle(VariablesSIXMemory.DameVariable(vidas.IDvar).value));
		Assert.Equal("Ana", VariablesSIXMemory.DameVariable(nombre.IDvar).value);
		Assert.Equal("vidas", VariablesSIXMemory.DameVariable(vidas.IDvar).Name);
		// A variable of a type with no class of its own (a table) comes back too.
		Assert.Equal("tabla", VariablesSIXMemory.DameVariable(tabla.IDvar)?.Name);
	}

	// physics-query-helpers: the volume of a closed mesh, scaled by its transform (mirrored axes too).
	[Fact]
	public void MeshVolume()
	{
		Inicio();
		var cubo = GameObject.CreatePrimitive(PrimitiveType.Cube);
		var mesh = cubo.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(1f, mesh.ComputeVolume(cubo.transform), 3);
		cubo.transform.localScale = new Vector3(2, -1, 3);
		Assert.Equal(6f, mesh.ComputeVolume(cubo.transform), 3);
	}

	// value-format-helpers: byte sizes, thousands separators and the null check.
	[Fact]
	public void ValueFormatHelpers()
	{
		Inicio();
		var inv = System.Globalization.CultureInfo.InvariantCulture;
		Assert.Equal("1.50Kb", 1536L.ToStringSizeMemory(inv));
		Assert.Equal("2.00Mb", (2L * 1048576).ToStringSizeMemory(inv));
		Assert.Equal("1,234,567", 1234567.ToStringSeparacion(new System.Globalization.CultureInfo("en-US")));
		Assert.False(MethodExtenders.IsNull(new GameObject("x")));
		Assert.True(MethodExtenders.IsNull(null));
	}

	// text-tag-string-helpers: rich-text tags stripped from a text; values parsed from the saved text.
	[Fact]
	public void TextTagStringHelpers()
	{
		Inicio();
		Assert.Equal("hola mundo", "<b>hola</b> <color=#FF0000>mundo</color>".TextRaw());
		Assert.Equal(new Vector3(1, 2.5f, -3), "1,2.5,-3".toVector3());
		Assert.True("1".ToBool());
		Assert.Equal(EaseType.easeOutBounce, "easeOutBounce".ToEaseType());
	}

	// reflected-object-fields: a scene script's public fields read, written and restored from XML
	// through reflection, a byte field too, which a blend between two snapshots also sets; a field
	// set on a script found by its type name.
	[Fact]
	public void ReflectedObjectFields()
	{
		Inicio();
		var env = Game.Find<EnviromentPTW_Controller>();
		env.IluminacinoTiempo = 1.5f;
		var r = new ReflectedObjectPTW(env, "entorno");
		Assert.Equal(1.5f, r.Getvalue<float>("IluminacinoTiempo"));
		string xml = r.ToXML().ToString();
		var desde = r.Clone(false);
		r.SetValue("IluminacinoTiempo", 4f);
		Assert.Equal(4f, env.IluminacinoTiempo);
		r.SetValue("VoxelandErrorAreaType", (byte)7); // a byte field, saved as 5 (its inspector value)
		Assert.Equal(7, env.VoxelandErrorAreaType);
		var hasta = r.Clone(false);
		r.FromXML(xml);
		Assert.Equal(1.5f, env.IluminacinoTiempo);
		Assert.Equal(5, env.VoxelandErrorAreaType);
		r.Interpolate(desde, hasta, 1f, EaseType.linear, true);
		Assert.Equal(7, env.VoxelandErrorAreaType);
		Assert.True(ReflexionScriptsPTW.SetVariable(env.gameObject, "EnviromentPTW_Controller", "RadioAccionMultiplicador", 0.75f));
		Assert.Equal(0.75f, env.RadioAccionMultiplicador);
	}

	// tps-data-types: a view-cast result keeps what it is given.
	[Fact]
	public void TpsDataTypes()
	{
		Inicio();
		var v = new UnrealTPS.AI.ViewCastInfo(true, new Vector3(1, 0, 2), 2, 30);
		Assert.True(v.hit);
		Assert.Equal(new Vector3(1, 0, 2), v.point);
		Assert.Equal(30, v.angle);
		Assert.Equal(7, System.Enum.GetValues(typeof(UnrealTPS.AttackType)).Length);
	}

	// self-destruct-timer: an effect object with a life time is gone once that time has passed.
	[Fact]
	public void SelfDestructTimer()
	{
		Inicio();
		var efecto = new GameObject("explosion");
		new GameObject("chispa").transform.SetParent(efecto.transform);
		var sd = efecto.AddComponent<SelfDestruct>();
		sd.lifeTime = 0.5f;
		EngineHost.Run(10);
		Assert.True(efecto != null);
		EngineHost.Run(40);
		Assert.True(efecto == null);
	}

	// The rules and error paths the jobs above rest on.
	[Fact]
	public void ReglasYErrores()
	{
		Inicio();
		// A record set stops at its ends: BOF before the first record, EOF after the last.
		var ds = new DataSourcePTW(true);
		ds.RecordDefinition.AddField("n", TipoVariableSIX.Number, true, 0f);
		ds.CreateNewRecord();
		var set = ds.RecordSetPTW;
		set.MoveFirst();
		set.MovePrevius();
		set.MovePrevius();
		Assert.True(set.BOF);
		Assert.Equal(-1, set.Cursor);
		// A field of an unknown type is not added.
		Assert.Null(ds.RecordDefinition.AddField("x", TipoVariableSIX.Nil, true, null));
		// A HiScore table's records live on the server: its saved text loads with none.
		ds.DataSourceType = DataSourceType.HiScore;
		Assert.True(ds.DataSourceServerSide);
		var copia = new DataSourcePTW();
		var carga = copia.FromXML(ds.ToXML().ToString());
		while (carga.MoveNext()) { }
		Assert.Equal(0, copia.RecordSetPTW.Count);
		// A missing XML node reads as its default; a bad date leaves the sun where it was.
		Assert.Equal("7", new PTW_XML("<a>1</a>").Nodo("b", "", "7"));
		var reloj = new SunScript { Month = 13 };
		Assert.False(reloj.UpdatePTW(null, null, null));
		// A transform snapshot compares with tolerance only on what it holds.
		var t = new GameObject("t").transform;
		var foto = new TransformPTW(t);
		t.localPosition = new Vector3(0.00001f, 0, 0);
		Assert.True(foto.EsIgual(t));
	}

	// slider-spinner-toggle-widgets: the scene's three-state toggle shows "mixed" with its null button,
	// gives the caller's default while mixed, and a click on the null button makes it On and says so.
	[Fact]
	public void ThreeStateToggle()
	{
		Inicio();
		var t = Game.Find<TogglePTW>();
		Assert.NotNull(t);
		var cambios = new List<string>();
		t.ValorCambiado += (v, on) => cambios.Add(v + "/" + on);
		t.Value = TogglePTWValor.Nulo;
		Assert.True(t.NullBoton.gameObject.activeSelf);
		Assert.True(t.Esnulo);
		Assert.True(t.DameValor(true));
		Assert.False(t.DameValor(false));
		t.NullBoton_Click();
		Assert.False(t.NullBoton.gameObject.activeSelf);
		Assert.True(t.isOn);
		t.Toggle.isOn = false;
		t.Toogle_Click();
		Assert.Equal(new[] { "On/True", "Off/False" }, cambios);
		t.SetValor(true);
		Assert.Equal(2, cambios.Count);
	}

	// tmp-font-material: a text material's face, outline and glow settings kept through its XML; two
	// wrappers are the same material when their ids are.
	[Fact]
	public void TmpFontMaterial()
	{
		Inicio();
		var m = new MaterialFont(new Material(Shader.Find("TextMeshPro/Distance Field")));
		m._FaceColor = Color.red;
		m._FaceDilate = 0.25f;
		m._OutlineWidth = 0.1f;
		m.GLOW_ON = true;
		string xml = m.ToXML();
		var copia = new MaterialFont(new Material(Shader.Find("TextMeshPro/Distance Field")));
		copia.FromXML(xml, null);
		Assert.Equal(Color.red, copia._FaceColor);
		Assert.Equal(0.25f, copia._FaceDilate, 3);
		Assert.Equal(0.1f, copia._OutlineWidth, 3);
		Assert.True(copia.GLOW_ON);
		Assert.True(copia == m);
		Assert.False(new MaterialFont(new Material(Shader.Find("TextMeshPro/Distance Field"))) == m);
	}

	// color-range-zones: keys inside a zone keep their place within it when the zone's end moves (a key
	// halfway through 0.4..0.8 goes to 0.5 when the zone becomes 0.4..0.6); the zone keeps its XML.
	[Fact]
	public void ColorRangeZones()
	{
		Inicio();
		var r = new ColorRangePTW();
		r.AddZona("Agua", Color.blue, 0.4f, "mar");
		r.AddZona("Tierra", Color.green, 0.8f, "suelo");
		r.AddColor(0.6f, Color.red);
		r.AddColor(0.2f, Color.white);
		r.ModificarZona("Tierra", 0.6f);
		Assert.Equal(0.5f, r[1].porcentaje, 3);
		Assert.Equal(0.2f, r[0].porcentaje, 3);
		r.ModificarZona("NoEsta", 0.9f);
		Assert.Equal(0.6f, r.Zonas[1].hasta, 3);
		var z = new RangeColorZona(r.Zonas[1].ToXML().ToString());
		Assert.Equal("Tierra", z.Nombre);
		Assert.Equal(0.4f, z.desde, 3);
		Assert.Equal("suelo", z.ToolTipText);
	}

	// transform-tween-animation: a transform tweened from its From to its To position over the time
	// given (linear ease), reaching To at the end and telling its listeners.
	[Fact]
	public void TransformTweenAnimation()
	{
		Inicio();
		var puerta = new GameObject("puerta");
		var tween = puerta.AddComponent<PTWTweenAnimation>();
		tween.Position = true;
		tween.From_Position = Vector3.zero;
		tween.To_Position = new Vector3(10, 0, 0);
		tween.TimeInSeconds = 1;
		tween.Times = 0; // once (-1 repeats for ever)
		bool fin = false;
		tween.FinLeanTweenEvent += () => fin = true;
		tween.Inicializar(0, 1);
		EngineHost.Run(30);
		Assert.InRange(puerta.transform.localPosition.x, 4f, 6f);
		EngineHost.Run(40);
		Assert.Equal(10f, puerta.transform.localPosition.x, 2);
		Assert.True(fin);
		// A count of one cycle (a single shot's) ends after that cycle: it stops and tells its listeners.
		var una = new GameObject("una").AddComponent<PTWTweenAnimation>();
		una.Times = 1;
		bool finUna = false;
		una.FinLeanTweenEvent += () => finUna = true;
		una.Reinit();
		EngineHost.Run(70);
		Assert.True(finUna);
		Assert.False(una.enabled);
		// A ping-pong tween, past its way out, comes back from To (three quarters out, a quarter into the return).
		var vaiven = new GameObject("vaiven").AddComponent<PTWTweenAnimation>();
		vaiven.PingPong = true;
		vaiven.Position = true;
		vaiven.To_Position = new Vector3(10, 0, 0);
		vaiven.Reinit();
		EngineHost.Run(75);
		Assert.InRange(vaiven.transform.localPosition.x, 6f, 9f);
	}

	// texture-and-misc-extensions: a mesh cloned keeps its vertices and triangles and is a new mesh.
	[Fact]
	public void MeshClone()
	{
		Inicio();
		var m = new Mesh { name = "tri" };
		m.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
		m.triangles = new[] { 0, 1, 2 };
		var c = Voxeland5.MeshExtensions.Clone(m);
		Assert.NotSame(m, c);
		Assert.Equal(m.vertices, c.vertices);
		Assert.Equal(new[] { 0, 1, 2 }, c.triangles);
		Assert.Equal("tri_clone", c.name);
	}

	// water-manager: the scene's water manager names a scene's flow maps after its creator and id, in the
	// FluidMaps folder it makes, and each water of a sector adds the sector's suffix.
	[Fact]
	public void WaterManagerFlowMapNames()
	{
		Inicio();
		var agua = Game.Find<WaterSystemKriptoManager>();
		Assert.NotNull(agua);
		agua.SetIDSIX("7", "3");
		string carpeta = System.IO.Path.Combine(Application.persistentDataPath, "FluidMaps");
		Assert.True(System.IO.Directory.Exists(carpeta));
		Assert.Equal(System.IO.Path.Combine(carpeta, "3_7"), WaterSystemKriptoManager.NombreCompletoFicheroFluidTexture_PathCompleto);
		var datos = new WaterSystemKiptoFXData { Sector = new Vector2(2, -1) };
		Assert.EndsWith("3_7_2_-1", datos.NombreCompletoFicheroFluidTexture_PathCompleto);
	}

	// audio-property-animation-key: an audio key's volume reaches its audio sources, is copied and kept
	// through XML; a changed volume marks it dirty.
	[Fact]
	public void AudioPropertyAnimationKey()
	{
		Inicio();
		var fuente = new GameObject("altavoz").AddComponent<AudioSource>();
		var key = new Propiedad_KeyData(TipoKeyAnimationClipPTW.PropiedadAudio) { Audios = new[] { fuente }, TieneAudios = true };
		key.Dirty = false;
		key.Volumen = 0.3f;
		Assert.True(key.Dirty);
		Assert.Equal(0.3f, fuente.volume, 3);
		AnimationMIMENIX_Key_Data copia = null;
		key.CopyTo(ref copia);
		Assert.Equal(0.3f, copia.Volumen, 3);
		Assert.Null(copia.Audios);
		var leida = new Propiedad_KeyData(TipoKeyAnimationClipPTW.PropiedadAudio);
		leida.FromXML(key.ToXML());
		Assert.Equal(0.3f, leida.Volumen, 3);
		Assert.True(leida.TieneAudios);
	}

	// modal-dialog-progress: the scene's message box shows a question with Yes/No, and answers through
	// the action of the button pressed once it has closed.
	[Fact]
	public void ModalDialog()
	{
		Inicio();
		var modal = Game.Find<ModalScreenController>();
		Assert.NotNull(modal);
		string respuesta = null;
		modal.MSGBox(false, "", null, "Borrar", "¿Borrar la escena?", MsgboxIcon.Question, MsgboxButtons.Yes_No,
			() => respuesta = "si", () => respuesta = "no");
		Assert.True(modal.gameObject.activeSelf);
		Assert.Equal("Borrar", modal.CaptionText.text);
		Assert.Equal("¿Borrar la escena?", modal.MensajeText.text);
		Assert.True(modal.BotonOKYes.gameObject.activeSelf);
		Assert.True(modal.Cancel_No.gameObject.activeSelf);
		Assert.Same(modal.Iconos[(int)MsgboxIcon.Question], modal.Icon.sprite);
		modal.Cancel_Click();
		EngineHost.Run(90);
		Assert.Equal("no", respuesta);
		Assert.False(modal.gameObject.activeSelf);
	}

	// upnp-port-opening: when the metaverse starts (the login's MetaversoController.AwakeINT) its network
	// manager's lobby asks the port opener for the game ports; with no UPnP router on the network the
	// request ends in the time-out answer with its log, and the ports are not counted as open.
	[Fact]
	public void UpnpPortOpening()
	{
		Inicio();
		var metaverso = Game.Find<MetaversoController>();
		metaverso.AwakeINT();
		var puertos = metaverso.NetworkController.GetComponent<LobbyManagerPTW>().OpenPorts;
		Assert.NotNull(puertos);
		string respuesta = null;
		puertos.AbrirPuertos(7777, 4, 1f,
			(ok, texto, log) => respuesta = "ok " + ok,
			(ok, texto, log) => respuesta = "timeout " + ok + " " + texto);
		EngineHost.Run(30);
		Assert.Null(respuesta);
		EngineHost.Run(60);
		Assert.StartsWith("timeout False", respuesta);
		Assert.Contains("UPnP", respuesta);
		Assert.False(puertos.IsPortOpen(7777));
	}

	// sixpp-presentation: in the running metaverse, another user opens a presentation (student mode) and
	// loads his PDF: the viewer downloads it from the server, and the master's sync packets turn it to his
	// page; closing hides it again.
	[Fact]
	public void SixppPresentationFollowsTheMaster()
	{
		Inicio();
		var pdf = new System.Text.StringBuilder("%PDF-1.4\n1 0 obj << /Type /Pages /Count 5 >> endobj\n");
		for (int i = 0; i < 5; i++) pdf.Append((i + 2) + " 0 obj << /Type /Page /Parent 1 0 R >> endobj\n");
		lock (Game.Server.Lock)
			Game.Server.Estado.GuardarFichero("/SIX/Presentaciones/8/Planos/99.pdf", System.Text.Encoding.ASCII.GetBytes(pdf.ToString()));
		var metaverso = Game.Find<MetaversoController>();
		metaverso.AwakeINT();
		var gestor = metaverso.GestionarMensajesMetaverso;
		var visor = metaverso.SIXPPEditorController;
		HelperCache.IDUsuario = 5;
		gestor.NetworkController_MensajesSIXRecibidosEvent(new List<MensajeSIXRecibido>
		{
			new MensajeSIXRecibido(new AbrirSIXPPModoAlumno_MSG(), 8),
			new MensajeSIXRecibido(new CargarPDF_MSG(8, 99), 8),
		});
		Assert.True(visor.gameObject.activeSelf);
		Assert.False(visor.SoyMaster);
		Assert.True(EngineHost.RunUntil(() => visor.PDFViewer.Document != null, 600));
		Assert.Equal(5, visor.PDFViewer.Document.GetPageCount());
		var pagina = new SIXPPSync { IDusuario = 8, PaginaIndex = 3 };
		gestor.NetworkController_MensajesSIXRecibidosEvent(new List<MensajeSIXRecibido> { new MensajeSIXRecibido(new SIXPPSync_MSG(pagina.ToBytes()), 8) });
		Assert.Equal(3, visor.PDFViewer.CurrentPageIndex);
		gestor.NetworkController_MensajesSIXRecibidosEvent(new List<MensajeSIXRecibido> { new MensajeSIXRecibido(new CerrarSIXPP_MSG(), 8) });
		Assert.False(visor.gameObject.activeSelf);
	}

	// screen-share: in the running metaverse, a shared-screen key frame (a JPG split into datagrams by the
	// master) arrives as screen-bytes messages; once the next frame starts, the viewer's decoder puts it back
	// together and shows the picture.
	[Fact]
	public void ScreenShareReceivesAFrame()
	{
		Inicio();
		var metaverso = Game.Find<MetaversoController>();
		metaverso.AwakeINT();
		EngineHost.Run(2);
		var decoder = MPTW_Manager.Instancia.ReceptorVideo.MPTW_Decoders[0];
		var pantalla = new Texture2D(40, 20);
		var pixeles = new Color[40 * 20];
		for (int i = 0; i < pixeles.Length; i++) pixeles[i] = Color.red;
		pantalla.SetPixels(pixeles);
		byte[] jpg = pantalla.EncodeToJPG(90);
		var datagramas = MPTWChuncks.CrearChuncks((byte)decoder._meta_label, 1, 1, true, 256, jpg);
		Assert.True(datagramas.Count > 1);
		var recibidos = new List<MensajeSIXRecibido>();
		foreach (var d in datagramas) recibidos.Add(new MensajeSIXRecibido(new Screenbytes_MSG(d), 8));
		// a frame is complete when the next one starts arriving
		recibidos.Add(new MensajeSIXRecibido(new Screenbytes_MSG(MPTWChuncks.CrearChuncks((byte)decoder._meta_label, 1, 2, true, 256, jpg)[0]), 8));
		HelperCache.IDUsuario = 5;
		metaverso.GestionarMensajesMetaverso.NetworkController_MensajesSIXRecibidosEvent(recibidos);
		Assert.True(EngineHost.RunUntil(() => decoder.ReceivedTexture2D != null && decoder.ReceivedTexture2D.width == 40, 120));
		Assert.Equal(20, decoder.ReceivedTexture2D.height);
		Assert.True(decoder.ReceivedTexture2D.GetPixel(20, 10).r > 0.8f);
		// the rest of that frame, a patch to a blue picture, then a patch chunk of the next buffer: the patched
		// picture is shown
		for (int i = 0; i < pixeles.Length; i++) pixeles[i] = Color.blue;
		pantalla.SetPixels(pixeles);
		byte[] azul = pantalla.EncodeToJPG(90);
		byte[] parche = null;
		var crear = new BsDiff.ParchearBytes(p => parche = p, null).Create(jpg, azul);
		while (crear.MoveNext()) { }
		recibidos.Clear();
		foreach (var d in MPTWChuncks.CrearChuncks((byte)decoder._meta_label, 1, 2, true, 256, jpg).Skip(1)) recibidos.Add(new MensajeSIXRecibido(new Screenbytes_MSG(d), 8));
		foreach (var d in MPTWChuncks.CrearChuncks((byte)decoder._meta_label, 1, 3, false, 256, parche)) recibidos.Add(new MensajeSIXRecibido(new Screenbytes_MSG(d), 8));
		recibidos.Add(new MensajeSIXRecibido(new Screenbytes_MSG(MPTWChuncks.CrearChuncks((byte)decoder._meta_label, 2, 4, false, 256, parche)[0]), 8));
		metaverso.GestionarMensajesMetaverso.NetworkController_MensajesSIXRecibidosEvent(recibidos);
		Assert.True(EngineHost.RunUntil(() => decoder.ReceivedTexture2D.GetPixel(20, 10).b > 0.8f, 120));
	}

	// metaverse-session: starting the metaverse (what the login does) makes its network manager once, with
	// the lobby and the presentation viewer, and hooks the received-messages handler; a second start
	// changes nothing; a message sent before any connection goes nowhere, quietly.
	[Fact]
	public void MetaverseSessionStart()
	{
		Inicio();
		var metaverso = Game.Find<MetaversoController>();
		Assert.Null(metaverso.NetworkController);
		metaverso.AwakeINT();
		var red = metaverso.NetworkController;
		Assert.NotNull(red);
		Assert.True(metaverso.Inicializado);
		Assert.NotNull(metaverso.LobbyManager);
		Assert.NotNull(metaverso.SIXPPEditorController);
		metaverso.AwakeINT();
		Assert.Same(red, metaverso.NetworkController);
		Assert.Single(Object.FindObjectsOfType<NetworkControllerPTW>(true));
		Assert.False(red.Inicializado);
		MetaversoController.SendMensaje(new MeetingPoint_MSG(Vector3.one, Quaternion.identity));
	}

	// ortho-view-camera: the editor's view camera flies to the top view of a point along its curve (ending
	// straight above it at the same distance, looking down) and says which view it reached.
	[Fact]
	public void OrthoViewCameraTopView()
	{
		Inicio();
		var cam = Game.Find<MoveCamaraOrtografica>();
		Assert.NotNull(cam);
		cam.transform.position = new Vector3(0, 0, -10);
		GizmoRotacionTipo? llegada = null;
		cam.FinAnimacionCamaraMoveCamera_Event += g => llegada = g;
		cam.TopCam(Vector3.zero);
		Assert.True(EngineHost.RunUntil(() => llegada != null, 600));
		Assert.Equal(GizmoRotacionTipo.Up, llegada);
		Assert.True(Vector3.Distance(new Vector3(0, 10, 0), cam.transform.position) < 0.01f);
		Assert.True(Vector3.Distance(Vector3.down, cam.transform.forward) < 0.01f);
	}

	// record-grid-ui: the scene's record navigation bar shows "current/total", moves with next, adds after
	// the current record and deletes it, telling its listeners each time; an empty table reads "--/--".
	[Fact]
	public void RecordNavigationBar()
	{
		Inicio();
		var barra = Game.Find<RecordSetControlPTW>();
		Assert.NotNull(barra);
		var avisos = new List<string>();
		barra.OnMoveNext.AddListener(i => avisos.Add("next " + i));
		barra.OnAdd.AddListener(i => avisos.Add("add " + i));
		barra.OnDelete.AddListener(i => avisos.Add("del " + i));
		barra.Init(2, 5, true, true);
		Assert.Equal("3/5", barra.Caption.text);
		barra.Siguiente_Click();
		Assert.Equal("4/5", barra.Caption.text);
		barra.Add_Click();
		Assert.Equal("5/6", barra.Caption.text);
		barra.Delete_Click();
		Assert.Equal("5/5", barra.Caption.text);
		Assert.Equal(new[] { "next 2", "add 4", "del 4" }, avisos);
		barra.ResetPTW();
		Assert.Equal("--/--", barra.Caption.text);
	}

	// text-paging-and-scroll: the scene's page bar turns the pages of a text that doesn't fit its box,
	// stopping at the first and last page, and jumps to a page by percentage (100% = the last).
	[Fact]
	public void TextPaging()
	{
		Inicio();
		var barra = Game.Find<PanelPaginasController>();
		Assert.NotNull(barra);
		var texto = new GameObject("texto").AddComponent<TMPro.TextMeshProUGUI>();
		texto.rectTransform.sizeDelta = new Vector2(200, 40);
		texto.fontSize = 10;
		var lineas = new List<string>();
		for (int i = 1; i <= 30; i++) lineas.Add("linea " + i);
		texto.text = string.Join("\n", lineas);
		texto.overflowMode = TMPro.TextOverflowModes.Page;
		barra.Init(texto);
		int paginas = texto.textInfo.pageCount;
		Assert.True(paginas > 2);
		barra.Pagina_Anterior();
		Assert.Equal(1, texto.pageToDisplay);
		barra.Pagina_Siguiente();
		Assert.Equal(2, texto.pageToDisplay);
		barra.Porcentaje = 1;
		Assert.Equal(paginas, texto.pageToDisplay);
		barra.Pagina_Siguiente();
		Assert.Equal(paginas, texto.pageToDisplay);
	}

	// coordinates-checkpoint-panel: in the terrain editor (entered from the editor) the coordinates panel shows
	// the camera's position each frame; "record" keeps it as a checkpoint (its tooltip says where) and the
	// checkpoint button flies the camera back there.
	[Fact]
	public void CoordinatesCheckpoint()
	{
		Entrar();
		helperPTW.CintaMain_MeshEditor.MakeEnviroment_Click();
		var panel = helperPTW.CintaMain_MeshEditor.CanvasEnviromentPTW.PanelCoordenadasController;
		var cam = EnviromentPTW.CamaraUnderWaterActiva.transform;
		cam.position = new Vector3(10, 20, 30);
		EngineHost.Run(2);
		Assert.Equal(new Vector3(10, 20, 30).ToString("0"), panel.PosicionCamara.text);
		Assert.False(panel.CheckPoint.interactable);
		panel.Rec_CheckPoint_Click();
		Assert.True(panel.CheckPoint.interactable);
		Assert.StartsWith("Go to: ", panel.CheckPoint.GetComponentInChildren<ToolTipBlack>().Mensaje);
		cam.position = new Vector3(-5, 3, 7);
		EngineHost.Run(2);
		panel.CheckPoint_click();
		Assert.Equal(new Vector3(10, 20, 30), cam.position);
	}

	// resolution-picker: the 2D canvas's resolution panel starts on the screen's size; next/previous pick the neighbouring
	// preset (wrapping round at the ends) and apply it to the canvas (and its edit texture, at a quarter of the size).
	[Fact]
	public void ResolutionPicker()
	{
		Inicio();
		var panel = Game.Find<PanelResolucionController>();
		Assert.Equal("1920", panel.Ancho.text);
		panel.Siguiente_Click();
		Assert.Equal("2560", panel.Ancho.text);
		Assert.Equal(2560, Canvas2DController.Screenwidth);
		Assert.Equal(1440, Canvas2DController.Screenheight);
		Assert.Equal(640, Game.Find<CanvasTransfomrsControllerPTW>().RT.width);
		panel.Anterior_click();
		panel.Anterior_click();
		Assert.Equal(1600, Canvas2DController.Screenwidth);
		panel.Init(3840, 2160, true);
		panel.Siguiente_Click();
		Assert.Equal(1280, Canvas2DController.Screenwidth);
		// back to the screen's size (the canvas size is a static of the program: later tests start from it)
		panel.Init(1920, 1080, true);
		Assert.Equal(1920, Canvas2DController.Screenwidth);
	}

	// tooltip: hovering the coordinates panel's checkpoint shows the shared tooltip with its message, which follows the
	// pointer; leaving hides it.
	[Fact]
	public void Tooltip()
	{
		Inicio();
		var panel = Game.Find<PanelCoordenadasController>();
		var tip = panel.CheckPoint.GetComponentInChildren<ToolTipBlack>();
		panel.UpdatePTW(Vector3.zero, new Vector3(1, 2, 3));
		panel.Rec_CheckPoint_Click();
		tip.OnPointerEnter(null);
		var comun = HelperCache.ToolTipBlack;
		Assert.True(comun.activeSelf);
		Assert.Equal(tip.Mensaje, comun.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
		EngineHost.SetMousePosition(new Vector3(300, 400, 0));
		EngineHost.Run(2);
		Assert.Equal(380, comun.transform.position.y, 3);
		tip.OnPointerExit(null);
		Assert.False(comun.activeSelf);
	}

	// easing-picker: the editor's easing list holds the 34 easings; opened, a click on one tells its listener the chosen
	// easing and closes the list.
	[Fact]
	public void EasingPicker()
	{
		Inicio();
		var selector = helperPTW.CintaMain_MeshEditor.TweenTypeSelector;
		Assert.Equal(34, selector.Items.Count);
		EaseType? elegido = null;
		selector.ValorCambiado += v => elegido = v;
		selector.Init(EaseType.easeOutBounce);
		Assert.True(selector.gameObject.activeSelf);
		selector.Items.Find(i => i.Texto == "easeInQuad").ItemController.SeleccionarItem();
		Assert.Equal(EaseType.easeInQuad, elegido);
		Assert.False(selector.gameObject.activeSelf);
	}

	// keyframe-timeline-slider: the path bar's key timeline makes one key per distinct percentage (a shared one shows the
	// count); with Ctrl held a dragged key moves all keys, unless one would leave the bar; a plain drag moves its key and
	// the timeline is rebuilt in order.
	[Fact]
	public void KeyframeTimeline()
	{
		Inicio();
		var claves = Game.Find<PathBarController>().KeysController;
		Assert.NotSame(claves, claves.Hijo);
		claves.Init(new[] { 0.5f, 0.2f, 0.5f }.Select(p => new SliderData { porcentaje = p }));
		Assert.Equal(2, claves.Sliders.Count);
		Assert.Equal(0.2f, claves.Sliders[0].value, 3);
		Assert.Equal("2", claves.Sliders[1].Label.text);
		EngineHost.PressKey(KeyCode.LeftControl);
		EngineHost.Run(1);
		claves.Sliders[0].OnValueChange(0.3f);
		Assert.Equal(new[] { 0.3f, 0.6f, 0.6f }, claves.porcentajes.Select(d => (float)System.Math.Round(d.porcentaje, 3)));
		Assert.Equal(0.3f, claves.Sliders[0].value, 3);
		claves.Sliders[1].OnValueChange(0.85f);
		Assert.Equal(new[] { 0.55f, 0.85f, 0.85f }, claves.porcentajes.Select(d => (float)System.Math.Round(d.porcentaje, 3)));
		claves.Sliders[1].OnValueChange(0.6f);
		claves.Sliders[0].OnValueChange(0.8f);
		Assert.Equal(0.3f, claves.Sliders[0].value, 3);
		Assert.Equal(0.6f, claves.porcentajes[2].porcentaje, 3);
		EngineHost.ReleaseKey(KeyCode.LeftControl);
		EngineHost.Run(1);
		claves.Sliders[1].OnValueChange(0.1f);
		claves.Sliders[1].DragEnd();
		Assert.Equal(new[] { 0.1f, 0.1f, 0.3f }, claves.porcentajes.Select(d => (float)System.Math.Round(d.porcentaje, 3)));
		Assert.Equal(2, claves.Sliders.Count);
	}

	// vehicle-gauges: the car's speedometer (the scene's car rig) puts its needle between its stop and top angles by the
	// speed over the top speed, shows the speed in km/h and adds up the distance and the trip time frame by frame.
	[Fact]
	public void VehicleGauges()
	{
		Inicio();
		var coche = Game.Find<VehicleController_PTW>();
		coche.Awake(); // the car is inactive until played: its Awake runs by hand, as CintaMain.DefaultCarProperties (.MainYEventos:473) runs it
		var motor = coche.GetComponent<EVP.VehicleController>();
		var velocimetro = coche.Velicimetro;
		velocimetro.stopangle = 200;
		velocimetro.topAngle = 20;
		motor.maxSpeedForward = 36;
		motor.speed = 5; // 18 km/h
		for (int i = 0; i < 60; i++)
		{
			EngineHost.Step();
			coche.UpdateVelicimetro();
		}
		Assert.Equal(110, velocimetro.objectoToRotate.localEulerAngles.z, 3);
		Assert.Equal("18.00", velocimetro.VelocimetroDigital.text);
		Assert.Equal("5.0 m.", velocimetro.Distancia.text);
		Assert.Equal(1, velocimetro.tiempo, 2);
		Assert.Matches("^00:0[01]:[0-9]{3}$", velocimetro.Cronometro.text);
	}

	// sky-weather-panels: the time and climate form shows the sky's place and date; a new latitude asks for "calculate",
	// which moves the sky there (a midsummer day at 60 degrees north lasts almost 19 hours).
	[Fact]
	public void SkyWeatherForm()
	{
		var form = FormularioDelClima();
		Assert.Equal(EnviromentPTW.Cielo.SunMoon.latitud.ToString(), form.Latitud.text);
		form.Latitud.text = "60";
		form.Longitud.text = "10";
		form.ModificadaLatitud_Longitud();
		Assert.True(form.PanelCalcular.activeSelf);
		form.Calendario.Date = new System.DateTime(2026, 6, 21);
		form.Calcular_Click();
		Assert.False(form.PanelCalcular.activeSelf);
		Assert.Equal(60, EnviromentPTW.Cielo.SunMoon.latitud);
		Assert.Equal("18:52", form.LengthDayTime.text);
	}

	// sky-weather-panels (the error path): a latitude of 123 is no place on Earth; "calculate" shows the error panel, the sky
	// stays where it was and the form shows the sky's place again, with no exception logged.
	[Fact]
	public void SkyWeatherForm_APlaceOffTheEarthIsRefused()
	{
		var form = FormularioDelClima();
		double latitud = EnviromentPTW.Cielo.SunMoon.latitud;
		Assert.Empty(Game.Excepciones(() =>
		{
			form.Latitud.text = "123";
			form.ModificadaLatitud_Longitud();
			form.Calcular_Click();
		}));
		Assert.True(form.PanelError.activeSelf);
		Assert.Equal(latitud, EnviromentPTW.Cielo.SunMoon.latitud);
		Assert.Equal(latitud.ToString(), form.Latitud.text);
	}

	// sky-weather-panels (the year field): a year typed over the calendar's 29 February that has no such day lands on the
	// 28th; a cleared year (0) falls back to this year, with no exception logged.
	[Fact]
	public void SkyWeatherForm_TypedYearKeepsAValidDate()
	{
		var form = FormularioDelClima();
		form.Calendario.Date = new System.DateTime(2024, 2, 29);
		Assert.Empty(Game.Excepciones(() =>
		{
			form.Año.text = "2023";
			form.SetAñoCalendario();
		}));
		Assert.Equal(new System.DateTime(2023, 2, 28), form.Calendario.Date);
		Assert.Empty(Game.Excepciones(() =>
		{
			form.Año.text = "0";
			form.SetAñoCalendario();
		}));
		Assert.Equal(System.DateTime.Today.Year, form.Calendario.Date.Year);
	}

	// The time and climate form shown: the editor's properties form, shown, hands its scene references to the forms inside it
	// (its Awake, HelperCache.ReferenciasExternas): the climate form's colour picker and expand container.
	static TiempoYClimaController FormularioDelClima()
	{
		Inicio();
		Game.Find<FormularioPropiedadesController>().gameObject.SetActive(true);
		var form = Game.Find<TiempoYClimaController>();
		form.Show();
		return form;
	}

	// material-editor-panel: the materials list opens a material in the editor panel (name without its id); a new name
	// goes back to the material with its id and is announced; closing hides the panel and lets the material go.
	[Fact]
	public void MaterialEditor()
	{
		Inicio();
		var lista = Game.Find<PanelMaterialesController>();
		var panel = lista.MaterialProperties;
		var mat = new MaterialesMeshPTW { MaterialData = new MaterialItemData { IDMaterial = 42 } };
		mat.MaterialTMP = new Material(Shader.Find("Standard")) { name = "Madera#42" };
		long id = 0;
		bool descargado = false;
		panel.MaterialModificado += (m, i, e) => id = i;
		panel.Descargado += () => descargado = true;
		lista.EditarMaterial(mat);
		Assert.True(panel.gameObject.activeInHierarchy);
		Assert.Equal("Madera", panel.Name.text);
		panel.Name.text = "Roble";
		panel.ToMaterial();
		Assert.Equal("Roble#42", mat.MaterialTMP.name);
		Assert.Equal(42, id);
		panel.Close_click();
		Assert.False(panel.gameObject.activeSelf);
		Assert.True(descargado);
		Assert.Null(panel.Material);
		// the add-material button opens the panel on a new material
		lista.AddMaterial_Click();
		Assert.True(panel.gameObject.activeInHierarchy);
		Assert.Equal("New Material", panel.Name.text);
	}

	// smooth-scroll-pager: two wheel notches over the scene's smooth scroll view move its content down step by step over
	// the next frames; cancelling (the pointer leaves) stops it where it is.
	[Fact]
	public void SmoothScroll()
	{
		Inicio();
		var vista = Game.Find<ScrollViewSmoothWhelMousePTWController>();
		var contenido = vista.GetComponentInChildren<UnityEngine.UI.ScrollRect>(true).content;
		for (int i = 0; i < 10; i++)
		{
			var fila = new GameObject("fila" + i, typeof(RectTransform)).GetComponent<RectTransform>();
			fila.SetParent(contenido, false);
			fila.sizeDelta = new Vector2(100, 50);
		}
		vista.UpdateContentSize(true);
		Assert.Equal(500, contenido.sizeDelta.y);
		var rueda = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { scrollDelta = new Vector2(0, -1) };
		vista.OnScroll(rueda);
		vista.OnScroll(rueda);
		EngineHost.Run(5);
		float y = contenido.anchoredPosition.y;
		Assert.InRange(y, 1, 49);
		EngineHost.Run(20);
		Assert.True(contenido.anchoredPosition.y >= 50);
		vista.OnScroll(rueda);
		EngineHost.Run(3);
		y = contenido.anchoredPosition.y;
		vista.OnPointerExit(null);
		EngineHost.Run(5);
		Assert.Equal(y, contenido.anchoredPosition.y);
		// a copy of the view set to scroll sideways only before it wakes, its ten items side by side, resting at its left edge: two
		// wheel notches up move its content left, the view toward its last items
		vista.gameObject.SetActive(false);
		var lateral = Object.Instantiate(vista.gameObject).GetComponent<ScrollViewSmoothWhelMousePTWController>();
		var scroll = lateral.GetComponentInChildren<UnityEngine.UI.ScrollRect>(true);
		scroll.vertical = false;
		lateral.gameObject.SetActive(true);
		EngineHost.Run(2);
		Assert.Equal(0, scroll.horizontalScrollbar.value);
		rueda.scrollDelta = new Vector2(0, 1);
		lateral.OnScroll(rueda);
		lateral.OnScroll(rueda);
		EngineHost.Run(20);
		Assert.True(scroll.content.anchoredPosition.x <= -20, "the content is at " + scroll.content.anchoredPosition);
	}

	// orbit-pan-zoom-camera: the scene's free camera pans against a middle-button drag and turns (yaw about the world's up)
	// with a right-button drag, by the drag's share of the screen.
	[Fact]
	public void OrbitPanCamera()
	{
		Inicio();
		var camara = Game.Find<MoveCamera>();
		var t = camara.TransformadaParaMover;
		EngineHost.SetMousePosition(new Vector3(500, 500, 0));
		EngineHost.Run(2);
		var antes = t.position;
		EngineHost.PressMouseButton(2);
		EngineHost.Run(1);
		EngineHost.SetMousePosition(new Vector3(596, 500, 0)); // 5% of the screen's width
		EngineHost.Run(1);
		EngineHost.ReleaseMouseButton(2);
		EngineHost.Run(1);
		Assert.Equal(antes.x - 0.25f, t.position.x, 3);
		EngineHost.PressMouseButton(1);
		EngineHost.Run(1);
		EngineHost.SetMousePosition(new Vector3(692, 500, 0));
		EngineHost.Run(1);
		EngineHost.ReleaseMouseButton(1);
		EngineHost.Run(1);
		Assert.Equal(1.25f, t.eulerAngles.y, 3);
		Assert.False(camara.isRotating || camara.isPanning);
	}

	// voxeland-cameras: the terrain's follow camera keeps itself on its hero, at the hero's position plus its elevation.
	[Fact]
	public void VoxelandFollowCamera()
	{
		Inicio();
		var camara = Game.Find<Voxeland5.CameraController>();
		camara.hero.position = new Vector3(10, 0, 5);
		camara.elevation = 2;
		EngineHost.Run(1);
		Assert.Equal(new Vector3(10, 2, 5), camara.cam.transform.position);
		camara.hero.position = new Vector3(-3, 4, 0);
		EngineHost.Run(1);
		Assert.Equal(new Vector3(-3, 6, 0), camara.cam.transform.position);
	}

	// profiling-and-localisation: a code section timed between Start and End (here spanning one frame of the engine's
	// clock) reports its time in ms; a text with no translation shows its key, with its parameters put in.
	[Fact]
	public void ProfilingAndTranslation()
	{
		Inicio();
		var medidor = new TimeProfilePTW(1);
		medidor.Start();
		EngineHost.Step();
		medidor.End();
		Assert.Equal(1000f / 60, medidor.TiempoPromedio_MS, 2);
		Assert.Equal("16.67 ms", medidor.TiempoPromedioSTR);
		Assert.Equal("Sin traducir 3", Traductor.Traducir("Sin traducir {0}", "3"));
	}

	// youtube-video-player: a video's cut (name, URL, start/end, loop to the end, 360) and its audio settings go through
	// their XML, and the audio settings reach an audio source (3D = full spatial blend).
	[Fact]
	public void YoutubeVideoCutAndAudio()
	{
		Inicio();
		var corte = new VideoCut { Name = "Clase 1", URL = "https://youtu.be/abc", CutVideo = true, inicio = 12, final = 95, ToEnd = false, Force360 = true };
		var copia = new VideoCut();
		copia.FromXML(corte.ToXML().ToString());
		Assert.Equal(("Clase 1", "https://youtu.be/abc", true, 12, 95, false, true),
			(copia.Name, copia.URL, copia.CutVideo, copia.inicio, copia.final, copia.ToEnd, copia.Force360));
		var audio = new AudioData { Is3D = false, MinDistance = 2, MaxDistance = 40, Volumen = 0.7f };
		var audio2 = new AudioData();
		audio2.FromXML(audio.ToXML().ToString());
		var fuente = new GameObject("video").AddComponent<AudioSource>();
		audio2.ToController(fuente);
		Assert.Equal((0f, 2f, 40f, 0.7f), (fuente.spatialBlend, fuente.minDistance, fuente.maxDistance, fuente.volume));
	}

	// paintball-minigame: the paint-ball options split a life over the hits that eliminate, a kill is worth every hit,
	// and the options travel as bytes to the other players.
	[Fact]
	public void PaintballOptions()
	{
		Inicio();
		var opciones = new OpcionesPaintBall { ShotsToEliminate = 4, Balls = 30, Tinta = OpcionesPaintBall.TipoTinta.Metallic, BallsPerSecond = 5, StolenLifeToVictim = false };
		Assert.Equal(0.25f, opciones.VidaQuitadaCadaDisparo);
		Assert.Equal(40, opciones.PuntosPorMatar);
		var otra = new OpcionesPaintBall();
		otra.FromBytes(opciones.ToBytes(), 0);
		Assert.Equal((OpcionesPaintBall.TipoTinta.Metallic, 30, (byte)5, (byte)4, false),
			(otra.Tinta, otra.Balls, otra.BallsPerSecond, otra.ShotsToEliminate, otra.StolenLifeToVictim));
	}

	// recttransform-helpers: a panel's layout (position, size, anchors, pivot) written to XML and read back.
	[Fact]
	public void RectTransformXml()
	{
		Inicio();
		var rt = Game.Find<PanelPlayer>().GetComponent<RectTransform>();
		rt.anchorMin = new Vector2(0.1f, 0.2f);
		rt.anchorMax = new Vector2(0.9f, 0.8f);
		rt.pivot = new Vector2(0, 1);
		rt.sizeDelta = new Vector2(-20, 30);
		rt.anchoredPosition3D = new Vector3(5, -6, 0);
		var leido = rt.FromXML(rt.ToXML());
		Assert.Equal((rt.anchorMin, rt.anchorMax, rt.pivot, rt.sizeDelta, rt.anchoredPosition3D),
			(leido.anchorMin, leido.anchorMax, leido.pivot, leido.sizeDelta, leido.anchoredPosition3D));
	}

	// renderer-copy-helpers: a renderer's settings and materials copied onto another object (reusing its renderer).
	[Fact]
	public void RendererCopy()
	{
		Inicio();
		var origen = GameObject.CreatePrimitive(PrimitiveType.Cube).GetComponent<MeshRenderer>();
		origen.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.TwoSided;
		origen.receiveShadows = false;
		origen.sharedMaterials = new[] { new Material(Shader.Find("Standard")) { name = "a" }, new Material(Shader.Find("Standard")) { name = "b" } };
		var destino = new GameObject("copia");
		var copia = origen.CopyTo(destino);
		Assert.Same(copia, destino.GetComponent<MeshRenderer>());
		Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.TwoSided, copia.shadowCastingMode);
		Assert.False(copia.receiveShadows);
		Assert.Equal(new[] { "a", "b" }, System.Array.ConvertAll(copia.sharedMaterials, m => m.name));
		Assert.Same(copia, origen.CopyTo(destino));
	}

	// tree-view-panels: the 3D layers tree finds an item by id anywhere in the hierarchy, depth first.
	[Fact]
	public void TreeViewFindById()
	{
		Inicio();
		var arbol = Game.Find<VTreeView_LayersAssetMeshNew>();
		var raiz = new Battlehub.UIControls.DataItemBase("raiz") { ID = 1 };
		var carpeta = new Battlehub.UIControls.DataItemBase("carpeta") { ID = 2 };
		var hoja = new Battlehub.UIControls.DataItemBase("hoja") { ID = 5 };
		raiz.ChildrenAdd(carpeta);
		carpeta.ChildrenAdd(hoja);
		var lista = new List<Battlehub.UIControls.DataItemBase> { raiz, new Battlehub.UIControls.DataItemBase("otra") { ID = 3 } };
		Assert.Same(hoja, arbol.DameItemdatabyID(5, lista));
		Assert.Same(raiz, arbol.DameItemdatabyID(1, lista));
		Assert.Null(arbol.DameItemdatabyID(9, lista));
		Assert.True(raiz.ContineneAlgunhijoconNombre("hoj"));
	}

	// runtime-csg: the editor's boolean tool subtracts a brush cube from a target cube (half of it overlapping): the
	// result's mesh keeps the target's other half, and the target is hidden.
	[Fact]
	public void RuntimeCsgSubtract()
	{
		Inicio();
		var csg = Game.Find<RuntimeCSG>();
		var objetivo = GameObject.CreatePrimitive(PrimitiveType.Cube);
		var pincel = GameObject.CreatePrimitive(PrimitiveType.Cube);
		pincel.transform.position = new Vector3(0.5f, 0, 0);
		csg.Target = objetivo;
		csg.Brush = pincel;
		csg.BoolOperation_Click(MeshMakerNamespace1.CSG.Operation.Subtract, out bool ok);
		Assert.True(ok);
		Assert.False(objetivo.activeSelf);
		var malla = csg.Resultado.GetComponentInChildren<MeshFilter>().sharedMesh;
		malla.RecalculateBounds();
		Assert.Equal(-0.5f, malla.bounds.min.x, 3);
		Assert.Equal(0f, malla.bounds.max.x, 3);
		Assert.Equal(1f, malla.bounds.size.y, 3);
	}

	// vehicle-driving: the car's driving calls reach its EVP vehicle (steer, brake, hand brake), and while it drives (its
	// AI update) the tank burns one unit of fuel per metre the speedometer measured.
	[Fact]
	public void VehicleDriving()
	{
		Inicio();
		var coche = Game.Find<VehicleController_PTW>();
		coche.Awake(); // the car is inactive until played: its Awake runs by hand, as CintaMain.DefaultCarProperties (.MainYEventos:473) runs it
		var motor = coche.GetComponent<EVP.VehicleController>();
		coche.SetSteer(0.3f);
		coche.SetBrake(0.5f);
		coche.SetEbrake(1);
		Assert.Equal((0.3f, 0.5f, 1f), (motor.steerInput, motor.brakeInput, motor.handbrakeInput));
		float gasolina = coche.Deposito.Gasolina;
		motor.speed = 10;
		// 61 updates: the fuel burns the distance the speedometer measured in the update before
		for (int i = 0; i < 61; i++)
		{
			EngineHost.Step();
			coche.UpdateIA();
		}
		Assert.Equal(gasolina - 10, coche.Deposito.Gasolina, 1);
	}

	// reflected-field-controls: the scene's reflected-properties form, opened on a script, makes one captioned slider per
	// number field (showing its value) and one toggle per bool; its saved XML brings the values back onto the script
	// and its sliders. On the sea's script it leaves out the long id and shows its two toggles; a camera effect's
	// texture comes back from its saved XML.
	[Fact]
	public void ReflectedFieldControls()
	{
		Inicio();
		var form = Game.Find<CanvasReflectPropertiesController>();
		var script = Game.Find<Voxeland5.CameraController>();
		script.follow = 0.1f;
		form.Init(script, "Camara");
		Assert.Equal("Camara", form.LabelCaption.text);
		Assert.Equal(new[] { "rotateMouseButton", "sensitivity", "rotationX", "rotationY", "elevation", "follow" }, form.Sliders.Select(s => s.Caption.text));
		Assert.Single(form.Bools);
		var guardado = form.ToXML().ToString();
		script.follow = 0.7f;
		script.lockCursor = true;
		form.FromXML(guardado);
		Assert.Equal(0.1f, script.follow);
		Assert.False(script.lockCursor);
		Assert.Equal(0.1f, form.Sliders.Single(s => s.field.Name == "follow").value);
		form.Init(Game.Find<AguaVolumetricaPTW>(), "Agua"); // its long AssetID gets no int slider
		Assert.Empty(form.Sliders);
		Assert.Equal(2, form.Bools.Count);
		var blend = Camera.main.gameObject.AddComponent<CC_Blend>(); // a CC_Base, not a MonoBehaviour directly
		var foto = blend.texture = new Texture2D(4, 4);
		form.Init(blend, "Blend"); // its picker puts the texture in the photo bank
		guardado = form.ToXML().ToString();
		blend.texture = null;
		form.FromXML(guardado);
		Assert.Same(foto, blend.texture);
	}

	// ui-small-helpers: the scene's expanded-panel container holds one child at a time: the sky's colour picker expanded
	// into it and taken out again gets its "Minimizar" message (back to its own panel), and the empty container hides.
	[Fact]
	public void ExpandedPanelContainer()
	{
		Inicio();
		var contenedor = Game.Find<PadreContenedorController>();
		var picker = Game.Find<ColorRangePicker>();
		var panel = new GameObject("PanelCielo", typeof(RectTransform)).transform;
		picker.transform.SetParent(panel);
		picker.gameObject.SetActive(true); // shown on its panel
		contenedor.SetHijo(picker.gameObject, "Minimizar");
		picker.ExpandirA(contenedor.transform);
		picker.Maximizado = true;
		Assert.True(contenedor.gameObject.activeSelf);
		Assert.Same(contenedor.transform, picker.transform.parent);
		contenedor.DelHijo(picker.gameObject);
		Assert.Same(panel, picker.transform.parent);
		Assert.False(picker.Maximizado);
		Assert.Null(contenedor.HijoActivo);
		Assert.False(contenedor.gameObject.activeSelf);
	}

	// colour-gradient: the sky's colour picker showing a gradient of one key: the cursor dragged past that key reads
	// the key's colour.
	[Fact]
	public void ColourPickerOneKeyGradient()
	{
		Inicio();
		var picker = Game.Find<ColorRangePicker>();
		picker.gameObject.SetActive(true);
		var rango = new ColorRangePTW();
		rango.AddColor(0.25f, Color.red);
		picker.RangeColors = rango;
		EngineHost.Run(2);
		picker.Cursor.value = 0.75f;
		picker.Cursor_Drag();
		Assert.Equal(Color.red, picker.ColorResult.color);
	}
}
