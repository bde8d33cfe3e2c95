/*
 * Holds the settings for one spawn area (asset IDs, a grid of copies, spacing, random ranges and
 * timing values) and copies them to and from an attached Spawn component. Both constructors first
 * fill defaults through init. The constructor that takes a component then attaches it and pushes
 * the values into it through ToMono. FromMono copies values back from the component with CopyTo,
 * then rewrites the x and y of three vectors from the component's x and z. SpawnItem records one
 * placement and whether it has been used.
 */
using System;
using System.Collections.Generic;
using PorralCore;
using UnityEngine;

namespace FIMSpace.Basics
{
	public class SpawnItem
	{
		public Vector3 position = default(Vector3);
		public Quaternion rotation = default(Quaternion);
		public Vector3 localScale = default(Vector3);

		public bool Usado = false;
	}

	public class SpawnData
	{
		public string Nombre;
		public int Seed;

		public MapShape mapShape;
		public int VecinosIndex;

		public List<long> IDAssets;
		public long IDFollowAsset;

		public bool RandomInitialPosition;

		[Tooltip("How many copies in which axis")]
		public Vector3 DuplicatesCount;
		[Tooltip("How far from each other should be created copies")]
		public Vector3 Offsets;

		public Vector3 Randomize;
		public Vector2 RandomRotate;
		public Vector2 RandomScale;
		public Vector2 OffsetCheckPoint;
		public Vector2 TiempoEspera;


		[Tooltip("If you want raycast from up and put objects for example on terrain")]
		public bool PlaceOnGround;

		public Vector2 tiempoentrespawn;

		public Vector2 PorcentajeElementosporSpawn;


		[PTWXML_HideField]
		public Spawn Mono;

		public SpawnData()
		{
			init();
		}

		public SpawnData(Spawn Spawn)
		{
			init();
			SetMono(Spawn);
		}

		public void SetMono(Spawn Spawn)
		{
			this.Mono = Spawn;
			ToMono();
		}

		public void init()
		{
			// The seed comes from the frame counter, so instances built in different frames get
			// different seeds, while two built in the same frame share one.
			this.Seed = Time.frameCount;

			this.Nombre = "Spawn";
			this.mapShape = MapShape.Rectangle;
			this.VecinosIndex = 0;
			this.IDAssets = new List<long>();
			this.RandomInitialPosition = false;
			// The default is a 10 by 1 by 10 grid of copies, spaced one unit apart on x and z (see
			// Offsets below), for 100 copies in all.
			this.DuplicatesCount = new Vector3(10, 1, 10);
			this.Offsets = new Vector3(1, 0, 1);
			this.Randomize = new Vector3(0, 0, 0);
			this.RandomRotate = new Vector2(0f, 0f);
			this.RandomScale = new Vector2(1f, 1f);
			this.OffsetCheckPoint = Vector2.zero;
			this.TiempoEspera = Vector2.zero;
			this.PlaceOnGround = true;
			this.tiempoentrespawn = Vector2.zero;
			// Both ends of the percentage range start at 100.
			this.PorcentajeElementosporSpawn = Vector2.one * 100;
			this.IDFollowAsset = -1;
		}

		public void ToMono()
		{
			if (this.Mono != null)
			{
				// Pushes every value into the component; with no component attached, only an error
				// is logged and nothing is copied.
				objectExtensions.CopyTo(this, this.Mono);
			}
			else
			{
				DebugPTW.logError("SpawnData si Spawn Mono asociado!!!");
			}
		}

		public void FromMono()
		{
			if (Mono != null)
			{
				Mono.CopyTo(this);
				// The component's x and z are packed into this object's x and y. For example, a
				// component DuplicatesCount of (4, 1, 6) gives x = 4 and y = 6 here, and z keeps
				// whatever CopyTo left.
				this.DuplicatesCount.x = Mono.DuplicatesCount.x;
				this.DuplicatesCount.y = Mono.DuplicatesCount.z;
				this.Offsets.x = Mono.Offsets.x;
				this.Offsets.y = Mono.Offsets.z;
				this.Randomize.x = Mono.Randomize.x;
				this.Randomize.y = Mono.Randomize.z;
			}
			else
			{
				DebugPTW.logError("SpawnData si Spawn Mono asociado!!!");
			}
		}

	}
}
