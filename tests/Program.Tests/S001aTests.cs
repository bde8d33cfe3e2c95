// Jobs of 001_UnrealTPS/src (AbrirSIXPPModoAlumno_MSG.cs … MPTW_Frames.cs, ../shared/jobs/001-a.md),
// each from the start: the Player's scenes are loaded, the editor runs, and the job's code is used on the objects
// of the running program (the scene's metaverse controller, environment, canvas, photo bank …).
using System.Collections.Generic;
using UnityEngine;
using VolumetricFogAndMist;
using Xunit;

public class S001aTests
{
	// The editor scene is running (scene 0 loads scene 1).
	static void Inicio()
	{
		Game.Start(30);
	}

	// The scene's environment controller (sky, water, rain, wind), as the editor's start registered it.
	static EnviromentPTW_Controller Entorno()
	{
		Inicio();
		var env = Game.Find<EnviromentPTW_Controller>();
		Assert.NotNull(env);
		Assert.Same(env, EnviromentPTW.EnviromentPTW_Controller);
		return env;
	}

	// six-message-codecs: a SIXPP "load PDF" message built, sent as bytes and parsed back.
	[Fact]
	public void SixMessageCodecs()
	{
		Inicio();
		var m = new CargarPDF_MSG(7, 99);
		var b = new MensajeSIXBase();
		b.CargarMensaje(m.Bytes);
		Assert.Equal(TipoMensajeSIXBase.MensajeSIXPP, b.TipoMensajeSIXBase);
		var r = new CargarPDF_MSG(b.BytesDatos, b.Cabecera);
		Assert.Equal(7, r.IDUsuarioPropietarioPDF);
		Assert.Equal(99, r.IDPDF);
		Assert.Equal("CargarPDF", r.TipoSubMensaje);
	}

	// six-message-dispatch: the scene's metaverse controller routes received messages; a weapon choice
	// echoed back from myself is not handled and goes to ProcesarMensajeEvent, one from another user
	// (no avatar of that user in the scene) is handled and goes nowhere else.
	[Fact]
	public void SixMessageDispatch()
	{
		Inicio();
		var metaverso = Game.Find<MetaversoController>();
		Assert.NotNull(metaverso);
		var gestor = metaverso.GestionarMensajesMetaverso;
		var otros = new List<MensajeSIXBase>();
		gestor.ProcesarMensajeEvent += m => otros.Add(m);
		HelperCache.IDUsuario = 5;
		gestor.NetworkController_MensajesSIXRecibidosEvent(new List<MensajeSIXRecibido>
		{
			new MensajeSIXRecibido(new SeleccionadaArma_MSG(3, 5), 5),
			new MensajeSIXRecibido(new SeleccionadaArma_MSG(2, 8), 8),
		});
		Assert.Single(otros);
		Assert.Equal(TipoMensajeSIXBase.SeleccionadaArma, otros[0].TipoMensajeSIXBase);
		Assert.Equal(5, otros[0].IDusuario);
		Assert.Equal(3, new SeleccionadaArma_MSG(otros[0].BytesDatos, otros[0].Cabecera).armaID);
	}

	// shared-enums: the numbers saved files and messages rely on.
	[Fact]
	public void SharedEnums()
	{
		Inicio();
		Assert.Equal(100, (int)TipoRect2DAsset.Video);
		Assert.Equal(7, (int)TipoMensajesSIXPP.SIXPPSync);
		Assert.Equal(3, (int)TipoMensajesSIXPP.CargarPDF);
		Assert.Equal(8, (int)TipoMensajeSIXBase.ScreenBytes);
	}

	// weather-rain: the scene's rain controller switches its effect sets by weather event; the state
	// is one XML node, applied again after a scene load.
	[Fact]
	public void WeatherRain()
	{
		var env = Entorno();
		var lluvia = EnviromentPTW.LluviaController;
		lluvia.SetClima(TipoEventoAtmosferico.Tormenta);
		Assert.True(lluvia.Heavy.activeSelf);
		Assert.True(lluvia.Rayos.activeSelf);
		Assert.False(lluvia.Suave.activeSelf);
		Assert.False(lluvia.Polvo.activeSelf);
		string xml = lluvia.ToXML().ToString();
		lluvia.SetClima(TipoEventoAtmosferico.DiaNormal);
		Assert.False(lluvia.Heavy.activeSelf);
		lluvia.FromXML(xml);
		lluvia.UpdateClima(true); // as EnviromentPTW_Controller.FromXML does after reading the sections
		Assert.Equal(TipoEventoAtmosferico.Tormenta, EnviromentPTW.Clima.EventoAtmosferico);
		Assert.True(lluvia.Rayos.activeSelf);
	}

	// fog-and-aura: the sky's fog band from its two edges, applied to a volumetric fog layer and kept
	// through the sky's XML.
	[Fact]
	public void FogBand()
	{
		var env = Entorno();
		var fog = env.Cielo.FogData;
		fog.From = 5;
		fog.To = 1;
		Assert.Equal(4, fog.height);
		Assert.Equal(-1, fog.baselineHeight);
		var capa = new GameObject("niebla").AddComponent<VolumetricFog>();
		env.Cielo.VolumetricFogs.Add(capa);
		env.Cielo.UpdateVolumetricFog(env.Cielo.VolumetricFogs.Count - 1);
		Assert.Equal(4, capa.height);
		var copia = new FogData();
		copia.FromXML(fog.ToXML().ToString());
		Assert.Equal(4, copia.height);
		Assert.Equal(-1, copia.baselineHeight);
		// the sky's aura camera with its volumetric light switched off stays off through its XML
		var aura = env.Cielo.AuraCameraData.Clone();
		aura.ApplyVolumetricligth = false;
		var auraLeida = new AuraCameraData();
		auraLeida.FromXML(aura.ToXML().ToString());
		Assert.False(auraLeida.ApplyVolumetricligth);
	}

	// bytes-helpers: floats, ints and vectors to bytes and back, and a length-prefixed record.
	[Fact]
	public void BytesHelpers()
	{
		Inicio();
		var v = new[] { new Vector3(1, 2, 3), new Vector3(-4, 5.5f, 6) };
		Assert.Equal(v, BytesHelper.Bytes2Vectors3(BytesHelper.toBytes(v)));
		Assert.Equal(new[] { 1, -2, 300 }, BytesHelper.Bytes2Ints(BytesHelper.toBytes(new[] { 1, -2, 300 })));
		Assert.Equal(2.5f, BytesHelper.Bytes2Float(BytesHelper.GetBytes(2.5f)));
		byte[] rec = BytesHelper.MakeRecord(new byte[12]);
		Assert.Equal(16, rec.Length);
		Assert.Equal(12, System.BitConverter.ToInt32(rec, 0));
	}

	// water-material-properties: a water body's LuxWater material read into its property set, changed,
	// written back, and two sets blended halfway.
	[Fact]
	public void WaterMaterialProperties()
	{
		Entorno();
		var agua = new GameObject("laguna");
		var mr = agua.AddComponent<MeshRenderer>();
		mr.sharedMaterial = new Material(Shader.Find("LuxWater/WaterSurface"));
		var p = new AguaVolumetricaPropiedades();
		p.FromMaterial(mr, false);
		p._Density = 2;
		p.ToMaterial();
		Assert.Equal(2, mr.sharedMaterial.GetFloat("_Density"));
		var desde = new AguaVolumetricaPropiedades { _Density = 1, FogColor = Color.black };
		var hasta = new AguaVolumetricaPropiedades { _Density = 3, FogColor = Color.white };
		p.Lerp(desde, hasta, 0.5f, EaseType.linear);
		Assert.Equal(2, p._Density, 3);
		Assert.Equal(0.5f, p.FogColor.r, 3);
	}

