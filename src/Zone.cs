/*
 * Manages a mob area made of child colliders. It records their world bounds once and derives a
 * center and radius from them. It places new mobs, hands them random walk points and counts live
 * mobs against MaxMobs. RefreshActive switches the area on within RadiusZone + 55 of its center
 * and keeps it on while any mob is fighting.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Zone : MonoBehaviour {

	List<Bounds> CollidersZone;
	List<BaseEnemy> MobsInZone;
	public int MaxMobs;
	public int NowMobs;

	float RadiusZone;
	Vector3 CenterZone;

	[HideInInspector]
	public TypeFauna typeFauna;

	public void Init(TypeFauna Typefauna)
	{
		this.typeFauna = Typefauna;

		MobsInZone = new List<BaseEnemy>();

		// Bounds are copied at Init, so moving colliders later changes nothing; at least one
		// collider is needed, or the Min and Max calls below throw.
		CollidersZone = GetComponentsInChildren<Collider>().Select(x => x.bounds).ToList();

		CalculateRadiusZone();
	}

	public Bounds GetRandomBounds()
	{
		return CollidersZone[Random.Range(0, CollidersZone.Count)];
	}

	public void CalculateRadiusZone()
	{
		CenterZone = new Vector3((CollidersZone.Min(x => x.center.x) + CollidersZone.Max(x => x.center.x))/2, (CollidersZone.Min(x => x.center.y) + CollidersZone.Max(x => x.center.y))/2, (CollidersZone.Min(x => x.center.z) + CollidersZone.Max(x => x.center.z))/2);

		float maxX = CollidersZone.Max(x => x.max.x);
		float maxZ = CollidersZone.Max(x => x.max.z);

		// Horizontal radius to the far corner. Example: two colliders with centers at x 0 and x
		// 10, extent 5 and z 0 give a center x of 5, a corner at (15, 5) and a radius of about
		// 11.2.
		RadiusZone = Vector3.Distance(CenterZone, new Vector3(maxX, CenterZone.y, maxZ));
	}

	public void RefreshActive(Transform player)
	{
		if(HasActiveMobs() && this.gameObject.activeSelf)
			return;

		bool prevActive = this.gameObject.activeSelf;

		this.gameObject.SetActive(Vector3.Distance(player.position, CenterZone) < RadiusZone + 55);

		// A zone that stays inactive leaves its mobs alone; otherwise every mob is told the
		// current state.
		if(prevActive == this.gameObject.activeSelf && ! this.gameObject.activeSelf)
			return;

		foreach(BaseEnemy mob in MobsInZone)
			mob.ChangeActivity(this.gameObject.activeSelf);
	}

	public bool HasActiveMobs()
	{
		foreach(BaseEnemy mob in MobsInZone)
			if(mob.IsActiveMob)
				return true;
		return false;
	}

	public void AddMobToZone(BaseEnemy enemy)
	{
		MobsInZone.Add(enemy);
		enemy.GetPointToWalk = GetPointToWalk;
		enemy.IdieEvent += OnMobDieHandler;

		Vector3 vecToSpawn = GetPointToWalk();
		// Spawns 5 units above the walk height, at CenterZone.y + 8.
		vecToSpawn = vecToSpawn.SetY(vecToSpawn.y + 5);
		enemy.transform.position = vecToSpawn;

		this.NowMobs++;
	}

	public void OnMobDieHandler(IBattleUnit enemyBattle)
	{
		BaseEnemy enemy = enemyBattle.GetTranform().GetComponent<BaseEnemy>();

		this.MobsInZone.Remove(enemy);
		enemy.IdieEvent -= OnMobDieHandler;

		this.NowMobs--;
	}

	public bool IsFullZone()
	{
		return this.MaxMobs - NowMobs == 0;
	}

	public Vector3 GetPointToWalk()
	{
		Bounds bounds = GetRandomBounds();
		// Each collider is equally likely to be picked, whatever its size.
		return new Vector3(Random.Range(bounds.min.x, bounds.max.x), CenterZone.y + 3, Random.Range(bounds.min.z, bounds.max.z));
	}
}
