/*
 * Exercises the tanks scene: keys spawn player, enemy and friendly tanks, clicks and touches steer
 * the player, AI tanks pick targets, follow and hold range, and both guns deal damage down to a
 * wreck. Spawn sets up each new tank between two frames, so later runs see it already configured.
 * Flat gives ground distance for the range checks.
 */
using System;
using UnityEngine;
using Xunit;
using static Play;

public class TankTests
{
    // Spawns one tank with its key and puts it at (x, 0, z) before its Start.
    static TankBehaviour Spawn(Host host, string key, float x, float z, bool? ai = null, float yaw = 0)
    {
        Do(host, "tap " + key, "run 0.017");
        GameObject[] tanks = GameObject.FindGameObjectsWithTag("Tank");
        // The newest tank is taken to be the last one tagged Tank.
        GameObject tank = tanks[tanks.Length - 1];
        tank.transform.position = new Vector3(x, 0, z);
        tank.transform.rotation = Quaternion.Euler(0, yaw, 0);
        TankBehaviour behaviour = tank.GetComponent<TankBehaviour>();
        // A null ai keeps the prefab's own isAI.
        behaviour.isAI = ai ?? behaviour.isAI;
        Do(host, "run 0.017");
        return behaviour;
    }

    /// <summary>
    /// Ignores height: from (3, 7, 4) to the origin it gives 5.
    /// </summary>
    static float Flat(Component a, Vector3 b) { Vector3 d = a.transform.position - b; d.y = 0; return d.magnitude; }

    [Fact]
    public void KeysSpawnTanksAtTheCameraOneAFrame()
    {
        // The player tank appears under the rig at y 0 with the rig's yaw, and e and f tapped
        // together spawn only the enemy that frame. Over 40 seeds the enemy lands in -15..14 on x
        // and z, and the friendly lands in -5..4.
        Host host = Scene("tanks", "place CameraRig 3 20 -2 45", "tap p", "run 0.1");
        GameObject player = Get("PlayerTank(Clone)");
        Assert.Equal(new Vector3(3, 0, -2), player.transform.position);
        Assert.Equal(45f, player.transform.rotation.eulerAngles.y, 3);
        Do(host, "tap e", "tap f", "run 0.017");
        Assert.NotNull(Get("EnemyTank(Clone)"));
        Assert.Null(Get("FriendlyTank(Clone)"));
        for (int i = 0; i < 40; i++)
        {
            Do(Scene("tanks", "seed " + i, "tap e", "run 0.017"), "tap f", "run 0.017");
            Vector3 enemy = Pos("EnemyTank(Clone)"), friend = Pos("FriendlyTank(Clone)");
            Assert.True(enemy.x >= -15 && enemy.x <= 14 && enemy.z >= -15 && enemy.z <= 14 && enemy.y == 0);
            Assert.True(friend.x >= -5 && friend.x <= 4 && friend.z >= -5 && friend.z <= 4);
        }
    }

    [Fact]
    public void PlayerTankDrivesToAClickAndStopsNearIt()
    {
        Host host = Scene("tanks", "tap p", "run 0.5", "click 700 500", "run 8");
        Vector3 p = Pos("PlayerTank(Clone)");
        Assert.InRange(p.x, 4.8f, 6.5f);
        Assert.InRange(p.z, 2.8f, 4.2f);
        Assert.Equal(0f, p.y, 3);
        Do(host, "run 2");
        Assert.Equal(p.x, Pos("PlayerTank(Clone)").x, 1);
    }

    [Fact]
    public void ATouchOffTheFireButtonsSetsTheTargetAndOneOnThemDoesNot()
    {
        // A touch at (880, 40) is on a fire button, so the player stays at the origin; a touch at
        // (324, 200) drives it near (-5.65, 0, -5.53).
        Host host = Scene("tanks", "tap p", "run 0.5", "touch 0 Began 880 40", "run 3");
        Assert.Equal(Vector3.zero, Pos("PlayerTank(Clone)"));
        Do(host, "touch 0 Began 324 200", "run 6");
        Assert.True(Flat(Get("PlayerTank(Clone)").transform, new Vector3(-5.65f, 0, -5.53f)) < 4);
    }

