/*
 * Places a pellet burst at the muzzle with a random roll of 0 to 360 degrees. It passes the
 * shooter to the collision handler for damage and raises BulletFlyEndEvent two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShotgunBullet : BaseBullet
{
    public ShotgunCollision bullets;
    public override void StartShow(BulletInfo bulletinfo, Transform source)
    {
        base.StartShow(bulletinfo, source);
        bullets.Init(source);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        transform.position = bulletinfo.StartBulletPosition;
        transform.localEulerAngles = transform.localEulerAngles.SetZ(Random.Range(0, 360));
        StartCoroutine(WaitFly());
    }

    IEnumerator WaitFly()
    {
        yield return new WaitForSeconds(2);
        if (BulletFlyEndEvent != null)
            BulletFlyEndEvent(this);
    }
}
