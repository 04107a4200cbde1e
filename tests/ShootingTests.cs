using System.Linq;
using UnityEngine;
using Xunit;

// Shooting in scene 1: bullets, spread, no ammo, shotgun and rockets.
public class ShootingTests
{
    static ZombieEnemy ZombieAt(float x, float z, int index = 0)
    {
        var zombie = Engine.ActiveComponents<ZombieEnemy>().ElementAt(index);
        zombie.transform.position = new Vector3(x, 0, z);
        return zombie;
    }

    static Vector3 Blast()
    {
        while (Explosion() == null) Play.Type("wait 0.02");
        return Explosion().transform.position;
    }

    static GameObject Explosion() => Engine.AllObjects.FirstOrDefault(o => o.name == "Explosion" && o.activeInHierarchy);

    // The AK-47 fires a shot each 0.2 s, each 5 damage to the aimed zombie, which turns on
    // the player; the crosshair widens and recovers; the bullets' paths fade and they go back to the pool.
    [Fact]
    public void HeldFireShootsTheAimedEnemyAndBulletsReturnToThePool()
    {
        Play.Game();
        Play.Type("wait 2", "place Player 800 0 750 0");
        var zombie = ZombieAt(800, 760);
        var aim = Play.Object("AIM").transform;
        Play.Type("hold Fire1", "wait 0.12");
        var path = Engine.ActiveComponents<SimpleBullet>().Single().bulletPath;   // from the muzzle to the zombie, fading
        Assert.True(Vector3.Distance(path.positions[0], new Vector3(800.2f, 0.6f, 750.8f)) < 1 && path.positions[1].z > 759);
        Assert.InRange(path.startColor.a, 0.1f, 0.9f);
        Play.Type("wait 0.78", "release Fire1", "wait 0.1");
        Assert.Equal("85", Play.Find<Player>().AmmoTextCount.text);
        Assert.Equal(55, zombie.HealthEnemy);
        Assert.Equal(StateAI.Attack, zombie.stateAI);
        Assert.True(aim.localScale.x > 1.2f);

        Play.Type("wait 3");
        Assert.Equal(1, aim.localScale.x);
        Assert.Empty(Engine.ActiveComponents<SimpleBullet>());
        Assert.Equal(10, Engine.AllObjects.Count(o => o.name == "SimpleBullet(Clone)" && o.transform.parent.name == "SimpleBulletParent"));
    }

    // With no ammo a shot clicks and fires nothing.
    [Fact]
    public void NoAmmoClicksAndFiresNothing()
    {
        Play.Game();
        Play.Find<Player>().UseWeapon(new BackpackObject(Tags.Shotgun, 0));
        Play.Type("wait 2", "place Player 800 0 750 0", "hold Fire1", "wait 0.5");
        Assert.Contains("No Ammo", Play.Printed);
        Assert.Equal("NoAmmo", Play.Find<Sounder>().Source.clip.name);
        Assert.Equal("0", Play.Find<Player>().AmmoTextCount.text);
        Assert.Empty(Engine.ActiveComponents<ShotgunBullet>());
    }

    // Picked-up shotgun and rockets. Pellets deal 5 each; a rocket flies along the aim,
    // blows up on the zombie, hurting it and the player by distance, or after 100 units; its
    // explosion shows 2 s and the rocket is removed.
    [Fact]
    public void ShotgunPelletsAndRocketsDamageWhatTheyHit()
    {
        Play.Game();
        Play.Type("wait 1");
        foreach (var yaw in new[] { "0", "90" })
            Play.Type("place Player 750 0 750 " + yaw, "press Player PressButtonGetResources", "wait 0.02",
                "press Player PressButtonGetResources", "wait 0.02", "press Player PressButtonGetResources", "wait 0.02");
        Play.Type("press BackpackWindow UseItem 2", "wait 1.5", "place Player 800 0 750 0");
        var zombie = ZombieAt(800, 760);
        Play.Type("hold Fire1", "wait 0.02", "release Fire1", "wait 0.2");
        int hits = Engine.ActiveComponents<ParticleSystem>().Sum(p => p.GetCollisionEvents(zombie.gameObject, new ParticleCollisionEvent[20]));
        Assert.True(hits > 1);
        Assert.Equal(80 - 5 * hits, zombie.HealthEnemy);

        ZombieAt(800, 900);   // away, so that it does not strike while the rockets fly

        Play.Type("press BackpackWindow UseItem 4", "wait 1.5", "place Player 750 0 760 90");
        Play.Type("hold Fire1", "wait 0.02", "release Fire1");
        Assert.Equal("2", Play.Find<Player>().AmmoTextCount.text);
        Assert.Equal(new Vector3(850.8f, 0.6f, 759.8f), Blast());

        Play.Type("wait 2.1", "place Player 800 0 750 0");
        var player = Play.Find<Player>();
        zombie = ZombieAt(800, 756, 1);
        Play.Type("hold Fire1", "wait 0.02", "release Fire1");
        var blast = Blast();
        Assert.Equal(10 * Vector3.Distance(blast, player.transform.position), player.hp, 2);
        Assert.InRange(zombie.HealthEnemy - 10 * Vector3.Distance(blast, zombie.transform.position), -23f, -17f);
        Play.Type("wait 2.1");
        Assert.Null(Explosion());
        Assert.Equal(1, Engine.AllObjects.Count(o => o.GetComponent<RocketBullet>() != null));
    }
}
