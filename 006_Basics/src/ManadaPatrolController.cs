/*
 * MonoBehaviour that keeps the list of Spawn components and updates each one every frame with the
 * shared slot percentage. It forwards asset and name lookups from spawns to whoever subscribes to
 * its DameAsset and DameAssetName events. AddSpawn both lists a spawn and hooks its lookup events
 * here, while AddSpaw only lists it. Requests to add an asset go to AddAssetElement, and an error
 * is logged when nothing is subscribed.
 */
using System.Collections.Generic;
using FIMSpace.Basics;
using PorralCore;
using UnityEngine;

public class ManadaPatrolController : MonoBehaviour
{
	public delegate GameObject DameAssetDelegado(long IDAsset, Spawn Spawn);

	public delegate string DameAssetNameDelegado(long IDAsset, Spawn Spawn);

	public delegate void SpawnDelegate(Spawn spawn);

	public List<Spawn> Spawns = new List<Spawn>();

	/// <summary>
	/// Passed to every spawn's UpdatePTW on each frame.
	/// </summary>
	public float PorcentajeSlot = 1f;

	public event DameAssetDelegado DameAsset;

	public event DameAssetNameDelegado DameAssetName;

	public event SpawnDelegate AddAssetElement;

	private void Awake()
	{
		ManadaPatrol.Controller = this;
	}

	public void UpdateSpeed(Spawn spawn, Vector2 Speed, Vector2 SpeedTraslation, Vector2 SpeedGeneral)
	{
		// Finds the spawn only if it is registered; otherwise the result is null and the call does
		// nothing.
		Spawn spawn2 = Spawns.Find((Spawn q) => q == spawn);
		if ((bool)spawn2)
		{
			spawn2.UpdateSpeed(Speed, SpeedTraslation, SpeedGeneral);
		}
	}

	public void UpdateOffsetCheckPoint(Spawn spawn, Vector2 Offset)
	{
		Spawn spawn2 = Spawns.Find((Spawn q) => q == spawn);
		if ((bool)spawn2)
		{
			spawn2.UpdateOffsetCheckPoint(Offset);
		}
	}

	public void AddSpaw(Spawn Spawn)
	{
		if (!Spawns.Contains(Spawn))
		{
			Spawns.Add(Spawn);
		}
	}

	private void Update()
	{
		int count = Spawns.Count;
		for (int i = 0; i < count; i++)
		{
			Spawns[i].UpdatePTW(PorcentajeSlot);
		}
	}

	public void Dispose()
	{
		int count = Spawns.Count;
		for (int i = 0; i < count; i++)
		{
			// Every spawn is disposed before any is destroyed, then the list is emptied.
			Spawns[i].Dispose();
		}
		count = Spawns.Count;
		for (int j = 0; j < count; j++)
		{
			Object.DestroyImmediate(Spawns[j]);
		}
		Spawns.Clear();
	}

	internal void AddSpawn(Spawn Spawn)
	{
		if (!Spawns.Contains(Spawn))
		{
			Spawns.Add(Spawn);
			Spawn.DameAsset += Spawn_DameAsset;
			Spawn.DameAssetName += Spawn_DameAssetName;
		}
	}

	private string Spawn_DameAssetName(long IDAsset, Spawn Spawn)
	{
		// Returns null when no handler is subscribed.
		return this.DameAssetName?.Invoke(IDAsset, Spawn);
	}

	private GameObject Spawn_DameAsset(long IDAsset, Spawn Spawn)
	{
		return this.DameAsset?.Invoke(IDAsset, Spawn);
	}

	internal void AddAsset(Spawn spawn)
	{
		if (this.AddAssetElement != null)
		{
			this.AddAssetElement(spawn);
		}
		else
		{
			DebugPTW.LogError("Debes definir el evento AddAssetElement de ManadaPatrolController!!! ");
		}
	}
}
