/*
 * Drives the game scene through Play's typed commands and checks how enemies behave: zones filling
 * and switching off, idle wandering and pausing when unseen, blow timing and damage, death with
 * loot and respawn, the soldier's volleys, and each enemy's own audio. Every test begins with
 * Start, which seeds Unity's random generator with 1 before Play.Game, so spawns and random waits
 * repeat from run to run. Game time moves only through "wait" commands. Enemies are reached
 * through E, and Face moves a player or enemy next to one of them, so the order of placing and
 * waiting decides what each assertion sees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Play.Find returns the first object named kind + "(Clone)1" that has a BaseEnemy, and First
    /// throws when there is none, so a pool that was switched off or never filled fails the test
    /// here.
    /// </summary>
    static BaseEnemy E(string kind) => Play.Find<BaseEnemy>(kind + "(Clone)1");

    // Places `who` d units in front of t (behind if d < 0), facing it.
    static string Face(Transform t, float d, string who = "Player", float turn = 180)
    {
        // Example: t at the origin facing +z with d = 8 gives p = (0, 0, 8), and adding the turn
        // of 180 to t's yaw makes who look back at t. Only x and z are used, and y is written as
        // 0.
        var p = t.position + t.forward * d;
        // Invariant formatting writes the numbers with a dot whatever the current culture, and the
        // command is split on spaces.
        return FormattableString.Invariant($"place {who} {p.x} 0 {p.z} {t.eulerAngles.y + turn}");
    }

    /// <summary>
    /// The default wait of 3 s is what the first test relies on to see every zone full.
    /// </summary>
    static void Start(float wait = 3) { UnityEngine.Random.InitState(1); Play.Game(); Play.Type("wait " + wait); }

    [Fact]
    public void NearZonesFillFromPoolsFarOnesSwitchOffUnlessFighting()
    {
        Start();
        var zones = Engine.ActiveComponents<Zone>().ToList();
        Assert.Equal(4, zones.Count);
        // The tuple checks both counts in one assertion: the zone's NowMobs, and the clones whose
        // names start with its fauna type plus "(Clone)", must each equal MaxMobs.
        Assert.All(zones, z => Assert.Equal((z.MaxMobs, z.MaxMobs), (z.NowMobs, Engine.AllObjects.Count(o => o.name.StartsWith(z.typeFauna + "(Clone)")))));
        // Standing 8 units in front of a big spider draws it into a fight. The player is then
        // moved far away, and after 4 s only the zone that is fighting stays active.
        Play.Type(Face(E("BigSpider").transform, 8), "wait 0.1", "place Player 950 0 1000 0", "wait 4");
        Assert.All(zones, z => Assert.Equal(z.typeFauna == TypeFauna.BigSpider, z.gameObject.activeSelf));
        Assert.All(Engine.ActiveComponents<BaseEnemy>(), e => Assert.Equal(TypeFauna.BigSpider, e.typeEnemy));
    }

    [Fact]
    public void IdleEnemiesStayOrWalkFarAndPauseUnseen()
    {
        // Start(0) skips the opening wait so the loop sees the spider's first idle choices.
        Start(0);
        Play.Type("place Player 810 0 740 0");   // the big spiders' zone in view
        var spider = E("BigSpider");
        var a = spider.agent;
        List<float> stays = new(), walks = new();
        // 2000 steps of 0.02 s sample about 40 s of game time.
        for (int i = 0; i < 2000; i++)
        {
            float wait = a.TimeWait;
            var was = a.stateAgent;
            Play.Type("wait 0.02");
            // A rise in TimeWait marks a newly drawn pause, and its value is recorded as the
            // length of that stay.
            if (a.TimeWait > wait) stays.Add(a.TimeWait);
            // A change into HasTargetVector3 marks a new walk, recorded as the distance to its
            // destination.
            if (a.stateAgent != was && a.stateAgent == MyNavMeshAgent.StateNavMeshAgent.HasTargetVector3)
                walks.Add(Vector3.Distance(spider.transform.position, a.agent.destination));
        }
        Assert.All(stays, s => Assert.InRange(s, 2, 4));
        Assert.All(walks, d => Assert.InRange(d, 29.5f, 90));
        // More than one of each shows that the spider alternates between staying and walking.
        Assert.True(stays.Count > 1 && walks.Count > 1);

        // Yaw 180 takes the zone out of view. The 30 s wait comes before the position is sampled,
        // so the next 10 s must show no movement at all.
        Play.Type("place Player 810 0 740 180", "wait 30");   // looking away
        var at = spider.transform.position;
        Play.Type("wait 10");
        Assert.Equal(at, spider.transform.position);
        Assert.Equal(StateAI.None, spider.stateAI);
        Assert.False(spider.anim.enabled);
        Play.Type("place Player 810 0 740 0", "wait 1.5");
        Assert.NotEqual(StateAI.None, spider.stateAI);
        Assert.True(spider.anim.enabled);
    }

    [Fact]
    public void EnemiesStrikeTheirBlowGiveUpAndStopWhenTargetDies()
    {
        Player player = null;
        // Each tuple holds a kind, the distance to stand in front of it and the hp one blow takes;
        // for example, a zombie at 5 units takes hp from 100 to 90.
        foreach (var (kind, range, blow) in new[] { ("SmallSpider", 8f, 5f), ("Zombie", 5f, 10f), ("BigSpider", 8f, 10f) })
        {
            Start();
            player = Play.Find<Player>("Player");
            Play.Type(Face(E(kind).transform, range));
            // Steps of 0.02 s, at most 200 of them, stop at the first hit, so hp is read just
            // after a single blow.
            for (int i = 0; i < 200 && player.hp == 100; i++) Play.Type("wait 0.02");
            Assert.Equal(100 - blow, player.hp);
            Play.Type("wait 2");
            // Two more seconds must land at least two more blows: for BigSpider, hp ≤ 100 − 30 =
            // 70. kind is the failure message.
            Assert.True(player.hp <= 100 - 3 * blow, kind);
        }
        // After the loop the game is still the BigSpider round's, with the player already hit.
        var spider = E("BigSpider");
        Play.Type("place Player 950 0 1000 0", "wait 20");
        Assert.NotEqual(StateAI.Attack, spider.stateAI);   // gave up the chase
        var zombie = E("Zombie");
        Play.Type(Face(zombie.transform, 5), "wait 15");   // the zombie kills the player
        // The zombie keeps striking, yet hp ends at exactly 0, not below it.
        Assert.Equal(0, player.hp);
        Assert.NotEqual(StateAI.Attack, zombie.stateAI);

        // In a new game a SmallSpider clone, then a zombie, stands in the player's place in front
        // of the big spider.
        Start();   // a friend is left alone, another kind is attacked
        Play.Type(Face(E("BigSpider").transform, 8, "SmallSpider(Clone)2"), "wait 1");
        Assert.NotEqual(StateAI.Attack, E("BigSpider").stateAI);
        Play.Type(Face(E("BigSpider").transform, 8, "Zombie(Clone)1"), "wait 1");
        Assert.Equal(E("Zombie").transform, E("BigSpider").agent.TargetTransform);
    }

    [Fact]
    public void HitTurnsItDeathDropsLootFreesItsPlaceTillRespawn()
    {
        Start();
        var spider = E("SmallSpider");
        var zone = Play.Find<Zone>("SmallSpiderZone");
        // d = −15 with a turn of 0 puts the player 15 units behind the spider, looking the same
        // way it does. Holding Fire1 then shoots its back, and the spider must answer with Attack.
        Play.Type(Face(spider.transform, -15, "Player", 0), "hold Fire1", "wait 0.3");   // from behind
        Assert.Equal(StateAI.Attack, spider.stateAI);
        // Waits in steps of 0.1 s, up to 10 s, until health reaches zero; died keeps that time for
        // the respawn check.
        for (int i = 0; i < 100 && spider.HealthEnemy > 0; i++) Play.Type("wait 0.1");
        float died = Time.time;
        Assert.Equal(zone.MaxMobs - 1, zone.NowMobs);
        Play.Type("release Fire1", "wait 6.5");
        Assert.False(spider.gameObject.activeSelf);
        // Single fails unless exactly one loot clone exists.
        var loot = Engine.AllObjects.Single(o => o.name.StartsWith("Loot") && o.name.EndsWith("(Clone)"));
        Assert.Equal(spider.transform.position, loot.transform.position);
        var p = Play.Find<Player>("Player");
        // Joining the ammo text and the backpack text lets any kind of loot count as a change.
        Func<string> held = () => p.AmmoTextCount.text + p.backPack.ItemsText.text;
        var before = held();
        Play.Type(Face(loot.transform, 3), "wait 0.1", "press Player PressButtonGetResources", "wait 0.1");
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(loot == null);   // taken, as any pickup
        Assert.NotEqual(before, held());
        // Waits until 29 s after the death: the spider must still be off then and back on 3.5 s
        // later, so it respawns between 29 and 32.5 s.
        Play.Type(FormattableString.Invariant($"wait {died + 29 - Time.time}"));
        Assert.False(spider.gameObject.activeSelf);
        Play.Type("wait 3.5");
        Assert.True(spider.gameObject.activeSelf);
        Assert.Equal(zone.MaxMobs, zone.NowMobs);
    }

    [Fact]
    public void SoldierFiresVolleysAt30RunsSidewaysFallsInPose()
    {
        Start();
        var soldier = (FutureSoldierEnemy)E("FutureSoldier");
        // The player is put 18 units in front to start the fight, then moved to 60 units.
        Play.Type(Face(soldier.transform, 18), "wait 0.1", Face(soldier.transform, 60));
        var volleys = new List<int>();
        var flying = new List<SimpleBullet>();
        for (int i = 0, shots = 0; i < 1000; i++)
        {
            // away is sampled before the step, so only the step in which the target becomes
            // RunAwayTarget ends a volley.
            bool away = soldier.agent.TargetTransform == soldier.RunAwayTarget;
            Play.Type("wait 0.02");
            var now = Engine.ActiveComponents<SimpleBullet>().ToList();
            // Except counts the bullets that are active now and were not in the previous step's
            // list.
            shots += now.Except(flying).Count();
            flying = now;
            if (away || soldier.agent.TargetTransform != soldier.RunAwayTarget) continue;
            volleys.Add(shots);
            shots = 0;
            var side = (soldier.RunAwayTarget.position - soldier.transform.position).normalized;
            Assert.InRange(Vector3.Distance(soldier.transform.position, Play.Object("Player").transform.position), 29, 31.5f);
            // A dot product within ±0.35 puts the run direction between about 70° and 110° from
            // the soldier's facing.
            Assert.InRange(Vector3.Dot(side, soldier.transform.forward), -0.35f, 0.35f);   // sideways
        }
        Assert.True(volleys.Count >= 3);
        // The first count is skipped because it also holds the shots fired before the first
        // run-off; every later volley must be 5 to 9 shots.
        Assert.All(volleys.Skip(1), n => Assert.InRange(n, 5, 9));

        var body = soldier.visibleHandler.transform;
        // After death, DieEnemy's first child must lie within 0.01 of this posed position of the
        // body.
        body.localPosition = new Vector3(0.4f, 0.3f, 1.1f);   // as the animation has posed it
        Play.Type("hold Fire1");
        // Each step moves the player back to 3 units in front of the soldier while Fire1 stays
        // held, for up to 20 s.
        for (int i = 0; i < 100 && soldier.HealthEnemy > 0; i++) Play.Type(Face(soldier.transform, 3), "wait 0.2");
        Assert.False(soldier.LiveEnemy.activeSelf);
        Assert.True(Vector3.Distance(body.position, soldier.DieEnemy.transform.GetChild(0).position) < 0.01f);
    }

    [Fact]
    public void EnemyPlaysItsClipsOnItsOwn3DSource()
    {
        Start(0);
        var spider = E("SmallSpider");
        var source = spider.GetComponent<AudioSource>();   // its own
        var clips = new HashSet<string>();
        // Run(s) takes s × 50 steps of 0.02 s, so s seconds, and records the source's clip name
        // after each step; a null clip adds null.
        void Run(float s) { for (int i = 0; i < s * 50; i++) { Play.Type("wait 0.02"); clips.Add(source.clip?.name); } }
        Play.Type("place Player 690 0 740 0");   // the small spiders' zone in view
        Run(20);
        Play.Type(Face(spider.transform, 6));
        Run(1.5f);
        Play.Type("hold Fire1");
        Run(2);
        // The five expected names must all be among the clips seen; other names may be there too.
        Assert.Subset(clips, new[] { "Idle", "Walk", "Attack", "Damage", "Death" }.Select(c => "SmallSpider" + c).ToHashSet());
        // A spatialBlend of 1 makes the source fully 3D.
        Assert.Equal(1, source.spatialBlend);
    }

    // A spider's blow that kills leaves no strike behind: walking off, it attacks nothing more.
    [Fact]
    public void SpiderThatKillsStrikesNoMore()
    {
        foreach (var kind in new[] { "BigSpider", "SmallSpider" })
        {
            Start();
            var spider = E(kind);
            var player = Play.Find<Player>();
            // With hp at 1, the first blow kills.
            player.hp = 1;
            Play.Type(Face(spider.transform, 8));
            for (int i = 0; i < 300 && player.hp > 0; i++) Play.Type("wait 0.02");
            var source = spider.GetComponent<AudioSource>();
            // For 30 s after the kill, the spider's source must never hold its Attack clip.
            for (int i = 0; i < 1500; i++)
            {
                Play.Type("wait 0.02");
                Assert.NotEqual(kind + "Attack", source.clip.name);
            }
        }
    }

    // Killed mid-swing, a zombie's pending blow is cut with its attack clip: it dies cleanly and drops loot.
    [Fact]
    public void ZombieKilledMidSwingDiesCleanly()
    {
        Start();
        var zombie = E("Zombie");
        var player = Play.Find<Player>();
        Play.Type(Face(zombie.transform, 3));
        // Waits up to 6 s for the first blow, then 0.5 s more.
        for (int i = 0; i < 300 && player.hp == 100; i++) Play.Type("wait 0.02");
        Play.Type("wait 0.5");
        // Damage takes an object array of the amount and the hitter's transform; 500 is enough to
        // kill.
        zombie.SendMessage("Damage", new object[] { 500f, player.transform });
        Play.Type("wait 8");
        Assert.Contains(Engine.AllObjects, o => o.name.StartsWith("Loot") && o.activeInHierarchy);
    }
}