	// horizon-editor: the scene's horizon keeps its displacement and offset through its XML.
	[Fact]
	public void HorizonEditor()
	{
		var env = Entorno();
		var h = env.Horizon;
		h.SetDisplacement(3.5f);
		h.SetOffsetDisplacement(new Vector2(0.25f, 0.75f));
		string xml = h.ToXML().ToString();
		h.SetDisplacement(0);
		h.SetOffsetDisplacement(Vector2.zero);
		h.FromXML(xml);
		Assert.Equal(3.5f, h.GetDisplacement(), 3);
		Assert.Equal(new Vector2(0.25f, 0.75f), h.GetOffsetDisplacement());
	}

	// colour-gradient: a gradient over sorted keys, evaluated between them, kept through XML.
	[Fact]
	public void ColourGradient()
	{
		Inicio();
		var r = new ColorRangePTW();
		r.AddColor(1, Color.white);
		r.AddColor(0, Color.black);
		Color g = r.Evaluate(0.5f);
		Assert.Equal(0.5f, g.r, 2);
		var copia = new ColorRangePTW();
		copia.FromXML(r.ToXML().ToString());
		Assert.Equal(2, copia.Count);
		Assert.Equal(0.5f, copia.Evaluate(0.5f).g, 2);
	}

	// six-enums: a user enum with two items stored with the scene and found again by id.
	[Fact]
	public void SixEnums()
	{
		Inicio();
		var e = EnumeradosSIX.CreateEnum();
		var a = new EnumSixItem { itemName = "Rojo" };
		var b = new EnumSixItem { itemName = "Verde" };
		e.AddItem(a);
		e.AddItem(b);
		e.AddItem(b);
		Assert.Equal(2, e.Items.Count);
		string xml = EnumeradosSIX.ToXML("").ToString();
		EnumeradosSIX.FromXML(xml);
		var leido = EnumeradosSIX.DameEnum(e.ID);
		Assert.NotNull(leido);
		Assert.Equal("Verde", leido.DameItem(b.ID).itemName);
	}

	// object-pools: a pool hands out instances, releases and hides them, then hands the same ones out again.
	[Fact]
	public void ObjectPools()
	{
		Inicio();
		var prefab = new GameObject("cubo");
		var padre = new GameObject("padre").transform;
		var pool = new List1_GameObjects_PollingPTW(prefab, padre);
		var a = pool.DameObjetoLibre();
		var b = pool.DameObjetoLibre();
		Assert.NotSame(a, b);
		Assert.True(a.activeSelf && b.activeSelf);
		Assert.Same(padre, a.transform.parent);
		pool.ReleaseObjects();
		Assert.False(a.activeSelf || b.activeSelf);
		Assert.Same(a, pool.DameObjetoLibre());
		Assert.True(a.activeSelf);
	}

	// local-cache-files: a picture saved in the local cache is read back at its size; thumbnails keep
	// the aspect ratio inside the box asked for.
	[Fact]
	public void LocalCacheFiles()
	{
		Inicio();
		var tex = new Texture2D(20, 10);
		HelperCache.GuardarTextureenCache(tex, "prueba.png", "tests");
		var leida = HelperCache.SacarTexturadeCache("prueba.png", "tests");
		Assert.NotNull(leida);
		Assert.Equal(20, leida.width);
		Assert.Equal(10, leida.height);
		Assert.Equal(new Vector2(81, 40), HelperCache.DevolverTamanoTextura(new Texture2D(200, 100), 100, 40)); // height by integer division
	}

	// play-mode-and-scene-state: scene asset names carry their id as "_<n>id</n>".
	[Fact]
	public void AssetNameIds()
	{
		Inicio();
		Assert.Equal("42", HelperCache.IDAssetFromNombre("Mesa_<n>42</n>"));
		Assert.Equal("Mesa", HelperCache.NombreAssetEscenaSinID("Mesa_<n>42</n>"));
	}

	// value-extensions: time strings, hex colours, eased lerp and bounds checks.
	[Fact]
	public void ValueExtensions()
	{
		Inicio();
		Assert.Equal("FF0000FF", Color.red.ToHexColor());
		var color = Color.black;
		color.FromHexColor("#FF0000FF");
		Assert.Equal(Color.red, color);
		Assert.Equal(5f, 0f.Lerp(10f, 0.5f, EaseType.linear), 3);
		Assert.True(5.Between(5, 9));
		Assert.False(5.Between(5, 9, true));
		Assert.True(2.5f.Between(2.5f, 3f, true, false));
		Assert.False(3f.Between(2.5f, 3f, true, false));
		Assert.Contains("02:05", 3725.5f.ToTimeString(floatExtensions.TipoTimeToString.Horas_Minutos_Segundos));
	}

	// wind: a wind speed reaches the scene's wind zone, the vegetation wind and every wind material.
	[Fact]
	public void Wind()
	{
		var env = Entorno();
		var viento = EnviromentPTW.Viento;
		var mat = new Material(Shader.Find("Nature/Tree"));
		viento.AddWindMaterial(new WindMaterial { Material = mat, WindSpeedField = "_WindSpeed" });
		viento.VelocidadViento = 10;
		Assert.Equal(0.1f, env.VientoPrincipal.windMain, 3);
		Assert.Equal(5.1f, env.VientoPrincipal.windTurbulence, 3);
		Assert.Equal(0.4f, env.VientoPrincipal1.Turbulence, 3);
		Assert.Equal(2.5f, mat.GetFloat("_WindSpeed"), 3);
	}

	// terrain-type-picker-button: the scene's land-type button raises its click with name, id and
	// probability and shows the slider when chosen; the "main" choice is refused while regenerating.
	[Fact]
	public void TerrainTypePickerButton()
	{
		var env = Entorno();
		var boton = Game.Find<BotonImagen>();
		Assert.NotNull(boton);
		var clicks = new List<string>();
		boton.ClickEvent += (n, id, p) => clicks.Add(n + "/" + id + "/" + p);
		boton.ClickPricipal += (n, id, p) => clicks.Add("principal " + n);
		boton.Nombre.text = "Arena";
		boton.ID = 3;
		boton.Probabilidad.maxValue = 100; // the probability slider runs 0..100 in the scene
		boton.Probabilidad.value = 40;
		boton.Toggle.isOn = true;
		boton.Click();
		Assert.Equal(new[] { "Arena/3/40" }, clicks);
		Assert.True(boton.Probabilidad.gameObject.activeSelf);
		env.Regenerando = true;
		boton.Principal.isOn = true;
		boton.Pricipal_Click();
		Assert.False(boton.Principal.isOn);
		env.Regenerando = false;
		boton.Pricipal_Click();
		Assert.Equal("principal Arena", clicks[1]);
	}

	// clouds: the scene's cloud settings read from XML reach the clouds (the layered pass scrolls five
	// times faster; the moon's intensity follows the moon-size slider).
	[Fact]
	public void Clouds()
	{
		Entorno();
		var nubes = Game.Find<CieloMassiveCloudsController>();
		Assert.NotNull(nubes);
		var datos = new CieloMassiveCloudsDataPTW { Velocidad = new Vector3(1, 0, 0), Transparency = 0.3f, FromHeight = 800, ToHeight = 900 };
		nubes.FromXML(datos.ToXML().ToString(), 5);
		var c = nubes.MassiveClouds;
		Assert.Equal(new Vector3(5, 0, 0), c.layeredCloudPass.Animation.ScrollVelocity);
		Assert.Equal(0.3f, c.physicsCloudPass.parameter.Transparency, 3);
		Assert.Equal(900, c.physicsCloudPass.Profile.HorizontalShape.ToHeight, 3);
		Assert.Equal(0.18f, c.Moon.Intensity, 3);
	}

