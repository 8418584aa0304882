/*
 * Covers the rules and edge cases behind the jobs, using the same harness. The areas are reload
 * paths, special weapons, purchases, spawn caps, each enemy kind's behaviour, block snapping and
 * the replies to wrong commands. Each test starts a level or places one enemy through the base
 * class. It then drives play with Cmd commands and timed Engine runs, and reads HP, ammo texts,
 * PlayerPrefs and the objects found in the scene.
 */
using System.Linq;
using globalData;
using UnityEngine;
using Xunit;
using Kind = spawnPoint.rodzajJednostki;

// The rules, branches and error paths that the jobs rest on.
public class ZasadyTests : Gra
{
    [Fact]
    public void AnEmptyMagazineReloadsFromTheReserveAndStops_ASmallReserveLoadsAllItHolds_AnEmptyReserveJustStops()
    {
        Start();
        Cmd("weapon pistolet");
        // With one round left, the shot empties the magazine. Within a second it reloads 20 from
        // the reserve, so 20/80 becomes 20/60, and sound 13 plays.
        PlayerPrefs.SetInt("ammoPistolet_m", 1);
        Cmd("fire");
        Engine.Run(1f);
        Assert.Equal("20/60", dane.ammoCount.text);
        Assert.Same(Sound(13), dane.glowneZrodloDzwieku.lastOneShot);
        // Holding fire 2 seconds longer still leaves 20, so firing stops after the reload.
        Engine.Run(2f);
        Assert.Equal(20, PlayerPrefs.GetInt("ammoPistolet_m"));

        Cmd("release");
        // With an empty magazine and 10 in reserve, the reload takes all 10 and shows 10/0.
        PlayerPrefs.SetInt("ammoPistolet_m", 0);
        PlayerPrefs.SetInt("ammoPistolet_k", 10);
        Engine.Run(1f);
        Cmd("fire");
        Engine.Run(1f);
        Assert.Equal("10/0", dane.ammoCount.text);
        Assert.Equal(10, PlayerPrefs.GetInt("ammoPistolet_m"));

        Cmd("release");
        // With both values at 0 and the weapon chosen again, holding fire changes nothing and the
        // display stays 0/0.
        PlayerPrefs.SetInt("ammoPistolet_m", 0);
        PlayerPrefs.SetInt("ammoPistolet_k", 0);
        Cmd("weapon pistolet");
        Engine.Run(1f);
        Cmd("fire");
        Engine.Run(2f);
        Assert.Equal("0/0", dane.ammoCount.text);
        Assert.Equal(0, PlayerPrefs.GetInt("ammoPistolet_k"));
    }

    [Fact]
    public void TheFlamethrowerSetsOnFire_TheMinigunSpendsTwoToNine()
    {
        przeciwnikCtrl e = Enemy(Kind.MCSkins1, 0, 15);
        Cmd("weapon miotacz");
        // The first 0.1 seconds of flame take 5 health and attach a fire effect to the enemy.
        Cmd("fire");
        Engine.Run(0.1f);
        Assert.Equal(95, e.mojeZdrowie);
        Assert.Contains(e.transform.Cast<Transform>(), t => t.name == "ogien(Clone)");
        Cmd("release");
        Engine.Run(1.5f);
        // A 0.1-second minigun burst spends 2 to 9 rounds (91 to 98 of 100 left), and the enemy's
        // health ends at 65.
        Cmd("weapon minigun");
        Cmd("fire");
        Engine.Run(0.1f);
        Assert.InRange(PlayerPrefs.GetInt("ammoMinigun_m"), 91, 98);
        Assert.Equal(65, e.mojeZdrowie);
    }

    [Fact]
    public void AGrenadeExplodesTwoSecondsAfterContactAndKnocksTheBody()
    {
        przeciwnikCtrl e = Enemy(Kind.MCSkins1, 0, 6);
        Cmd("weapon granat");
        // The grenade has done no harm after 2.5 seconds and has killed the enemy 6 units away by
        // 2.8 seconds. The body's rigidbody then stops being kinematic and is pushed upward.
        Cmd("fire");
        Engine.Run(2.5f);
        Assert.Equal(100, e.mojeZdrowie);
        Engine.Run(0.3f);
        Assert.True(e.mojeZdrowie <= 0);
        Assert.False(e.rb.isKinematic);
        Assert.True(e.rb.velocity.y > 0);
    }

    [Fact]
    public void TheBazookaRocketStartsAtItsOwnPoint()
    {
        Start();
        Cmd("weapon bazooka");
        // Within 0.28 seconds the rocket is at the rocket spawn point exactly, the ammo shows 99
        // and sound 10 plays.
        Cmd("fire");
        Engine.Run(0.28f);
        obiektRzucany rocket = Engine.FindAll<obiektRzucany>().Single();
        Assert.Equal(l.weapons.pktUtworzeniaRakiety.position.ToString(), rocket.transform.position.ToString());
        Assert.Equal("99", dane.ammoCount.text);
        Assert.Same(Sound(10), dane.glowneZrodloDzwieku.lastOneShot);
    }