    [Fact]
    public void AITankDrivesToANearEnemyAndHoldsWithinComeCloserRange()
    {
        Host host = Scene("tanks");
        TankBehaviour player = Spawn(host, "p", 0, 0);
        // Placed nine units away and facing the player, the AI enemy targets it and stops 3.5 to
        // 5.2 short. An enemy placed 30 away finds no target and stays put.
        TankBehaviour enemy = Spawn(host, "e", 9, 0, yaw: 270);
        Do(host, "run 6");
        Assert.Equal(player.gameObject, enemy.targetEnemy);
        Assert.InRange(Flat(enemy, player.transform.position), 3.5f, 5.2f);
        TankBehaviour far = Spawn(host, "e", 0, 30);
        Do(host, "run 3");
        Assert.Null(far.targetEnemy);
        Assert.Equal(30f, far.transform.position.z, 1);
    }

    [Fact]
    public void AIFollowerClosesOnItsLeaderWhenNoEnemyIsNear()
    {
        Host host = Scene("tanks");
        TankBehaviour leader = Spawn(host, "p", 0, 0);
        TankBehaviour follower = Spawn(host, "f", 9, 0);
        Do(host, "run 10");
        Assert.InRange(Flat(follower, leader.transform.position), 2f, 5f);
    }

    [Fact]
    public void ATankJustAheadBlocksEvenWhenAnotherIsCheckedAfterIt()
    {
        Host host = Scene("tanks");
        TankBehaviour mover = Spawn(host, "f", 0, 0);
        // The non-AI friendly at (2.2, 4) stops the mover near z 1, even with the enemy at (0, 9)
        // present; without it, the mover gets past z 3.
        Spawn(host, "f", 2.2f, 4, false);
        Spawn(host, "e", 0, 9, false);
        Do(host, "run 5");
        Assert.InRange(mover.transform.position.z, 0.5f, 1.5f);

        host = Scene("tanks");
        mover = Spawn(host, "f", 0, 0);
        Spawn(host, "e", 0, 9, false);
        Do(host, "run 5");
        Assert.True(mover.transform.position.z > 3);
    }

    [Fact]
    public void MainGunHitsOncePerCooldownPushesAndRecoils()
    {
        Host host = Scene("tanks");
        TankBehaviour player = Spawn(host, "p", 0, 0);
        // The target is spawned with f but takes hits all the same. One shot from 6 away takes 10
        // armor, sets the bar to 0.9, pushes the target to +z and the shooter to -z, and puts
        // GunHit at z 4.5. A tap 0.217 s later does nothing, one 1.217 s after the first hits, and
        // nothing hits from 11 away.
        TankBehaviour enemy = Spawn(host, "f", 0, 6);
        Do(host, "run 0.1", "tap x", "run 0.017");
        Assert.Equal(90f, enemy.armor);
        Assert.Equal(0.9f, enemy.armorBar.localScale.x);
        Assert.True(enemy.rigidbody.velocity.z > 5 && player.rigidbody.velocity.z < -5);
        Assert.True(Script<TankGun>("PlayerTank(Clone)").muzzleFlash.emit);
        Assert.Equal(4.5f, Get("PlayerTank(Clone)").transform.Find("GunHit").position.z, 2);
        Do(host, "run 0.2", "tap x", "run 0.5");
        Assert.Equal(90f, enemy.armor);
        Assert.False(Script<TankGun>("PlayerTank(Clone)").muzzleFlash.emit);
        Do(host, "run 0.5", "tap x", "run 0.1");
        Assert.Equal(80f, enemy.armor);
        enemy.transform.position = new Vector3(0, 0, 11);
        Do(host, "run 1", "tap x", "run 0.1");
        Assert.Equal(80f, enemy.armor);
    }