	// iris-colour: the iris picture tinted into the eye texture at both eyes; pure white leaves it alone.
	[Fact]
	public void IrisColour()
	{
		Inicio();
		var iris = new Texture2D(4, 4);
		var gris = new Color32[16];
		for (int i = 0; i < 16; i++) gris[i] = new Color32(100, 100, 100, 255);
		iris.SetPixels32(gris);
		var cara = new GameObject("M3DMale_LOD0").AddComponent<SkinnedMeshRenderer>();
		var piel = new Texture2D(700, 40);
		cara.material = new Material(Shader.Find("Standard")) { mainTexture = piel };
		var morph = new IrisMorphPTW(iris);
		morph.SustituirIRIS(cara, Color.white);
		Assert.Equal(0, ((Color32)piel.GetPixel(523, 14)).r);
		morph.SustituirIRIS(cara, new Color32(255, 0, 0, 255));
		Color32 ojo1 = piel.GetPixel(523, 14), ojo2 = piel.GetPixel(632, 17);
		Assert.Equal(200, ojo1.r);
		Assert.Equal(0, ojo1.g);
		Assert.Equal(200, ojo2.r);
	}

	// tree-view: filtering a tree by name keeps the matching rows and the rows leading to them.
	[Fact]
	public void TreeViewFilter()
	{
		Inicio();
		var raiz = new Battlehub.UIControls.DataItemBase("raiz");
		var carpeta = new Battlehub.UIControls.DataItemBase("carpeta");
		raiz.ChildrenAdd(new Battlehub.UIControls.DataItemBase("arbol"));
		raiz.ChildrenAdd(carpeta);
		raiz.ChildrenAdd(new Battlehub.UIControls.DataItemBase("casa"));
		carpeta.ChildrenAdd(new Battlehub.UIControls.DataItemBase("Arbusto"));
		var filtrado = (Battlehub.UIControls.DataItemBase)raiz.clone("ar", true);
		Assert.Equal(2, filtrado.ChildrenCount);
		Assert.Equal("arbol", filtrado.Hijos[0].Nombre);
		Assert.Equal("Arbusto", filtrado.Hijos[1].Hijos[0].Nombre);
		Assert.Null(raiz.clone("zzz", true));
	}

	// effect-pack-helpers: a layer picked for the lightning gives its mask; out-of-range layers are ignored.
	[Fact]
	public void EffectPackLayer()
	{
		Inicio();
		var capa = new ArcReactorSingleLayer();
		capa.Set(8);
		Assert.Equal(256, capa.Mask);
		capa.Set(40);
		Assert.Equal(8, capa.LayerIndex);
	}

	// mptw-screen-stream: a key frame split into datagrams of at most the chunk size, each with its
	// 15-byte header, and read back into the frame's bytes.
	[Fact]
	public void MptwScreenStream()
	{
		Inicio();
		var datos = new byte[2500];
		for (int i = 0; i < datos.Length; i++) datos[i] = (byte)(i * 7);
		var datagramas = MPTWChuncks.CrearChuncks(3, 7, 42, true, 1024, datos);
		Assert.Equal(3, datagramas.Count);
		var junto = new List<byte>();
		short orden = 0;
		foreach (var d in datagramas)
		{
			var c = new MPTWChunk(d);
			Assert.Equal(3, c._meta_label);
			Assert.Equal(42, c._meta_FrameID);
			Assert.Equal(7, c.BufferID);
			Assert.True(c.SoyKeyFrame);
			Assert.Equal(2500, c._meta_length);
			Assert.Equal(orden, c._meta_order);
			orden += 1024;
			junto.AddRange(c.Datos);
		}
		Assert.Equal(new[] { 1024 + 15, 1024 + 15, 452 + 15 }, datagramas.ConvertAll(d => d.Length));
		Assert.Equal(datos, junto.ToArray());
		Assert.Empty(MPTWChuncks.CrearChuncks(3, 7, 43, false, 1024, new byte[0]));
	}

	// photo-bank: the scene's photo bank takes a texture for an object's property, gives it an id,
	// finds it again by id and remembers who uses it; an unknown texture has id -1.
	[Fact]
	public void PhotoBank()
	{
		Inicio();
		var banco = SIX2D.BancoFotos;
		Assert.NotNull(banco);
		var tex = new Texture2D(8, 8) { name = "foto" };
		var objeto = new GameObject("cuadro");
		var foto = banco.DameTexturaPTW(tex, objeto, 11, "MainTexture", true);
		Assert.NotNull(foto);
		long id = banco.DameIDFoto(tex);
		Assert.Equal(foto.ID, id);
		Assert.Same(tex, banco.DameTextura(id, objeto, 11, "MainTexture"));
		Assert.Contains(foto.GameObjectsAsociados, a => a.Gameobject == (object)objeto);
		Assert.Equal(-1, banco.DameIDFoto(new Texture2D(2, 2)));
		Assert.Null(banco.DameTexturaPTW(new Texture2D(2, 2), false));
	}

	// text-effect-tags: two overlapping wave ranges of a text become one tag over both.
	[Fact]
	public void TextEffectTags()
	{
		Inicio();
		var efectos = new EffectsTextPTW();
		efectos.EtiquetasAdd(new EffectTextPTW { TipoBehavior = EffectTexteBehaviorTypePTW.Wave, inicio = 0, final = 4 });
		efectos.EtiquetasAdd(new EffectTextPTW { TipoBehavior = EffectTexteBehaviorTypePTW.Wave, inicio = 2, final = 7 });
		efectos.EtiquetasAdd(new EffectTextPTW { TipoRTF = EffectTextRTF_TypePTW.Negrita, inicio = 5, final = 9 });
		Assert.Equal(2, efectos.Etiquetas.Count);
		var ola = efectos.Etiquetas.Find(e => e.TipoBehavior == EffectTexteBehaviorTypePTW.Wave);
		Assert.Equal(0, ola.inicio);
		Assert.Equal(7, ola.final);
		var copia = new EffectsTextPTW();
		copia.FromXML(efectos.ToXML().ToString());
		Assert.Equal(2, copia.Etiquetas.Count);
	}

	// http-request: a form post with Base64 parameters to the program's server, answered; a page the
	// server lacks gives the error text instead.
	[Fact]
	public void HttpRequest()
	{
		Inicio();
		var libre = new HttpwebrequestPTW(HelperNetWork.ServidorURL + "/Formularios/Account/AddUser/usuariolibre.aspx", "user=nadie_s001");
		Assert.True(EngineHost.RunUntil(() => libre.Finalizado(), 600));
		Assert.StartsWith("OK#", libre.Respuesta);
		Assert.Equal("nadie_s001", HttpwebrequestPTW.Decode64toString(libre.Respuesta.Split('#')[1]));
		var falta = new HttpwebrequestPTW(HelperNetWork.ServidorURL + "/no/existe.aspx", "a=1");
		Assert.True(EngineHost.RunUntil(() => falta.Finalizado(), 600));
		Assert.Contains("404", falta.Respuesta);
	}

	// flight-instruments: the fuel tank spends by distance, never below empty, and refills up to its capacity.
	[Fact]
	public void FlightInstrumentsFuel()
	{
		Inicio();
		var d = new DepositoFuelPTW();
		d.SetFuel_inMeters(100, 200);
		d.UpdateGasolina(30);
		Assert.Equal(70, d.Gasolina);
		d.UpdateGasolina(500);
		Assert.Equal(0, d.Gasolina);
		Assert.True(d.Empty);
		d.AddFuel(1000);
		Assert.Equal(200, d.Gasolina);
	}

