/*
 * Owns object pools for four enemy types and fills mob zones from them. Init has to run first: it
 * initialises the zone controller, sizes each pool from that type's maximum mob count, and creates
 * that many inactive instances subscribed to death. When the zone controller reports zones needing
 * mobs, StartFillZone takes ready enemies out of the matching pool and adds them to each zone. A
 * dying enemy goes back into its pool at once but stays unusable until its respawn delay ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyController : MonoBehaviour {

    public MobZonesController mobZonesController;
    public BulletController bulletController;

    #region BigSpiderPool field
    List<BaseEnemy> BigSpidersPool;
    GameObject BigSpiderPoolParent;
    public GameObject BigSpiderPrefab;
    #endregion

    #region SmallSpiderPool field
    List<BaseEnemy> SmallSpidersPool;
    GameObject SmallSpiderPoolParent;
    public GameObject SmallSpiderPrefab;
    #endregion

    #region ZombiePool field
    List<BaseEnemy> ZombiePool;
    GameObject ZombiePoolParent;
    public GameObject ZombiePrefab;
    #endregion

    #region FutureSoldierPool field
    List<BaseEnemy> FutureSoldierPool;
    GameObject FutureSoldierParent;
    public GameObject FutureSoldierPrefab;
    #endregion

    public void Init() {
        // The zone controller is initialised before its maximum counts are read below.
        mobZonesController.Init();
        mobZonesController.RefreshedActiveZonesEvent += StartFillZone;
        #region BigSpiderPool
        BigSpiderPoolParent = new GameObject("BigSpiderPoolParent");
        BigSpiderPoolParent.transform.SetParent(transform);
        int maxCountPoolBigSpider = mobZonesController.GetMaxCountMob(TypeFauna.BigSpider);
        BigSpidersPool = new List<BaseEnemy>();
        for(int i = 0; i < maxCountPoolBigSpider; i++) {
            var newBigSpider = Instantiate(BigSpiderPrefab).GetComponent<BigSpiderEnemy>();
            // Appends 1, 2, 3 and so on to the instance names so pooled copies can be told apart
            // in the hierarchy.
            newBigSpider.name += i + 1;
            // Death returns the instance to this pool through EnemyDieHandler.
            newBigSpider.IdieEvent += EnemyDieHandler;
            newBigSpider.transform.SetParent(BigSpiderPoolParent.transform);
            newBigSpider.gameObject.SetActive(false);
            BigSpidersPool.Add(newBigSpider);
        }
        #endregion

        #region SmallSpiderPool
        SmallSpiderPoolParent = new GameObject("SmallSpiderPoolParent");
        SmallSpiderPoolParent.transform.SetParent(transform);
        int maxCountPoolSmallSpider = mobZonesController.GetMaxCountMob(TypeFauna.SmallSpider);
        SmallSpidersPool = new List<BaseEnemy>();
        for(int i = 0; i < maxCountPoolSmallSpider; i++) {
            var newSmallSpider = Instantiate(SmallSpiderPrefab).GetComponent<SmallSpiderEnemy>();
            newSmallSpider.name += i + 1;
            newSmallSpider.IdieEvent += EnemyDieHandler;
            newSmallSpider.transform.SetParent(SmallSpiderPoolParent.transform);
            newSmallSpider.gameObject.SetActive(false);
            SmallSpidersPool.Add(newSmallSpider);
        }
        #endregion

        #region ZombiePool
        ZombiePoolParent = new GameObject("ZombiePoolParent");
        ZombiePoolParent.transform.SetParent(transform);
        int maxCountPoolZombie = mobZonesController.GetMaxCountMob(TypeFauna.Zombie);
        ZombiePool = new List<BaseEnemy>();
        for(int i = 0; i < maxCountPoolZombie; i++) {
            var newZombie = Instantiate(ZombiePrefab).GetComponent<ZombieEnemy>();
            newZombie.name += i + 1;
            newZombie.IdieEvent += EnemyDieHandler;
            newZombie.transform.SetParent(ZombiePoolParent.transform);
            newZombie.gameObject.SetActive(false);
            ZombiePool.Add(newZombie);
        }
        #endregion

        #region FutureSoldierPool
        FutureSoldierParent = new GameObject("FutureSoldierParent");
        FutureSoldierParent.transform.SetParent(transform);
        int maxCountPoolFutureSoldier = mobZonesController.GetMaxCountMob(TypeFauna.FutureSoldier);
        FutureSoldierPool = new List<BaseEnemy>();
        for(int i = 0; i < maxCountPoolFutureSoldier; i++) {
            var newFutureSoldier = Instantiate(FutureSoldierPrefab).GetComponent<FutureSoldierEnemy>();
            // Soldiers receive the shared BulletController at creation, before any of them is
            // placed.
            newFutureSoldier.bulletController = bulletController;
            newFutureSoldier.name += i + 1;
            newFutureSoldier.IdieEvent += EnemyDieHandler;
            newFutureSoldier.transform.SetParent(FutureSoldierParent.transform);
            newFutureSoldier.gameObject.SetActive(false);
            FutureSoldierPool.Add(newFutureSoldier);
        }
        #endregion
    }

    /// <summary>
    /// Consumes the passed list: each zone is filled and removed until none are left, so the
    /// caller's list ends empty. RefreshZone runs once after all zones are processed.
    /// </summary>
    public void StartFillZone(List<Zone> zones) {
        while(zones.Count != 0) {
            FillingZone(zones[0]);
            zones.RemoveAt(0);
        }
        mobZonesController.RefreshZone();
    }    

    public void FillingZone(Zone zone) {
        List<BaseEnemy> NeedPool = GetNeedPool(zone.typeFauna);
        if(NeedPool == null) return;
        // Stops when the zone is full, the pool is empty, or no pooled enemy has passed its
        // respawn delay; for example, if every pooled enemy died within the last
        // TimeForRessuraction seconds, the zone stays short until a later refresh.
        while(!zone.IsFullZone()) {
            if(NeedPool.Count == 0) {
                return;
            }
            //не берем только что погибщих монстров
            var enemy = NeedPool.Find(x => x.IsReadyToLive);
            if(enemy != null) {
                // The enemy is initialised, then taken out of the pool before the zone receives
                // it.
                enemy.Init();
                NeedPool.Remove(enemy);
                zone.AddMobToZone(enemy);
            } else {
                break;
            }
        }
    }

    /// <summary>
    /// Returns enemy to pool after he die.
    /// </summary>
    /// <param name="enemyBattle">Enemy battle.</param>
    public void EnemyDieHandler(IBattleUnit enemyBattle) {
        // Looks up the BaseEnemy behind the unit so its type selects the pool; a type without a
        // pool is not returned anywhere.
        var enemy = enemyBattle.GetTranform().GetComponent<BaseEnemy>();
        List<BaseEnemy> NeedPool = GetNeedPool(enemy.typeEnemy);
        if(NeedPool == null) return;
        NeedPool.Add(enemy);
    }

    /// <summary>
    /// Returns null for types without a pool, which callers treat as nothing to do.
    /// </summary>
    public List<BaseEnemy> GetNeedPool(TypeFauna type) {
        switch(type) {
            case TypeFauna.BigSpider:
                return BigSpidersPool;
            case TypeFauna.SmallSpider:
                return SmallSpidersPool;
            case TypeFauna.Zombie:
                return ZombiePool;
            case TypeFauna.FutureSoldier:
                return FutureSoldierPool;
            default:
                return null;
        }
    }
}
