/*
 * Gathers the zones under this object for one mob type, initializes them with that type, sums
 * their limits and lists the ones that are not full.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public class ZonesController : MonoBehaviour {

	List<Zone> LZones;

	public TypeFauna typeMobs;

	public void Init()
	{
		LZones = GetComponentsInChildren<Zone>().ToList();

		foreach(Zone zone in LZones)
			zone.Init(typeMobs);
	}

	public int MaxCount
	{
		get{
			return LZones.Sum(x => x.MaxMobs);
		}
	}

	public void RefreshActiveZones(Transform player)
	{

		foreach(Zone zone in LZones)
		{
			zone.RefreshActive(player);
		}
	}

	public List<Zone> GetNeedingInMobZones()
	{
		// Builds a new list on each call.
		return LZones.Where(x => !x.IsFullZone()).ToList();
	}
}
