using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SimpleBullet : BaseBullet
{
    private Vector3 EndPosition;
    public LineRenderer bulletPath;

    public GameObject ParticleFire;

    public override void StartShow(BulletInfo bulletinfo, Transform source)
    {
        base.StartShow(bulletinfo, source);

        ParticleFire.transform.position = bulletinfo.StartBulletPosition;
        EndPosition = GetEndPositionWhithHit();

        StartCoroutine(BulletFly());
    }

    public Vector3 GetEndPositionWhithHit()
    {
        RaycastHit hit;
        Ray ray = new Ray(bulletInfo.StartFlyBulletPosition, bulletInfo.Direction);

#if UNITY_EDITOR
        Debug.DrawRay(bulletInfo.StartFlyBulletPosition, bulletInfo.Direction * 30, Color.red, 30);
#endif

        if (Physics.Raycast(ray, out hit, 100))
        {
            hit.transform.SendMessage("Damage", new object[] { 5f, Source }, SendMessageOptions.DontRequireReceiver);
            return hit.point;
        }

        return bulletInfo.StartFlyBulletPosition + bulletInfo.Direction * 100;
    }

    IEnumerator BulletFly()
    {
        Vector3 point1 = bulletInfo.StartBulletPosition;

        bulletPath.SetPosition(0, point1);
        bulletPath.SetPosition(1, EndPosition);
        Color startLineColor = Color.yellow;
        Color endLineColor = Color.yellow;
        bulletPath.SetColors(startLineColor, endLineColor);
        Color EndColor = Color.yellow.SetAlpha(0);

        while (true)
        {

            float speed = Time.deltaTime * 10f;


            startLineColor = Color.Lerp(startLineColor, EndColor, speed);
            endLineColor = Color.Lerp(endLineColor, EndColor, speed);
            bulletPath.SetColors(startLineColor, endLineColor);

            point1 = Vector3.MoveTowards(point1, EndPosition, speed);

            bulletPath.SetPosition(0, point1);

            if (startLineColor.a.Approximately(0, 0.001f))
            {
                endLineColor = startLineColor = EndColor;
                bulletPath.SetColors(startLineColor, endLineColor);
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1f);

        if (BulletFlyEndEvent != null)
            BulletFlyEndEvent(this);

    }

}