	// The rules and error paths the jobs above rest on.
	[Fact]
	public void ReglasYErrores()
	{
		var env = Entorno();
		// A message whose bytes can't be read is logged and the rest of the batch still goes through.
		var gestor = Game.Find<MetaversoController>().GestionarMensajesMetaverso;
		var otros = new List<MensajeSIXBase>();
		gestor.ProcesarMensajeEvent += m => otros.Add(m);
		HelperCache.IDUsuario = 5;
		gestor.NetworkController_MensajesSIXRecibidosEvent(new List<MensajeSIXRecibido>
		{
			new MensajeSIXRecibido(new MensajeSIXBase(), 5),
			new MensajeSIXRecibido(new SeleccionadaArma_MSG(1, 5), 5),
		});
		Assert.Single(otros);
		// The same weather again changes nothing unless it is forced.
		var lluvia = EnviromentPTW.LluviaController;
		lluvia.SetClima(TipoEventoAtmosferico.LluviaIntensa);
		lluvia.Heavy.SetActive(false);
		lluvia.SetClima(TipoEventoAtmosferico.LluviaIntensa);
		Assert.False(lluvia.Heavy.activeSelf);
		lluvia.UpdateClima(true);
		Assert.True(lluvia.Heavy.activeSelf);
		// A picture the cache does not hold reads back as nothing.
		Assert.Null(HelperCache.SacarTexturadeCache("no_esta.png", "tests"));
		// The enum store: an unknown id gives null; -1 gives the first enum.
		EnumeradosSIX.FromXML(EnumeradosSIX.ToXML("").ToString());
		Assert.Null(EnumeradosSIX.DameEnum(123456L));
		Assert.NotNull(EnumeradosSIX.DameEnum(-1L));
		// A colour range asked past its last key gives the out-of-range colour.
		Assert.Equal(Color.black, new ColorRangePTW().EvaluatetoParcial(2f));
	}

	// compass-and-markers: the scene's look-at marker turns its back to the camera each frame (or faces
	// it when not inverted).
	[Fact]
	public void CompassLookAtCamera()
	{
		Inicio();
		var marca = Game.Find<LookatCamera>();
		Assert.NotNull(marca);
		var cam = new GameObject("camara").transform;
		marca.transform.position = Vector3.zero;
		cam.position = new Vector3(0, 0, -5);
		marca.Init(cam);
		EngineHost.Run(1);
		Assert.True(Vector3.Distance(Vector3.forward, marca.transform.forward) < 0.01f);
		marca.Inverse = false;
		EngineHost.Run(1);
		Assert.True(Vector3.Distance(Vector3.back, marca.transform.forward) < 0.01f);
	}

	// unity-object-extensions: a message to a hidden object (under a hidden parent too) is delivered, and
	// the object is left hidden where it was; the direct children only are listed.
	[Fact]
	public void SendMessageToHiddenObject()
	{
		Inicio();
		var marca = Game.Find<LookatCamera>();
		var padre = new GameObject("panel oculto");
		marca.transform.SetParent(padre.transform);
		padre.SetActive(false);
		marca.gameObject.SetActive(false);
		var cam = new GameObject("camara nueva").transform;
		marca.gameObject.SendMessagePTW("Init", cam);
		Assert.Same(cam, marca.TransformLookAt);
		Assert.Same(padre.transform, marca.transform.parent);
		Assert.False(marca.gameObject.activeSelf);
		var hijo = new GameObject("hijo");
		hijo.transform.SetParent(padre.transform);
		new GameObject("nieto").transform.SetParent(hijo.transform);
		Assert.Equal(2, padre.GetComponentsInChildrens_SinDescendencia<Transform>().Length);
	}

	// anim3d-clip-model: the clips picked for an object's path (group, item, clip and the clip's keys)
	// with their volume, kept through XML and copied.
	[Fact]
	public void Anim3dSelectedClips()
	{
		Inicio();
		var sel = new AnimationClipsSeleccionados(0.8f);
		var clip = new AnimationClipPTW(true) { KeysAnim = new List<KeyAnim>(), TipoAnimacionAnim3D = TipoAnimacionAnim3D.Gun_on };
		sel.AddClip("Armas", "Canon", "Disparo", clip);
		sel.AddClip("Motores", "Turbina", "Encender", new AnimationClipPTW(true) { KeysAnim = new List<KeyAnim>() });
		var leidos = new AnimationClipsSeleccionados(1);
		leidos.FromXML(new GameObject("avion"), sel.ToXML());
		Assert.Equal(0.8f, leidos.Volumen, 3);
		Assert.Equal(2, leidos.Seleccionados.Count);
		Assert.Equal("Turbina", leidos.Seleccionados[1].Anim3dItem);
		Assert.Equal("Encender", leidos.Seleccionados[1].AnimClip);
		Assert.Equal(TipoAnimacionAnim3D.Gun_on, leidos.Seleccionados[0].AnimationClipMIMENIX.TipoAnimacionAnim3D);
		var copia = new AnimationClipsSeleccionados(0);
		sel.CopyTo(ref copia);
		Assert.Equal(0.8f, copia.Volumen, 3);
		Assert.Equal("Disparo", copia.Seleccionados[0].AnimClip);
		Assert.True(TipoAnimacionAnim3D.Gun_on.EsArma());
		Assert.False(TipoAnimacionAnim3D.Gun_off.EsArma());
	}

	// msgbox-and-progress: the program's message-box service opens the scene's modal box with a progress
	// bar, moves the bar, and hides it.
	[Fact]
	public void MsgboxAndProgress()
	{
		Inicio();
		Assert.NotNull(HelperCache.ModalScreen);
		HelperCache.MsgBox_Iniciar(true, "Subiendo", null, "Guardar", "Guardando la escena", MsgboxIcon.Info, MsgboxButtons.NoButton, "MSGBox_Ok_Msg");
		var modal = HelperCache.ModalScreen;
		Assert.True(modal.gameObject.activeSelf);
		Assert.True(modal.ProgresoPanel.activeSelf);
		Assert.Equal("Subiendo", modal.ProgresoText.text);
		Assert.False(modal.BotonOKYes.gameObject.activeSelf);
		HelperCache.MsgBox_UpdateProgreso(30, 0, 60);
		Assert.Equal(30, modal.Progreso.value, 3);
		Assert.Equal(60, modal.Progreso.maxValue, 3);
		HelperCache.MsgBox_Hide();
		Assert.False(modal.gameObject.activeSelf);
	}

	// buoyancy-floating: a foam object (root and its 8 LOD children, as the prefab is) joins the scene's
	// water manager, which each frame keeps the one LOD for the main camera's distance on; a distance in
	// the gap between bands (range shorter than the base) falls to the last LOD.
	[Fact]
	public void FoamLodByDistance()
	{
		Inicio();
		var espuma = new GameObject("Olas");
		espuma.SetActive(false);
		for (int i = 0; i < 8; i++) new GameObject("FoamParticles_Lod" + i).transform.SetParent(espuma.transform);
		var foam = espuma.AddComponent<FoamParticlesControllerPTW>();
		espuma.SetActive(true);
		var cam = WaterSystemKriptoManager.MainCamera.transform;
		cam.position = new Vector3(0, 0, 75);
		EngineHost.Run(1);
		Assert.True(foam.LODS[1].activeSelf);
		Assert.Single(System.Array.FindAll(foam.LODS, l => l.activeSelf));
		cam.position = new Vector3(0, 0, 20);
		EngineHost.Run(1);
		Assert.True(foam.LODS[0].activeSelf && !foam.LODS[1].activeSelf);
		foam.RangoDistancia = 20;
		cam.position = new Vector3(0, 0, 75);
		EngineHost.Run(1);
		Assert.True(foam.LODS[7].activeSelf);
	}

