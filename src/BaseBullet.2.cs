using System;
using UnityEngine;

public class BaseBullet : MonoBehaviour
{

    /// <summary>
    /// Shot data and source are stored before SetDefault runs, so overrides can use them.
    /// </summary>
    public virtual void StartShow(BulletInfo bulletinfo, Transform source)
    {
        bulletInfo = bulletinfo;
        Source = source;
        SetDefault();
    }

    public virtual void SetDefault()
    {

    }

    public System.Action<BaseBullet> BulletFlyEndEvent;
    protected BulletInfo bulletInfo;
    protected Transform Source;
}