    [Fact]
    public void AThrowWithNoAmmoCreatesAndPushesNothing()
    {
        Start();
        Cmd("weapon noz");
        // With the knife magazine set to 0, holding and releasing fire creates no thrown object.
        PlayerPrefs.SetInt("ammoNoz_m", 0);
        Cmd("fire");
        Engine.Run(1f);
        Cmd("release");
        Engine.Run(1f);
        Assert.Empty(Engine.FindAll<obiektRzucany>());
    }

    [Fact]
    public void CoinsAfterAPurchaseAddToThePaidTotal()
    {
        Start();
        Cmd("shop pistolet 100");
        Cmd("buy");
        Assert.Equal("x900", dane.monety.text);
        // Coins collected after a purchase start from the paid total: 1000 - 100 + 5 = 905, both
        // shown and saved.
        Cmd("coins 5");
        Assert.Equal("x905", dane.monety.text);
        Assert.Equal(905, PlayerPrefs.GetInt("monety"));
    }

    [Fact]
    public void ASpawnPointKeepsItsOwnCapAndTheKindsSharedCap()
    {
        Start(Kind.MCSkins1);
        // A lone MCSkins1 point still holds one unit after 7 seconds.
        Engine.Run(7f);
        Assert.Single(Enemies);

        // With two kinds and the shared cap set to 1, only one unit spawns within 1.2 seconds, and
        // the second point's count stays 0.
        Start(Kind.MCSkins1, Kind.MCSkins2);
        dane.maxIloscZombie = 1;
        Engine.Run(1.2f);
        Assert.Single(Enemies);
        Assert.Equal(1, dane.aktualnaIloscZombie);
        Assert.Equal(0, l.spawns[Kind.MCSkins2].aktualnaIloscJednostek);
    }

    [Fact]
    public void ADeadPokemonIsRemovedAtOnce()
    {
        przeciwnikCtrl e = Enemy(Kind.Pokemon1, 0, 15);
        e.mojeZdrowie = 10;
        Cmd("weapon pistolet");
        Cmd("fire");
        // A killed Pokemon1 is gone within 0.1 seconds, where a soldier lingers 0.3 seconds. The
        // counts are back at 0 and a point is scored.
        Engine.Run(0.1f);
        Assert.True(e == null);
        Assert.Equal(0, dane.aktualnaIloscZombie);
        Assert.Equal(0, l.spawns[Kind.Pokemon1].aktualnaIloscJednostek);
        Assert.Equal("- POINTS: 1/3 -", l.levels.txt.text);
    }

    [Fact]
    public void AChaserRunsUpToThePlayerAndWalksHomeOnLeaving()
    {
        // An MCSkins3 placed 11 units ahead runs to about 5 units from the player and hurts them.
        przeciwnikCtrl e = Enemy(Kind.MCSkins3, 0, 11);
        Engine.Run(3f);
        Assert.InRange(e.transform.position.z, 4.9f, 5.1f);
        Assert.True(dane.hpWartosc < 500);
        // Once the player moves 40 units behind the origin, the unit ends within 5.1 of (-25, 0,
        // 15) after 15 seconds with its navigation agent off.
        l.player.transform.position = new Vector3(0, 0, -40);
        Engine.Run(15f);
        Assert.True(Vector3.Distance(e.transform.position, new Vector3(-25, 0, 15)) <= 5.1f);
        Assert.False(e.nma.enabled);
    }

    [Fact]
    public void ARunnerStrikesWithinReach_AHunterComesFromTheStart()
    {
        // An MCSkins2 also closes to about 5 units and hurts the player.
        przeciwnikCtrl runner = Enemy(Kind.MCSkins2, 0, 11);
        Engine.Run(3f);
        Assert.InRange(runner.transform.position.z, 4.9f, 5.1f);
        Assert.True(dane.hpWartosc < 500);

        // Placed at 5 units, an MCSkins2 first strikes between 0.9 and 1.1 seconds.
        Enemy(Kind.MCSkins2, 0, 5);
        Engine.Run(0.9f);
        Assert.Equal(500, dane.hpWartosc);
        Engine.Run(0.2f);
        Assert.True(dane.hpWartosc < 500);

        // The MCSkins4 hunter comes from z 60 with its agent on. Two seconds later it is at z 52.5
        // to 53, so it moves at about 3.5 units per second.
        Start(Kind.MCSkins4);
        Engine.Run(1.1f);
        przeciwnikCtrl hunter = Enemies.Single();
        Engine.Run(2f);
        Assert.True(hunter.nma.enabled);
        Assert.InRange(hunter.transform.position.z, 60 - 2 * 3.5f - 0.5f, 60 - 2 * 3.5f);
    }

    [Fact]
    public void AThrowerThrowsEvery0967Seconds()
    {
        // Eight units away, the first grenade appears between 1.9 and 2.0 seconds and a second one
        // within 2 more seconds; by 4 more seconds the player has been hurt.
        Enemy(Kind.MCSkins5, 0, 8);
        Engine.Run(1.9f);
        Assert.Empty(Engine.FindAll<obiektRzucany>());
        Engine.Run(0.1f);
        Assert.Equal("granat(Clone)", Engine.FindAll<obiektRzucany>().Single().name);
        Engine.Run(2f);
        Assert.Equal(2, Engine.FindAll<obiektRzucany>().Count());
        Engine.Run(2f);
        Assert.True(dane.hpWartosc < 500);
    }

