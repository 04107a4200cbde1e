/*
 * Fires a rocket from the weapon's muzzle. The rocket and explosion are first reset under this
 * object, then the rocket is detached to fly in world space. When the rocket reports its end, the
 * handler unsubscribes, puts both children back under this object and destroys it together with
 * them.
 */
using UnityEngine;

public class RocketBullet : BaseBullet
{
    public Rocket rocket;
    public GameObject Explosion;
    public AudioSource audiosource;

    public override void StartShow(BulletInfo bulletinfo, Transform source)
    {
        base.StartShow(bulletinfo, source);

        transform.SetParent(bulletinfo.parent);
        transform.position = bulletinfo.StartBulletPosition;
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
        SetDefault();
        rocket.transform.SetParent(null);
        // Removed again in FlyEndHandler, so each shot handles exactly one end event.
        rocket.FlyEndEvent += FlyEndHandler;

        StartRocket();
    }

    [ContextMenu("StartRocket")]
    public void StartRocket()
    {
        audiosource.Play();
        rocket.StartFlyRocket(Source);
    }

    public override void SetDefault()
    {
        base.SetDefault();
        rocket.transform.SetParent(transform);
        rocket.SetDefault();
        Explosion.SetActive(false);
        Explosion.transform.SetParent(transform);
        Explosion.transform.localPosition = Vector3.zero;
        Explosion.transform.localScale = Vector3.one;
        Explosion.transform.localEulerAngles = Vector3.zero;
    }

    public void FlyEndHandler()
    {
        rocket.FlyEndEvent -= FlyEndHandler;
        rocket.transform.SetParent(transform);
        Explosion.transform.SetParent(transform);
        Explosion.gameObject.SetActive(false);

        Destroy(gameObject);

    }


}
