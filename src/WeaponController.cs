/*
 * Chooses and switches weapons between a one-hand rig and a two-hand rig and passes shots on to
 * the active one. A switch from the backpack puts the shown weapon away first. When that ends,
 * EndPutActiveWeapon draws the queued NextActiveWeapon and tells the bullet controller. Tags and
 * TypeWeapon are converted into each other by member name.
 */
using System;
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public HandWithGun OneHand;
    public HandWithGun TwoHands;

    public TypeWeapon ActiveWeapon;
    public TypeWeapon NextActiveWeapon;

    public BulletController bulletController;

    public void Init()
    {
        ActiveWeapon = TypeWeapon.None;
        NextActiveWeapon = TypeWeapon.None;
        bulletController.Init();
        OneHand.Init();
        TwoHands.Init();
    }


    public bool GetOutWeapon(TypeWeapon typeweapon)
    {
        ActiveWeapon = typeweapon;
        // The single | runs GetWeapon on both hands, so each hand sets IsActiveHand for the new
        // type.
        if (OneHand.GetWeapon(typeweapon) | TwoHands.GetWeapon(typeweapon))
        {
            ActiveWeapon = typeweapon;
            return true;
        }

        return false;
    }

    public void StartPutActiveWeapon()
    {
        // Subscribed before PutWeapon, so the hand's end-of-put-away callback reaches
        // EndPutActiveWeapon.
        ActiveHand.EndAnimationStep += EndPutActiveWeapon;
        ActiveHand.PutWeapon();
    }

    public void EndPutActiveWeapon()
    {
        ActiveHand.EndAnimationStep -= EndPutActiveWeapon;
        if (NextActiveWeapon != TypeWeapon.None)
        {
            GetOutWeapon(NextActiveWeapon);
            NextActiveWeapon = TypeWeapon.None;
        }

        bulletController.WeaponChanged();
    }

    public void GetOutWeaponFromBackPack(Tags type)
    {
        NextActiveWeapon = ConvertTagsToTypeWeapon(type);

        if (OneHand.gameObject.activeInHierarchy | TwoHands.gameObject.activeInHierarchy)
        {
            StartPutActiveWeapon();
        }
        else
        {
            GetOutWeapon(NextActiveWeapon);
        }
    }

    public bool ThisWeaponIsActive(Tags type)
    {
        if (ActiveWeapon == TypeWeapon.None)
            return false;

        return ActiveWeapon == ConvertTagsToTypeWeapon(type);
    }

    public void PlayerIsWalking(bool value)
    {
        ActiveHand.Walk(value);
    }

    public void Shoot()
    {
        if (ActiveHand.IsActiveHand && ActiveHand.IsCanShootNow)
        {
            BaseBullet bullet = bulletController.GetBullet(ActiveWeapon, ActiveHand.ActiveWeapon.weapon.transform);
            ActiveHand.AddShoot(bullet);
        }
    }

    public void ShootEmpty()
    {
        if (ActiveHand.IsActiveHand && ActiveHand.IsCanShootNow)
        {
            ActiveHand.AddShoot(null);
        }
    }

    public HandWithGun ActiveHand
    {
        get
        {
            // OneHand wins when both hands are active, and is also returned when neither is.
            return OneHand.IsActiveHand ? OneHand : TwoHands.IsActiveHand ? TwoHands : OneHand;
        }
    }

    public Tags ConvertTypeWeaponToTags(TypeWeapon type)
    {
        // Parses by name; a name missing from the target enum makes Enum.Parse throw.
        return (Tags)Enum.Parse(typeof(Tags), type.ToString());
    }

    public TypeWeapon ConvertTagsToTypeWeapon(Tags type)
    {
        return (TypeWeapon)Enum.Parse(typeof(TypeWeapon), type.ToString());
    }

    public Tags ActiveWeaponInTags()
    {
        return ConvertTypeWeaponToTags(ActiveWeapon);
    }
}