	// vehicle-support-evp: the scene's ground-material manager gives an object's density from its physics
	// material's name (stone 2.55 times water); a floor, no material or an unknown name count as water.
	[Fact]
	public void GroundMaterialDensity()
	{
		Inicio();
		var gm = Game.Find<EVP.GroundMaterialManager>();
		Assert.NotNull(gm);
		gm.MaterialesFisica.Add(new EVP.GroundMaterial { physicMaterial = new PhysicMaterial("Stone") });
		gm.MaterialesFisica.Add(new EVP.GroundMaterial { physicMaterial = new PhysicMaterial("Madera rara") });
		Assert.Equal(2.55f, gm.GetDensity(new PropiedadesAssetMesh { PhysicsMaterialIndex = 1 }), 3);
		Assert.Equal(1f, gm.GetDensity(new PropiedadesAssetMesh { PhysicsMaterialIndex = 2 }), 3);
		Assert.Equal(1f, gm.GetDensity(new PropiedadesAssetMesh { PhysicsMaterialIndex = 0 }), 3);
		Assert.Equal(1f, gm.GetDensity(new PropiedadesAssetMesh { EsSuelo = true, PhysicsMaterialIndex = 1 }), 3);
	}

	// data-sources: a "User" table keeps its records on the online service: loading the scene's table
	// posts its ids and fills the records the service holds; a table the service doesn't know loads empty.
	[Fact]
	public void DataSourceUserTable()
	{
		Inicio();
		VariablesSIXMemory.IDSix = "77";
		VariablesSIXMemory.IDPropietarioSIX = "5";
		VariablesSIXMemory.IDjugador = "9";
		var ds = new DataSourcePTW(true) { Name = "Records", DataSourceType = DataSourceType.User, IDDataSource = 4242 };
		ds.RecordDefinition.AddField("Puntos", TipoVariableSIX.Number, true, 0f);
		ds.CreateNewRecord().SetValue(0, 42f);
		lock (Game.Server.Lock)
			Game.Server.Estado.DataSources["77|5|4242|"] = ds.RecordSetPTW.ToXML_Records(false).ToString();
		string xml = ds.ToXML().ToString();
		var cargada = new DataSourcePTW();
		bool fin = false;
		MovementEffects.Timing.RunCoroutine(Cargar(cargada, xml, () => fin = true));
		Assert.True(EngineHost.RunUntil(() => fin, 600));
		Assert.Equal(1, cargada.RecordSetPTW.Count);
		Assert.Equal(42f, System.Convert.ToSingle(cargada.RecordSetPTW.Records[0].GetValue(0)));
		var otra = new DataSourcePTW();
		fin = false;
		MovementEffects.Timing.RunCoroutine(Cargar(otra, xml.Replace("4242", "4343"), () => fin = true));
		Assert.True(EngineHost.RunUntil(() => fin, 600));
		Assert.Equal(0, otra.RecordSetPTW.Count);
	}

	static IEnumerator<float> Cargar(DataSourcePTW ds, string xml, System.Action fin)
	{
		yield return MovementEffects.Timing.WaitUntilDone(MovementEffects.Timing.RunCoroutine(ds.FromXML(xml)));
		fin();
	}

	// sky-day-cycle: the scene's sky moves the sun to the hour it is given (above the horizon at 13:00,
	// below it at 01:00) and keeps the hour and the skybox values through its XML.
	[Fact]
	public void SkyDayCycle()
	{
		var env = Entorno();
		var cielo = env.Cielo;
		Assert.True(cielo.SetHora(13));
		Assert.Equal(13f, cielo.SunMoon.Hora, 2);
		Assert.Equal(13f / 24f, cielo.SunMoon.HoraenPorcentaje, 3);
		Assert.True(cielo.SunMoon.RotacionSolLuna.ElevacionSol > 0);
		cielo.SunSize = 0.07f;
		cielo.Update(); // the sky's values go to the skybox, which the XML reads
		string xml = cielo.ToXML().ToString();
		Assert.True(cielo.SetHora(1));
		Assert.True(cielo.SunMoon.RotacionSolLuna.ElevacionSol < 0);
		cielo.SunSize = 0.5f;
		cielo.Update();
		cielo.FromXML(xml);
		Assert.Equal(13f, cielo.SunMoon.Hora, 2);
		Assert.Equal(0.07f, cielo.SunSize, 3);
	}

	// water-bodies: the scene's sea moves to the sea level it is given and keeps it through the water's XML.
	[Fact]
	public void WaterBodiesSeaLevel()
	{
		var env = Entorno();
		var aguas = env.Aguas;
		aguas.NivelMar = 12;
		Assert.Equal(new Vector3(0, 12, 0), aguas._Mar.transform.position);
		string xml = aguas.ToXML().ToString();
		aguas.NivelMar = 0;
		aguas.FromXML(xml);
		Assert.Equal(12f, aguas.NivelMar, 3);
		Assert.Equal(0, aguas.LagunasCount);
	}

	// environment-hub-save-load: the scene's environment saves sky, water, weather and horizon in one
	// XML and a load puts each section back.
	[Fact]
	public void EnvironmentSaveLoad()
	{
		var env = Entorno();
		env.Aguas.NivelMar = 7;
		EnviromentPTW.LluviaController.SetClima(TipoEventoAtmosferico.GranTormenta);
		env.Horizon.SetDisplacement(2.5f);
		env.Cielo.SetHora(9);
		string xml = env.ToXML().ToString();
		env.Aguas.NivelMar = 0;
		EnviromentPTW.LluviaController.SetClima(TipoEventoAtmosferico.DiaNormal);
		env.Horizon.SetDisplacement(0);
		env.Cielo.SetHora(20);
		env.FromXML(xml);
		Assert.Equal(7f, env.Aguas.NivelMar, 3);
		Assert.Equal(TipoEventoAtmosferico.GranTormenta, EnviromentPTW.Clima.EventoAtmosferico);
		Assert.True(EnviromentPTW.LluviaController.Polvo.activeSelf);
		Assert.Equal(2.5f, env.Horizon.GetDisplacement(), 3);
		Assert.Equal(9f, env.Cielo.SunMoon.Hora, 2);
	}

	// dropdowns-and-combos: the scene's filterable drop-down takes options with ids, shows the chosen one in
	// its box, is chosen by text or id, and typing in its box narrows the list (case-insensitive).
	[Fact]
	public void FilterableDropdown()
	{
		Inicio();
		var dd = Game.Find<DropdownPTW>();
		Assert.NotNull(dd);
		dd.options.Clear();
		var andres = new OptionDataPTW("Andrés", 30);
		dd.AddOptions(new List<OptionDataPTW> { new OptionDataPTW("Ana", 10), new OptionDataPTW("Bea", 20), andres });
		Assert.Equal(0, dd.value);
		Assert.Equal("Ana", dd.InputField.text);
		dd.Selecccionado("Bea");
		Assert.Equal(1, dd.value);
		dd.Selecccionado(andres.ID);
		Assert.Equal(2, dd.value);
		dd.Selecccionado("Nadie");
		Assert.Equal(2, dd.value);
		dd.gameObject.SetActive(true);
		dd.InputField.text = "AN";
		dd.Inputfield_Change();
		EngineHost.Run(3);
		Assert.Equal(new[] { "Ana", "Andrés" }, dd.options.ConvertAll(o => o.text));
	}