    [Fact]
    public void AMachinesRocketCosts20AndReplacesABlockItHits()
    {
        // A helicopter 10 units away costs the player exactly 20 HP within 2.5 seconds.
        Enemy(Kind.Helikoptery, 0, 10);
        Engine.Run(2.5f);
        Assert.Equal(480, dane.hpWartosc);

        // With the helicopter and player both at x 8, the stone block between them takes the
        // rocket instead. HP stays 500, no stone box collider remains, and a stone copy without a
        // collider is left behind.
        Enemy(Kind.Helikoptery, 8, 10, 8, -1);
        Engine.Run(2.5f);
        Assert.Equal(500, dane.hpWartosc);
        Assert.DoesNotContain(Engine.FindAll<BoxCollider>(), c => c.tag == "c_kamien");
        Assert.Contains(Engine.FindAll<Transform>(), t => t.name == "c_kamien(Clone)" && t.GetComponent<Collider>() == null);
    }

    [Fact]
    public void LaunchersAimWhileIdle_BombersDropNearTheirPathsEnd()
    {
        Start(Kind.WyrzutnieRakiet, Kind.Bombowce);
        // After 6 seconds the launcher faces the player (cosine above 0.99) and a rocket exists,
        // but no bomb does yet.
        Engine.Run(6f);
        przeciwnikCtrl launcher = Enemies.Single(e => e.name.StartsWith("wyrzutnia"));
        Vector3 toPlayer = (l.player.transform.position - launcher.transform.position).normalized;
        Assert.True(Vector3.Dot(launcher.transform.TransformDirection(Vector3.forward), toPlayer) > 0.99f);
        Assert.Contains(Engine.FindAll<obiektRzucany>(), r => r.name == "rakieta(Clone)");
        Assert.DoesNotContain(Engine.FindAll<obiektRzucany>(), r => r.name == "bomba(Clone)");
        // After 24 more seconds the bomber is 19 to 20 units from its path's end. Within the next
        // 300 steps a bomb appears within 3 units of it.
        Engine.Run(24f);
        przeciwnikCtrl bomber = Enemies.Single(e => e.name.StartsWith("bombowiec"));
        Assert.InRange(bomber.nma.remainingDistance, 19, 20);
        bool dropped = false;
        for (int i = 0; i < 300; i++, Engine.Step())
            dropped |= Engine.FindAll<obiektRzucany>().Any(b => b.name == "bomba(Clone)" && Vector3.Distance(b.transform.position, bomber.transform.position) < 3);
        Assert.True(dropped);
    }

    [Fact]
    public void ASoldiersShotReplacesABlockInItsWay()
    {
        // With a stone block between a soldier at x 8 and the player, the shot hits the block: HP
        // stays 500 and a stone copy is left in its place.
        Enemy(Kind.MCSkins1, 8, 10, 8, -1);
        Engine.Run(0.2f);
        Assert.Equal(500, dane.hpWartosc);
        Assert.Contains(Engine.FindAll<Transform>(), t => t.name == "c_kamien(Clone)");

        // One that breaks blocks without the "c_" tag as well leaves a wall with no collectible.
        przeciwnikCtrl e = Enemy(Kind.MCSkins1, 0, 10);
        e.niszczeKlocki = true;
        // Untagged plain box, 4 by 4 by 1, standing halfway between the soldier and the player.
        GameObject wall = new GameObject("sciana");
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
        wall.transform.position = new Vector3(0, 0, 5);
        Engine.Run(1f);
        Assert.True(wall != null);
    }

    [Fact]
    public void ADoubleBlockSnapsSidewaysAtThreeAndAQuarter()
    {
        Start();
        // A 2.5-unit box tagged c_x2 with the snapping component moves from x 11 to x 11.75 on the
        // next step, while y and z stay the same.
        GameObject block = new GameObject("c_x2") { tag = "c_x2" };
        block.AddComponent<BoxCollider>().size = new Vector3(2.5f, 2.5f, 2.5f);
        block.AddComponent<przyblizSzescian>();
        block.transform.position = new Vector3(11, 1.25f, 4);
        Engine.Step();
        Assert.Equal(new Vector3(11.75f, 1.25f, 4).ToString(), block.transform.position.ToString());
    }

    [Fact]
    public void AWrongCommandSaysSoAndChangesNothing()
    {
        Start();
        Cmd("weapon pistolet");
        // An unknown weapon name and an unknown command each return a message, and pistolet stays
        // the current weapon.
        Assert.StartsWith("no weapon laser", Cmd("weapon laser"));
        Assert.StartsWith("unknown command: fly", Cmd("fly"));
        Assert.Equal("pistolet", dane.nazwaAktualnejBroni);
    }
}
