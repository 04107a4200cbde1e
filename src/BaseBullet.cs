/*
 * Base for pooled bullets: StartShow activates the object, stores the flight data and source, then
 * calls the overridable SetDefault, while HardEndFly resets the bullet and raises
 * BulletFlyEndEvent so its owners can take it back.
 */
using System;
using UnityEngine;

public class BaseBullet : MonoBehaviour {
	public Action<BaseBullet> BulletFlyEndEvent;
	protected BulletInfo bulletInfo;
	protected Transform Source;
	public virtual void StartShow(BulletInfo bulletinfo, Transform source){
		gameObject.SetActive(true);
		bulletInfo = bulletinfo;
		Source = source;
		SetDefault();
	}
	public void HardEndFly() {
		SetDefault();
		if (BulletFlyEndEvent!=null){
			BulletFlyEndEvent(this);
		}
	}
	public virtual void SetDefault(){}
}
public class BulletInfo{
	public Vector3 StartBulletPosition;
	public Vector3 StartFlyBulletPosition;
	public Vector3 Direction;
	public Transform parent;
}
