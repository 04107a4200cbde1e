/*
 * Keeps reusable pools of simple and shotgun bullets and hands them out by weapon type, while
 * rocket bullets are instantiated fresh each time. Init must run before GetBullet, since it
 * creates the pool lists, the parent objects, the first batches and the active list. Each pooled
 * bullet is subscribed to BulletEndFlyHandler when it is generated, so ending its flight puts it
 * back into its pool, inactive, under its parent. GetBullet also subscribes ShootEnd and tracks
 * the bullet in activeBullets, and WeaponChanged force-ends every tracked bullet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletController : MonoBehaviour{
	private List<BaseBullet> SimpleBullets;
	private List<BaseBullet> ShotgunBullets;

	private GameObject simpleBulletParent;
	private GameObject shotgunBulletParent;

	public GameObject SimpleBulletPrefab;
	public int SimpleBulletCount;

	public GameObject ShotgunBulletPrefab;
	public int ShotgunBulletCount;

	public GameObject RocketBulletPrefab;
	public int RocketBulletCount;
	public void Init(){
		SimpleBullets = new List<BaseBullet>();
		ShotgunBullets = new List<BaseBullet>();
		simpleBulletParent = new GameObject("SimpleBulletParent");
		simpleBulletParent.transform.SetParent(transform);
		GenerateSimpleBullet();
		shotgunBulletParent = new GameObject("ShotgunBulletParent");
		shotgunBulletParent.transform.SetParent(transform);
		GenerateShotgunBullet();

		activeBullets = new List<BaseBullet>();
	}
	/// <summary>
	/// The type checks run in order, and a bullet matching none of the three types is left
	/// untouched. Rockets are destroyed rather than pooled.
	/// </summary>
	public void BulletEndFlyHandler(BaseBullet bullet){
		if (bullet is SimpleBullet){
			SimpleBullets.Add(bullet);
			bullet.gameObject.SetActive(false);
			bullet.transform.SetParent(simpleBulletParent.transform);
		}else if(bullet is ShotgunBullet){
			ShotgunBullets.Add(bullet);
			bullet.gameObject.SetActive(false);
			bullet.transform.SetParent(shotgunBulletParent.transform);
		}else if (bullet is RocketBullet){
			bullet.gameObject.SetActive(false);
			Destroy(bullet.gameObject);
		}
		
	}
	/// <summary>
	/// Takes the first free bullet of the matching pool and refills the pool by a whole batch when
	/// it is empty. For example, with SimpleBulletCount 20 and none free, 20 are made and one is
	/// handed out, leaving 19. A rocket returns early and inactive, without being tracked,
	/// reparented or subscribed to ShootEnd.
	/// </summary>
	public BaseBullet GetBullet(TypeWeapon weapon, Transform newparent){
		var classBullet = GetClassBullet(weapon);
		BaseBullet needObj = null;
		if (object.Equals(classBullet, typeof(SimpleBullet))){
			if (SimpleBullets.Count == 0){
				GenerateSimpleBullet();
			}
			needObj = SimpleBullets[0];
			SimpleBullets.RemoveAt(0);
		}else if (object.Equals(classBullet, typeof(ShotgunBullet))){
			if (ShotgunBullets.Count == 0){
				GenerateShotgunBullet();
			}
			needObj = ShotgunBullets[0];
			ShotgunBullets.RemoveAt(0);
		}else if (object.Equals(classBullet, typeof(RocketBullet))){
			var newObj = Instantiate(RocketBulletPrefab).GetComponent<BaseBullet>();
			newObj.gameObject.SetActive(false);
			newObj.SetDefault();
			return newObj;
		}
		needObj.BulletFlyEndEvent += ShootEnd;
		activeBullets.Add(needObj);
		needObj.transform.SetParent(newparent);
		return needObj;

	}

	/// <summary>
	/// Every weapon other than Shotgun and Rocket maps to SimpleBullet, including values that are
	/// not listed.
	/// </summary>
	private Type GetClassBullet(TypeWeapon weapon){
		Type res;
		switch (weapon){
				case TypeWeapon.Pistol:
				case TypeWeapon.Skorpion:
				case TypeWeapon.Ak47:
				case TypeWeapon.M16:
				case TypeWeapon.UMP45:
				res = typeof(SimpleBullet);
				break;
				case TypeWeapon.Shotgun:
				res = typeof(ShotgunBullet);
				break;
				case TypeWeapon.Rocket:
				res = typeof(RocketBullet);
				break;
			default:
				res = typeof(SimpleBullet);
				break;
		}
		return res;
	}

	/// <summary>
	/// Each bullet made here is subscribed to BulletEndFlyHandler, which is what routes it back
	/// into SimpleBullets after each flight.
	/// </summary>
	void GenerateSimpleBullet(){
		for (int a = 0; a < SimpleBulletCount;a++){
			var obj = Instantiate(SimpleBulletPrefab).GetComponent<BaseBullet>();
			obj.transform.SetParent(simpleBulletParent.transform);
			obj.gameObject.SetActive(false);
			SimpleBullets.Add(obj);
			obj.BulletFlyEndEvent += BulletEndFlyHandler;
		}
	}
	void GenerateShotgunBullet(){
		for (int a = 0; a < ShotgunBulletCount;a++){
			var obj = Instantiate(ShotgunBulletPrefab).GetComponent<BaseBullet>();
			obj.transform.SetParent(shotgunBulletParent.transform);
			obj.gameObject.SetActive(false);
			ShotgunBullets.Add(obj);
			obj.BulletFlyEndEvent += BulletEndFlyHandler;
		}
	}
	void GenerateRocketBullet(){
		for (int a = 0; a < RocketBulletCount;a++){
			var obj = Instantiate(RocketBulletPrefab).GetComponent<BaseBullet>();
			obj.gameObject.SetActive(false);
		}
	}
	private List<BaseBullet> activeBullets;
	/// <summary>
	/// ShootEnd is unsubscribed before HardEndFly because the raised event would otherwise remove
	/// items from activeBullets while the foreach is walking it. The list is cleared only after the
	/// loop. Pooled bullets still return to their pool through BulletEndFlyHandler.
	/// </summary>
	public void WeaponChanged(){
		foreach (var activeBullet in activeBullets){
			activeBullet.BulletFlyEndEvent -= ShootEnd;
			activeBullet.HardEndFly();
		}
		activeBullets.Clear();
	}
	/// <summary>
	/// Runs from the same event as BulletEndFlyHandler and only stops tracking the bullet.
	/// </summary>
	public void ShootEnd(BaseBullet bullet){
		bullet.BulletFlyEndEvent -= ShootEnd;
		activeBullets.Remove(bullet);
	}
}