	// screen-log: the editor's log line shows a message on the scene's log screen for its lifetime; the same
	// message again only takes the new type's colour (one item), and when the time is up the item hides
	// and goes back to the pool.
	[Fact]
	public void ScreenLog()
	{
		Inicio();
		var log = Game.Find<DebugLogScreenPTW>();
		helperPTW.CintaMain_MeshEditor.AddLog("Camera Log", "Sin objetivo", TipodeLog.Warning, 0.5f);
		var item = Assert.Single(log.LogsActivos);
		Assert.True(item.gameObject.activeSelf);
		Assert.Equal("Sin objetivo", item.Texto.text);
		Assert.Equal("Camera Log", item.Caption.text);
		helperPTW.CintaMain_MeshEditor.AddLog("Camera Log", "Sin objetivo", TipodeLog.Error, 0.5f);
		Assert.Single(log.LogsActivos);
		EngineHost.Run(40);
		Assert.Empty(log.LogsActivos);
		Assert.False(item.gameObject.activeSelf);
	}

	// bezier-editor: the editor's curve editor makes a preset curve (three points, drawn); a point moved after an undo
	// snapshot comes back with undo, and the curve's XML makes an equal copy; after another curve is made, undo still
	// goes back on the curve it was taken from.
	[Fact]
	public void BezierEditor()
	{
		Inicio();
		var bez = helperPTW.CintaMain_MeshEditor.BezierManager;
		bez.Show();
		var curva = bez.CrearCurva(true, TipoCurvaBezier.AbiertayRectangular, TipoSpline.Spline);
		Assert.Equal(3, curva.Puntos.Count);
		Assert.True(curva.lineRenderer.positionCount > 3);
		var antes = curva.Puntos[1].transform.localPosition;
		bez.AddUndo(curva);
		curva.Puntos[1].SetPosition(curva.Puntos[1].Position + Vector3.right);
		curva.DrawCurve(true);
		Assert.NotEqual(antes, curva.Puntos[1].transform.localPosition);
		bez.MakeUndo();
		Assert.Equal(3, curva.Puntos.Count);
		Assert.True(Vector3.Distance(antes, curva.Puntos[1].transform.localPosition) < 1e-4f);
		bez.CurvaSeleccionada_ToXML();
		var copia = bez.CrearCurva(true, bez.CurvaXML, (Transform)null);
		Assert.Equal(2, bez.Curvas.Count);
		Assert.Equal(curva.Puntos.ConvertAll(p => p.transform.localPosition), copia.Puntos.ConvertAll(p => p.transform.localPosition));
		// a point moved, then another curve made (now the current one, its making the newest undo step): the second undo puts
		// the point back, and the new curve keeps its own shape
		bez.AddUndo(curva);
		curva.Puntos[1].SetPosition(curva.Puntos[1].Position + Vector3.right);
		var otra = bez.CrearCurva(true, TipoCurvaBezier.AbiertayRedonda, TipoSpline.Spline);
		var forma = otra.Puntos.ConvertAll(p => p.transform.localPosition);
		bez.MakeUndo();
		bez.MakeUndo();
		Assert.True(Vector3.Distance(antes, curva.Puntos[1].transform.localPosition) < 1e-4f);
		Assert.Equal(forma.Count, otra.Puntos.Count);
		for (int i = 0; i < forma.Count; i++) Assert.True(Vector3.Distance(forma[i], otra.Puntos[i].transform.localPosition) < 1e-4f);
	}

	// explosion-system: the scene's explosion hub puts the effect of a type at the hit point of a plain (not deformable)
	// object, as the plane's gun does (type 11); past the cap of active effects no more are made; an effect removes
	// itself when its lifetime is over.
	[Fact]
	public void ExplosionSystem()
	{
		Inicio();
		var ex = Game.Find<ExplosionesSystemController>();
		var muro = GameObject.CreatePrimitive(PrimitiveType.Cube);
		ex.CrearExplosion(11, new Vector3(1, 2, 3), muro, Quaternion.identity, Vector3.one, null);
		var efecto = Assert.Single(ex.ExplosionesActivas);
		Assert.Equal(new Vector3(1, 2, 3), efecto.transform.position);
		ex.NumeroMaximoExplosiones = 1;
		ex.CrearExplosion(11, Vector3.zero, muro, Quaternion.identity, Vector3.one, null);
		Assert.Single(ex.ExplosionesActivas);
		efecto.TiempoVida = 0.25f;
		EngineHost.Run(20);
		Assert.Empty(ex.ExplosionesActivas);
		Assert.True(efecto == null);
	}

	// underwater-camera: the main camera's underwater rig counts the eye as under water when the sea's surface is above
	// it (blur on), and out again when it rises above the surface.
	[Fact]
	public void UnderwaterCamera()
	{
		Inicio();
		var cam = Game.Find<CamaraUnderWaterPTW>();
		var agua = EnviromentPTW.Aguas._Mar.GetComponentInChildren<AguaMeshCollider>();
		// the sea's plane (scene art: the scene's mesh is a blank placeholder)
		var plano = GameObject.CreatePrimitive(PrimitiveType.Plane);
		var malla = agua.PlanoTransformada.GetComponent<MeshFilter>().sharedMesh;
		malla.vertices = plano.GetComponent<MeshFilter>().sharedMesh.vertices;
		malla.triangles = plano.GetComponent<MeshFilter>().sharedMesh.triangles;
		Object.DestroyImmediate(plano);
		agua.CrearMeshColliderPlano();
		cam.transform.position = new Vector3(0, -1, 0);
		EngineHost.Run(3);
		Assert.True(cam.DebajodelAgua);
		Assert.True(cam.GetComponent<LuxWater.LuxWater_UnderWaterBlur>().enabled);
		cam.transform.position = new Vector3(0, 2, 0);
		EngineHost.Run(3);
		Assert.False(cam.DebajodelAgua);
		Assert.False(cam.GetComponent<LuxWater.LuxWater_UnderWaterBlur>().enabled);
	}

	// camera-filter-stack: a photo's filter list takes filters of the types the canvas's filter camera offers (each with
	// its settings object), moves them up and down, and its XML gives the same list back (types, order, visibility).
	[Fact]
	public void CameraFilterStack()
	{
		Inicio();
		var camaras = SIX2D.Canvas2D.Camaras_Filtros_Fotos;
		Assert.True(camaras.Filtros.Count > 100);
		var filtros = new FiltrosMagicos();
		var gris = filtros.Add(camaras.DameTipo(camaras.toName("CameraFilterPack_Color_GrayScale")));
		var ondas = filtros.Add(FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type.CameraFilterPack_Distortion_Wave_Horizontal);
		Assert.IsType<CameraFilterPack_Color_GrayScale>(gris.ReflectFiltro.RootObject);
		filtros.Up(gris);
		Assert.Equal(new[] { ondas, gris }, filtros.Filtros_CameraFilterPack);
		filtros.Down(ondas);
		Assert.Equal(new[] { ondas, gris }, filtros.Filtros_CameraFilterPack);
		gris.Visible = false;
		var copia = new FiltrosMagicos();
		copia.FromXML(filtros.ToXML().ToString());
		Assert.Equal(new[] { ondas.Tipo, gris.Tipo }, copia.Filtros_CameraFilterPack.ConvertAll(f => f.Tipo));
		Assert.False(copia.Filtros_CameraFilterPack[1].Visible);
		ondas.Visible = false;
		Assert.False(filtros.FiltrosActivos());
	}