    [Fact]
    public void AHitOnABodyWithNoRigidbodyDoesNothing()
    {
        Host host = Scene("tanks");
        Spawn(host, "p", 0, 0);
        TankBehaviour enemy = Spawn(host, "e", 0, 6, false);
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 0, 3);
        // A collider with no Rigidbody between the tanks takes the shot, so the enemy keeps 100
        // armor and no hit particles emit.
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.5f);
        Do(host, "run 0.1", "tap x", "run 0.017");
        Assert.Equal(100f, enemy.armor);
        Assert.False(Script<TankGun>("PlayerTank(Clone)").hitParticles.emit);
    }

    [Fact]
    public void AITanksFireBothGunsByThemselves()
    {
        Host host = Scene("tanks");
        TankBehaviour player = Spawn(host, "p", 0, 0);
        Spawn(host, "e", 0, 4.5f, true, 180);
        Do(host, "run 2.1");
        // Three shells at most in 2.1 s: the rest is the machine gun's.
        Assert.InRange(player.armor, 40f, 69.5f);
    }

    [Fact]
    public void MachineGunFiresWhileZIsHeldOrItsButtonToggles()
    {
        Host host = Scene("tanks");
        Spawn(host, "p", 0, 0);
        TankBehaviour enemy = Spawn(host, "e", 0, 4, false);
        // Holding z for 0.98 s takes 5 armor, and about 0.49 s with the button toggled on takes
        // 2.5; from 7.4 away, firing takes nothing.
        Do(host, "run 0.1", "hold z", "run 0.98", "release z", "run 1");
        Assert.Equal(95f, enemy.armor, 3);
        Do(host, "touch 0 Began 880 40", "run 0.017", "touch 0 Stationary 880 40", "run 0.47", "touch 0 Began 880 40", "run 1");
        Assert.Equal(92.5f, enemy.armor, 3);
        enemy.transform.position = new Vector3(0, 0, 7.4f);
        Do(host, "hold z", "run 1");
        Assert.Equal(92.5f, enemy.armor, 3);
    }

    [Fact]
    public void DamageSetsTheClampedBarAndAtZeroLeavesAWreckThatGoesAfterItsTimeOut()
    {
        Host host = Scene("tanks");
        TankBehaviour player = Spawn(host, "p", 0, 0);
        TankBehaviour enemy = Spawn(host, "e", 0, 6, false);
        Do(host, "run 1.1");
        // A negative amount leaves the bar clamped at 1.
        enemy.SendMessage("doDamage", -60f);
        Assert.Equal(1f, enemy.armorBar.localScale.x);
        // With armor at 25, two shots leave 5 and the third destroys the tank; the wreck prefab is
        // set to detach its children.
        Do(host, "set DestroyedTank TimedObjectDestructor detachChildren true", "set EnemyTank(Clone) TankBehaviour armor 25");
        Assert.Equal(enemy.gameObject, player.targetEnemy);
        Do(host, "tap x", "run 1.1", "tap x", "run 1.1");
        Assert.Equal(5f, enemy.armor);
        Do(host, "tap x", "run 0.1");
        // Unity's == reports a destroyed object as null while the C# reference remains, which is
        // why this check cannot use Assert.Null.
        Assert.True(enemy == null);
        Assert.Null(Get("EnemyTank(Clone)"));
        Assert.True(player.targetEnemy == null);
        // The wreck takes the tank's spot at y 0.3 and lasts between 4.8 and 5 s, and its detached
        // Smoke outlives it.
        Assert.Equal(new Vector3(0, 0.3f, 6), Pos("DestroyedTank(Clone)"));
        Do(host, "run 4.8");
        Assert.NotNull(Get("DestroyedTank(Clone)"));
        Do(host, "run 0.2");
        Assert.Null(Get("DestroyedTank(Clone)"));
        Assert.NotNull(Get("Smoke"));
    }
}
