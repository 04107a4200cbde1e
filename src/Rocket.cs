/*
 * Moves a rocket forward one world unit per fixed step until it is about to hit a surface or has
 * gone 100 units. It then hides the rocket, shows the detached explosion and damages tagged
 * targets nearby. SetDefault must run before StartFlyRocket to restore scale, rotation, position,
 * renderer and particle emission. FlyEndEvent fires two seconds after the blast, when the
 * explosion is hidden again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Rocket : MonoBehaviour
{

    bool IsFly;
    public Action FlyEndEvent;
    Vector3 startPos;

    public GameObject Explosion;
    public Renderer rend;
    public ParticleSystem Fire;
    public ParticleSystem Smoke;

    /// <summary>
    /// Sent with each Damage message as the damage source.
    /// </summary>
    Transform Source;
    #region StartData
    public void SetDefault()
    {
        transform.localScale = Vector3.one * 0.1f;
        transform.localEulerAngles = Vector3.zero.SetX(-90);
        transform.localPosition = Vector3.zero;
        rend.enabled = true;
        Fire.emissionRate = Smoke.emissionRate = 20;
    }

    public void StartFlyRocket(Transform source)
    {
        IsFly = true;
        startPos = transform.position;
        Source = source;
    }
    #endregion

    private void FixedUpdate()
    {
        if (IsFly)
        {
            if (Vector3.Distance(transform.position, startPos) >= 100)
                EndFly();

            RaycastHit hit;
            Ray ray = new Ray(transform.position, transform.forward);
            // Probes 2 units ahead, ignoring layer 11, so a surface is found before the next
            // one-unit step passes it; a rocket that ended at 100 units does not probe.
            if (IsFly && Physics.Raycast(ray, out hit, 2, ~(1 << 11)))
            {
                EndFly();
            }


            transform.Translate(transform.forward, Space.World);
        }
    }

    private void EndFly()
    {
        IsFly = false;
        rend.enabled = false;
        Fire.emissionRate = Smoke.emissionRate = 0;
        Explosion.transform.position = transform.position;
        // Unparented so the explosion stays where the rocket ended.
        Explosion.transform.SetParent(null);
        Explosion.gameObject.SetActive(true);

        //damage
        List<RaycastHit> targets = Physics.SphereCastAll(transform.position, 10, transform.forward, 0, ~(1 << 11)).Where(x => x.transform.CompareTag("Enemy") | x.transform.CompareTag("Player")).ToList();
        foreach (RaycastHit target in targets)
        {
            // Only Enemy- or Player-tagged objects inside a sphere of radius 10 are hit, with
            // layer 11 skipped. Damage falls linearly with distance: a target 4 units away takes
            // 60, and one 10 or more units away takes 0.
            float damage = 100 -  Mathf.Clamp01(Vector3.Distance(target.transform.position, transform.position) / 10f) * 100;
            target.transform.SendMessage("Damage", new object[] { damage, Source }, SendMessageOptions.DontRequireReceiver);
        }


        StartCoroutine(WaitExplosion());

    }


    IEnumerator WaitExplosion()
    {
        yield return new WaitForSeconds(2);
        Explosion.gameObject.SetActive(false);
        if (FlyEndEvent != null)
            FlyEndEvent();
    }

}