	// file-history: two saves of a scene move their cache files (scene and photo, one save time each) into the user's
	// history of that scene; the scene's history panel opens on the last save and steps back to the first. A file not in
	// the cache is not recorded.
	[Fact]
	public void FileHistoryPanel()
	{
		Inicio();
		string usuario = "h" + System.Guid.NewGuid().ToString("N").Substring(0, 8), escena = "77";
		string mm = HelperCache.CacheFolderPath("mm");
		System.IO.Directory.CreateDirectory(mm);
		var png = new Texture2D(4, 4).EncodeToPNG();
		var t1 = new System.DateTime(2026, 3, 1, 10, 0, 0);
		foreach (var (t, n, d) in new[] { (t1, "a", "primera"), (t1.AddHours(1), "b", "segunda") })
		{
			System.IO.File.WriteAllText(System.IO.Path.Combine(mm, n + ".sixmm"), "<x/>");
			System.IO.File.WriteAllBytes(System.IO.Path.Combine(mm, n + ".png"), png);
			Assert.True(HelperCache.CrearHistorialFicheroCache(d, t, TipoFileItemHistory.XML, n + ".sixmm", n + "_h.sixmm", usuario, escena));
			Assert.True(HelperCache.CrearHistorialFicheroCache(d, t, TipoFileItemHistory.Foto, n + ".png", n + "_h.png", usuario, escena));
		}
		Assert.False(HelperCache.CrearHistorialFicheroCache("x", t1, TipoFileItemHistory.XML, "no.sixmm", "no_h.sixmm", usuario, escena));
		Assert.True(FileHistory.Existe("FileHistory", usuario, escena));
		var panel = Game.Find<PanelHistoriaController>();
		panel.Init(usuario, escena, TipoFileHistory.FileHistory);
		Assert.Equal("2/2", panel.Count.text);
		Assert.Equal("segunda", panel.Descripcion.text);
		Assert.Equal(4, panel.Foto.texture.width);
		panel.Anterior_Click();
		Assert.Equal("1/2", panel.Count.text);
		Assert.Equal("primera", panel.Descripcion.text);
		Assert.False(panel.Anterior.interactable);
	}

	// song-bank: the open scene's song bank keeps one song per clip name (a new take of the same name replaces it), and its
	// XML keeps the songs something refers to (name, format, id) while listing the unused ones' files for removal.
	[Fact]
	public void SongBank()
	{
		Inicio();
		var banco = helperPTW.escena.BancoCanciones;
		string nombre = "voz" + System.Guid.NewGuid().ToString("N");
		banco.AddCancion(AudioClip.Create(nombre, 22050, 1, 22050, false), new byte[] { 1, 2, 3 }, "Mi voz");
		int n = banco.Count;
		banco.AddCancion(AudioClip.Create(nombre, 44100, 2, 44100, false), new byte[] { 4 }, "Mi voz");
		Assert.Equal(n, banco.Count);
		var cancion = banco.DameCancion(nombre);
		cancion.AddReferenciado("Altavoz");
		banco.AddCancion(AudioClip.Create(nombre + "b", 100, 1, 8000, false), null, "Sin usar");
		var borrar = new List<string>();
		string xml = banco.ToXML(borrar).ToString();
		Assert.Contains(nombre + "b", borrar);
		var copia = new BancoCancionesPTW();
		copia.FromXML(xml);
		var leida = copia.DameCancion(cancion.ID);
		Assert.Equal(nombre, leida.NombreInterno);
		Assert.Equal("Mi voz", leida.NombrePublico);
		Assert.Equal(44100, leida.frequency);
		Assert.Equal(2, leida.channels);
		Assert.Null(copia.DameCancion(nombre + "b"));
		// removed again from the open scene's bank (it outlives the test)
		banco.DelCancion(cancion.ID);
		banco.DelCancion(banco.DameCancion(nombre + "b").ID);
		Assert.Equal(n - 1, banco.Count);
		Assert.Null(banco.DameCancion(nombre));
	}

	// terrain-brush-size-panel: in the terrain editor's brush panel a maximum height typed below the minimum is raised to it
	// (both reach the brush's cutting planes); with "regular size" on, the volume brush takes the X extent on all three
	// axes and Y/Z are locked.
	[Fact]
	public void TerrainBrushSizePanel()
	{
		Inicio();
		var editor = Game.Find<VoxelandController>();
		var panel = editor.SizesVoxeland;
		panel.AlturaMinima.text = "10";
		panel.AlturaMaxima.text = "5";
		editor.PlanosdeCorteNumerosModificados_Event();
		Assert.Equal("10", panel.AlturaMaxima.text);
		Assert.Equal(new Vector2(10, 10), editor.voxeland.brush.PlanosAlturas);
		// the sliders' range (scene values)
		foreach (var s in new[] { panel.Size, panel.ExtentVectorPTW_X, panel.ExtentVectorPTW_Y, panel.ExtentVectorPTW_Z }) s.maxValue = 100;
		panel.RegularSize.isOn = true;
		panel.ExtentVectorPTW_X.value = 7;
		editor.ToBrush();
		Assert.Equal(new Vector3(7, 7, 7), editor.voxeland.brush.ExtentVectorPTW);
		Assert.False(panel.ExtentVectorPTW_Y.interactable);
		Assert.False(panel.ExtentVectorPTW_Z.interactable);
	}

	// rotation-gizmo-cube: the view cube's top face under the pointer (as UpdateTouch finds it) is named "Top"; a click on
	// the cube's picture turns the editor's camera to the top view, and the cube keeps the clicked face as selected.
	[Fact]
	public void RotationGizmoCube()
	{
		Inicio();
		var cubo = Game.Find<GizmoRotacionController>();
		var arriba = cubo.Gizmos[(int)GizmoRotacionTipo.Up];
		cubo.SeleccionarGizmo(arriba);
		Assert.Equal("Top", cubo.LabelGizmoRotation.text);
		var camara = helperPTW.CintaMain_MeshEditor.MoveCamaraOrtografica;
		GizmoRotacionTipo? llegada = null;
		camara.FinAnimacionCamaraMoveCamera_Event += g => llegada = g;
		cubo.GizmoScreen.OnPointerClick();
		Assert.True(EngineHost.RunUntil(() => llegada != null, 600));
		Assert.Equal(GizmoRotacionTipo.Up, llegada);
		Assert.True(Vector3.Distance(Vector3.down, camara.transform.forward) < 0.01f);
		Assert.Equal(GizmoRotacionTipo.Up, cubo.GizmoSeleccionadoClick);
		Assert.Equal("Top", cubo.LabelGizmoRotationSeleccionado.text);
	}

	// content-packs-wardrobe: the scene's content-pack registry takes each loaded pack once (a second one with the same id
	// is not added), lists them by sex for the wardrobe, forgets a removed one, and merges the skins of another registry
	// by name; a worn pack's record (owner pack, content, anchor point) comes back through its XML.
	[Fact]
	public void ContentPacksWardrobe()
	{
		Inicio();
		var registro = Game.Find<ContentPackManager_Controller>();
		ContentsPackPTW_Controller Pack(long id, ContentPackSex sexo)
		{
			var p = new GameObject("Pack" + id).AddComponent<ContentsPackPTW_Controller>();
			p.ContentsPackPTW = new ContentsPackPTW { IDContent = id, ContentPackSex = sexo };
			return p;
		}
		long id = System.DateTime.UtcNow.Ticks;
		var ropa = Pack(id, ContentPackSex.Male);
		var vestidos = Pack(id + 1, ContentPackSex.female);
		registro.AddContentPack(ropa);
		registro.AddContentPack(vestidos);
		registro.AddContentPack(Pack(id, ContentPackSex.Male));
		Assert.Single(registro.ContentsPack, p => p.ContentsPackPTW.IDContent == id);
		Assert.Same(registro.transform, ropa.transform.parent);
		Assert.Contains(ropa, registro.DameContentsPacksSexo(ContentPackSex.Male));
		Assert.DoesNotContain(vestidos, registro.DameContentsPacksSexo(ContentPackSex.Male));
		registro.DelContentPack(vestidos);
		Assert.DoesNotContain(vestidos, registro.ContentsPack);
		var otro = new GameObject("Pieles").AddComponent<ContentPackManager_Controller>();
		otro.MaterialesMorph.Add(new MaterialesMorph { Nombre = "Morena" + id, IDPielSelecionada = 7 });
		registro.AddSkins(otro);
		Assert.Equal(7, registro.DameIDSkin("Morena" + id));
		Assert.False(otro.enabled);
		var puesto = new ContentPackData(id, "Gorra", new AnchorPointProps_PTW { Name = "Cabeza", enabled = true });
		var leido = new ContentPackData();
		leido.FromXML(puesto.toXML(), registro);
		Assert.Equal(id, leido.IDContentPadre);
		Assert.Equal("Gorra", leido.IDContent);
		Assert.Equal("Cabeza", leido.AnchorPointPropsSeleccionado.Name);
		Assert.True(leido.AnchorPointPropsSeleccionado.enabled);
	}

