/*
 * Every two seconds of game time, refreshes the four zone groups against the player's position and
 * republishes the list of zones that are below their mob limit. Init must run first, because it
 * creates that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MobZonesController : MonoBehaviour {

	public System.Action<List<Zone>> RefreshedActiveZonesEvent;
	/// <summary>
	/// A single list instance that is cleared and refilled on each refresh;
	/// RefreshedActiveZonesEvent subscribers receive this same object every time.
	/// </summary>
	public List<Zone> LNeedingInMobZones;

	public ZonesController bigSpiderZones;
	public ZonesController smallSpiderZones;
	public ZonesController zombieZones;
	public ZonesController futureSoldierZones;

	public Transform player;

	/// <summary>
	/// Starting at -3 makes the first FixedUpdate refresh at once, because 0 - (-3) = 3 is greater
	/// than 2.
	/// </summary>
	float timewaitrefresh = -3;

	public void Init()
	{
		this.bigSpiderZones.Init();
		this.smallSpiderZones.Init();
		this.zombieZones.Init();
		this.futureSoldierZones.Init();

		LNeedingInMobZones = new List<Zone>();
	}

	public int GetMaxCountMob(TypeFauna type)
	{
		switch(type)
		{
		case TypeFauna.SmallSpider:
			return this.smallSpiderZones.MaxCount;
		// Soldier has no group of its own and reports the zombie limit; types not listed give 0.
		case TypeFauna.Soldier:
		case TypeFauna.Zombie:
			return this.zombieZones.MaxCount;
		case TypeFauna.FutureSoldier:
			return this.futureSoldierZones.MaxCount;
		case TypeFauna.BigSpider:
			return this.bigSpiderZones.MaxCount;
		}
		return 0;
	}

	public void FixedUpdate()
	{
		if(Time.time - timewaitrefresh > 2)
		{
			timewaitrefresh = Time.time;

			RefreshZone();
			RefreshNeedingInMobZones();

			if(RefreshedActiveZonesEvent != null)
				RefreshedActiveZonesEvent(LNeedingInMobZones);
		}
	}

	public void RefreshZone()
	{
		this.bigSpiderZones.RefreshActiveZones(player);
		this.smallSpiderZones.RefreshActiveZones(player);
		this.zombieZones.RefreshActiveZones(player);
		this.futureSoldierZones.RefreshActiveZones(player);
	}

	public void RefreshNeedingInMobZones()
	{
		LNeedingInMobZones.Clear();
		LNeedingInMobZones.AddRange(bigSpiderZones.GetNeedingInMobZones());
		LNeedingInMobZones.AddRange(smallSpiderZones.GetNeedingInMobZones());
		LNeedingInMobZones.AddRange(zombieZones.GetNeedingInMobZones());
		LNeedingInMobZones.AddRange(futureSoldierZones.GetNeedingInMobZones());
	}

}
