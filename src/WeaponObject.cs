/*
 * Serializable settings for one weapon of a hand: model, muzzle, bullet prefab, spread, cooling
 * and fire timing.
 */
using UnityEngine;
[System.Serializable]
public class WeaponObject
{
    public TypeWeapon typeWeapon;
    public Weapon weapon;
    public Transform StartBulletPosition;
    public GameObject PrefabBullet;
    public float ErrorTarget;
    public float ErrorMaxBulletCount;
    public float CoolingTime;
    public float SpeedFire = 0.2f;
    public float FireDelay = 1f;
}
