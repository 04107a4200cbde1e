/*
 * Runs one hand rig that holds weapons: drawing, putting away, firing, and aim spread that grows
 * with rapid fire. GetWeapon picks the WeaponObject for a type and enables the rig. GetWeaponEnd
 * finishes a draw by allowing fire, and DeactivateEnd finishes a put-away by hiding the model;
 * both notify listeners. A shot runs AddShoot, then OneShootEnd, which launches the bullet and
 * allows fire again after FireDelay. AddShoot raises the NowNumberBullet and NowCollingTime
 * counters, and FixedUpdate lowers them while firing is allowed and scales AIM from them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class HandWithGun : MonoBehaviour
{
    public bool IsOneHand;
    public bool IsActiveHand;
    public System.Action EndAnimationStep;
    public Animator anim;
    public List<WeaponObject> LWeapons;
    public WeaponObject ActiveWeapon;

    public bool IsCanShootNow;
    float NowCollingTime;
    float NowNumberBullet;

    public Transform AIM;
    public Transform TransformPlayer;


    public System.Action<HandWithGun> PutChangeEvent;

    BaseBullet ActiveBulet;



    public void Init()
    {
        anim.Stop();
        anim.enabled = false;
        gameObject.SetActive(false);
    }

    public bool GetWeapon(TypeWeapon typeweapon)
    {
        // The first entry of the matching type wins; the hand counts as active only if that entry
        // has a weapon model.
        WeaponObject weapobject = LWeapons.Find(x => x.typeWeapon == typeweapon);
        IsActiveHand = weapobject != null && weapobject.weapon != null;

        if (IsActiveHand)
        {
            gameObject.SetActive(IsActiveHand);

            ActiveWeapon = weapobject;

            anim.enabled = IsActiveHand;

            weapobject.weapon.gameObject.SetActive(IsActiveHand);
            anim.Rebind();
            anim.SetFloat("SpeedFire", ActiveWeapon.SpeedFire);

            // Firing stays blocked until GetWeaponEnd runs, and the spread counters start again
            // from zero.
            IsCanShootNow = false;
            NowCollingTime = 0;
            NowNumberBullet = 0;
        }

        return IsActiveHand;
    }
    public void GetWeaponEnd()
    {
        IsCanShootNow = true;
        anim.SetInteger("FireShootCount", 0);
        if (PutChangeEvent != null)
            PutChangeEvent(this);

    }

    public void PutWeapon()
    {
        NowCollingTime = 0;
        NowNumberBullet = 0;
        IsCanShootNow = false;
        anim.SetInteger("FireShootCount", 0);
        anim.SetTrigger("Deactivate");

    }


    public void GetUpWeapon()
    {
        IsActiveHand = true;
        anim.enabled = true;
        ActiveWeapon.weapon.gameObject.SetActive(true);
        anim.SetTrigger("Activate");
    }

    public void Walk(bool value)
    {
        anim.SetBool("Walk", value);
    }

    public void DeactivateEnd()
    {
        IsActiveHand = true;
        anim.enabled = false;
        ActiveWeapon.weapon.gameObject.SetActive(false);

        if (EndAnimationStep != null)
            EndAnimationStep();
        if (PutChangeEvent != null)
            PutChangeEvent(this);

    }


    public void AddShoot(BaseBullet bullet)
    {
        ActiveBulet = bullet;
        IsCanShootNow = false;
        anim.SetInteger("FireShootCount", 1);



        if (bullet != null)
        {
            // Each real shot adds one to the count, capped at ErrorMaxBulletCount; cooling is the
            // count times min/max of ErrorMaxBulletCount and CoolingTime. With 10 and 2, three
            // shots give 3 × 0.2 = 0.6.
            NowNumberBullet = Mathf.Clamp(NowNumberBullet + 1, 0, ActiveWeapon.ErrorMaxBulletCount);
            NowCollingTime = Mathf.Clamp(NowNumberBullet * (Mathf.Min(ActiveWeapon.ErrorMaxBulletCount, ActiveWeapon.CoolingTime) / Mathf.Max(ActiveWeapon.ErrorMaxBulletCount, ActiveWeapon.CoolingTime)), 0, ActiveWeapon.CoolingTime);
        }



    }

    public void OneShootEnd()
    {
        anim.SetInteger("FireShootCount", 0);


        if (ActiveBulet != null)
        {
            StartShowBullet(TransformPlayer);
        }


        // Runs after every shot, empty or not, so fire stays blocked for FireDelay seconds.
        StartCoroutine(WaitDelayTime());

    }

    void StartShowBullet(Transform source)
    {
        if (ActiveWeapon.PrefabBullet != null)
        {
            BulletInfo bulletInfo = new BulletInfo();
            // Spread grows with the shot count: ErrorTarget 0.05 at 3 of 10 shots gives a random
            // offset of up to ±0.015 viewport units around the screen centre.
            float errortarget = ActiveWeapon.ErrorMaxBulletCount == 0 ? 0 : ActiveWeapon.ErrorTarget * (NowNumberBullet / ActiveWeapon.ErrorMaxBulletCount);
            var ray = Camera.main.ViewportPointToRay(new Vector2(0.5f, 0.5f) + new Vector2(UnityEngine.Random.Range(-errortarget, errortarget), UnityEngine.Random.Range(-errortarget, errortarget)));
            bulletInfo.parent = ActiveWeapon.weapon.transform;
            bulletInfo.StartFlyBulletPosition = ray.origin;
            bulletInfo.Direction = ray.direction;
            // The hit ray starts at the camera, while the visible bullet starts at the muzzle
            // transform.
            bulletInfo.StartBulletPosition = ActiveWeapon.StartBulletPosition.position;

            ActiveBulet.StartShow(bulletInfo, source);

        }


    }

    IEnumerator WaitDelayTime()
    {
        yield return new WaitForSeconds(ActiveWeapon.FireDelay);
        IsCanShootNow = true;
    }

    private void FixedUpdate()
    {
        // Crosshair scale goes from 1 to 2 as cooling rises; cooling 0.6 of a CoolingTime of 2
        // gives a scale of 1.3.
        if (ActiveWeapon.CoolingTime != 0)
            AIM.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 2, NowCollingTime / ActiveWeapon.CoolingTime);
        else
            AIM.localScale = Vector3.one;
        if (IsCanShootNow)
        {
            // Converts the count to cooling, subtracts one step, then converts back. With 10 and 2
            // and a step of 0.02, cooling goes from 0.6 to 0.58 and the count from 3 to 2.9.
            NowCollingTime = Mathf.Clamp(NowNumberBullet * (Mathf.Min(ActiveWeapon.ErrorMaxBulletCount, ActiveWeapon.CoolingTime) / Mathf.Max(ActiveWeapon.ErrorMaxBulletCount, ActiveWeapon.CoolingTime)) - Time.deltaTime, 0, ActiveWeapon.CoolingTime);
            NowNumberBullet = Mathf.Clamp(NowCollingTime * (Mathf.Max(ActiveWeapon.ErrorMaxBulletCount, ActiveWeapon.CoolingTime) / Mathf.Min(ActiveWeapon.ErrorMaxBulletCount, ActiveWeapon.CoolingTime)), 0, ActiveWeapon.ErrorMaxBulletCount);

        }
    }

}