	// asset-inventory: the terrain editor's asset inventory, emptied as a scene close does, shows a list of downloadable
	// assets as items with their names; a search hides the items whose name doesn't hold the text (any case) and a click
	// on an item tells the listener which asset was picked.
	[Fact]
	public void AssetInventory()
	{
		Inicio();
		var inventario = Game.Find<InventarioControllerSA>();
		var lista = new List<AssetInventarioSA>();
		foreach (var (id, nombre) in new[] { ("b1", "Pino"), ("b2", "Roca"), ("b3", "Pino alto") })
		{
			var a = new AssetInventarioSA();
			a.FromXML(new System.Text.StringBuilder("<IDBundle>" + id + "</IDBundle><AssetName>" + nombre + "</AssetName><IDAssetDB>" + id + "</IDAssetDB>"));
			lista.Add(a);
		}
		inventario.Dispose();
		inventario.Hide();
		inventario.Show(lista);
		Assert.True(EngineHost.RunUntil(() => inventario.Items.Count == 3 && inventario.Items[2].Caption.text == "Pino alto", 300));
		inventario.BuscarInput.text = "PINO";
		inventario.Buscar();
		Assert.True(inventario.Items[0].gameObject.activeSelf);
		Assert.False(inventario.Items[1].gameObject.activeSelf);
		Assert.True(inventario.Items[2].gameObject.activeSelf);
		AssetInventarioSA elegido = null;
		inventario.AssetInventarioSeleccionadoEvent += (a, t) => elegido = a;
		inventario.Items[2].AssetSeleccionado_Click();
		Assert.Equal("b3", elegido.AssetDB_Bundle_IDBundle);
		// closed again: it gives the keyboard back (InputPTW's active module is static)
		inventario.Hide();
		Assert.False(inventario.gameObject.activeSelf);
	}

	// canvas2d-editor: the 2D page takes two picture elements (numbered names, the newer one above); a move is undone, a
	// deleted element comes back with undo, and closing the page empties its element list.
	[Fact]
	public void Canvas2DEditor()
	{
		Inicio();
		var pagina = Game.Find<Canvas2DSIX>();
		// the page's element list is static (it outlives a scene): emptied first, with the photo bank, as closing a scene does
		pagina.Dispose();
		SIX2D.BancoFotos.Dispose();
		int n = Canvas2DController.Assets2D.Count;
		// the page's own add (the 2D editor's Add buttons go through it and then select the element)
		var a = ((Canvas2DController)pagina).AddAsset2D(TipoRect2DAsset.Image, "Image");
		var b = ((Canvas2DController)pagina).AddAsset2D(TipoRect2DAsset.Image, "Image");
		Assert.IsType<Asset2DFoto>(a);
		// their pictures, from the scene's photo bank
		foreach (var e in new[] { a, b })
		{
			var foto = SIX2D.BancoFotos.DameTexturaPTW(new Texture2D(8, 8), e.gameObject, e.IDAsset, "", true);
			foto.Name = "foto" + e.IDAsset + ".png";
			((Asset2DFoto)e).Foto = foto;
		}
		Assert.Equal(new[] { a, b }, Canvas2DController.Assets2D.GetRange(n, 2));
		Assert.Equal(new[] { "Image" + (n + 1), "Image" + (n + 2) }, new[] { a.Rect2DAssetData.Nombre, b.Rect2DAssetData.Nombre });
		Assert.True(b.Rect2DAssetData.ZOrder > a.Rect2DAssetData.ZOrder);
		pagina.AddUndo(b);
		b.Rect2DAssetData.PositionRelative = new Vector2(0.25f, 0.75f);
		pagina.Undo_Click(null, null);
		Assert.Equal(new Vector2(0.5f, 0.5f), b.Rect2DAssetData.PositionRelative);
		pagina.Delete(a);
		Assert.DoesNotContain(a, Canvas2DController.Assets2D);
		Assert.Contains(b, Canvas2DController.Assets2D);
		Assert.True(a.Delete);
		pagina.Undo_Click(null, null);
		Assert.False(a.Delete);
		pagina.Dispose();
		Assert.Empty(Canvas2DController.Assets2D);
	}

	// canvas2d-image-asset: a picture element with a shadow, a zoom and a grey filter is duplicated
	// through its data's XML: the copy shows the same picture with the same settings under a new id.
	[Fact]
	public void Canvas2DImageAsset()
	{
		Inicio();
		var pagina = Game.Find<Canvas2DSIX>();
		pagina.Dispose();
		SIX2D.BancoFotos.Dispose();
		var foto = (Asset2DFoto)((Canvas2DController)pagina).AddAsset2D(TipoRect2DAsset.Image, "Image");
		var imagen = SIX2D.BancoFotos.DameTexturaPTW(new Texture2D(8, 8), foto.gameObject, foto.IDAsset, "", true);
		imagen.Name = "cuadro" + foto.IDAsset + ".png";
		foto.Foto = imagen;
		var datos = (Asset2DFotoData)foto.Rect2DAssetData;
		datos.Shadowenabled = true;
		datos.ShadoweffectDistance = new Vector2(3, 4);
		datos.Zoom = 0.5f;
		datos.FiltrosMagicos.Add(FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type.CameraFilterPack_Color_GrayScale);
		var copia = (Asset2DFoto)pagina.Clone(foto);
		var leidos = (Asset2DFotoData)copia.Rect2DAssetData;
		Assert.NotEqual(foto.IDAsset, copia.IDAsset);
		Assert.Same(imagen, copia.Foto);
		Assert.True(leidos.Shadowenabled);
		Assert.Equal(new Vector2(3, 4), leidos.ShadoweffectDistance);
		Assert.Equal(0.5f, leidos.Zoom, 3);
		Assert.Equal(FiltrosCameraHelperPTW.FiltrosCamaraPTW_Type.CameraFilterPack_Color_GrayScale, Assert.Single(leidos.FiltrosMagicos.Filtros_CameraFilterPack).Tipo);
		pagina.Dispose();
	}

	// airplane-path: while the path plays, the roll key starts a barrel roll driven frame by frame by the path's holder,
	// turning the plane round its axis.
	[Fact]
	public void AirplaneBarrelRoll()
	{
		Inicio();
		var path = new AirplanePathPTW { Playing = true };
		var roll = new PathBarrelRoll();
		roll.Start(path);
		EngineHost.PressKey(KeyCode.B);
		EngineHost.Run(1);
		roll.Update();
		EngineHost.Run(1);
		roll.Update();
		Assert.True(path.RollOffset > 0f);
	}
}
