/*
 * Plays a loaded level through the Play base class's scripted commands and checks combat. It
 * covers gun hits and cooldown, enemy fire and the shield, the shrinking zone's drain and filter,
 * the explosion's push and particle scaling, smoke and fire effects, and the enemy's tile. The
 * constructor writes a map, clicks Map1 and waits 60 frames, so every test starts in a running
 * level. At 0.02 seconds per frame, 50 frames are one second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Effects;
using Xunit;

public class CombatTests : Play
{
    public CombatTests()
    {
        WriteMap();
        Run("click Map1", "wait 60");
    }

    static Transform Player => Find("Player").transform;
    static Transform Enemy => Find("Enemy").transform;

    /// <summary>Puts the enemy there, at rest.</summary>
    static void Place(Vector3 position)
    {
        Enemy.position = position;
        Enemy.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }

    /// <summary>
    /// Press and release are one frame apart, so a click advances the game one frame.
    /// </summary>
    static void Click() => Run("key Mouse0 down", "wait 1", "key Mouse0 up");

    /// <summary>Turns the player, and the camera behind it, toward the object.</summary>
    static void Face(Transform target)
    {
        Vector3 d = target.position - Player.position;
        // The needed yaw is atan2 of x over z, so +z is 0 degrees, minus the current yaw, divided
        // by 5 for the look command; a target straight along +x from a player at yaw 0 gives look
        // 18.
        Run($"look {(MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg - Player.eulerAngles.y) / 5} 0", "wait 1");
    }

    static void WaitFor(Func<bool> done)
    {
        // Gives up quietly after 3000 frames, a minute of game time, so an unmet condition shows
        // up in the asserts that follow.
        for (int frame = 0; frame < 3000 && !done(); frame++) Run("wait 1");
    }

    [Fact]
    public void GunHitsTheEnemyInViewOnceASecondWithExplosionAndSmokeAndNotWalls()
    {
        // Turned off the enemy's line, the first shot leaves its health at 100.
        Run("look -18 0", "wait 1");
        Click();
        Assert.Equal(100, Health("Enemy"));
        Face(Enemy);
        Click();
        Assert.Equal(75, Health("Enemy"));
        Assert.Same(Enemy, Find("Explosion").transform.parent);
        Assert.Same(Player, Find("Smoke").transform.parent.parent);
        // Some 21 frames after the hit is under the one-second cooldown, so this click does
        // nothing; after 30 more frames the next click takes another 25.
        Run("wait 20");
        Click();
        Assert.Equal(75, Health("Enemy"));
        Run("wait 30");
        Click();
        Assert.Equal(50, Health("Enemy"));
    }

    [Fact]
    public void EnemyShootsWhatIsAheadFiveOnceASecondWithSmoke()
    {
        Place(new Vector3(0, 0.8f, -5));
        WaitFor(() => Health("Player") < 100);
        Assert.Equal(95, Health("Player"));
        Assert.Same(Enemy, Find("Smoke").transform.parent);
        // 45 frames after the first hit no second one has come; 10 more pass one second and take
        // another 5.
        Run("wait 45");
        Assert.Equal(95, Health("Player"));
        Run("wait 10");
        Assert.Equal(90, Health("Player"));
    }

    [Fact]
    public void ShieldTakesHitsBeforeHealthAndTheEnemysDeathLoadsTheMenu()
    {
        Get<MovingPlayer>("Player").setShield(5);
        Place(new Vector3(0, 0.8f, -5));
        WaitFor(() => Get<MovingPlayer>("Player").shieldHealth < 5);
        Assert.Equal((0, 100f), (Get<MovingPlayer>("Player").shieldHealth, Health("Player")));
        // The shield of 5 soaked the whole first hit, so 52 frames later the next hit goes to
        // health.
        Run("wait 52");
        Assert.Equal(95, Health("Player"));

        Animator enemy = Get<Animator>("Enemy");
        Place(new Vector3(0, 0.8f, 3));
        Run("wait 40");
        Face(Enemy);
        // Each cycle is 53 frames, over the 50-frame cooldown, so all four shots land: 4 × 25
        // takes the enemy from 100 to 0.
        for (int shot = 0; shot < 4; shot++) Run("key Mouse0 down", "wait 51", "key Mouse0 up", "wait 1");
        Assert.Equal(true, enemy.parameters["isDead"]);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void ZoneShrinksAndDrainsThePlayerOutsideWithTheFilterOnUntilItComesBackOrDies()
    {
        Place(new Vector3(-5, 0.8f, 2));
        Image filter = Get<Image>("Filter");
        Target player = Get<Target>("Player");
        Run("key A down", "wait 400", "key A up");
        Assert.False(filter.enabled);
        int start = Time.frameCount;
        WaitFor(() => player.isOutside);
        Assert.True(filter.enabled);
        Assert.InRange(Find("Zone").transform.localScale.x, 26.7f, 26.9f);
        float health = Health("Player");
        Run("wait 50");
        // Outside the zone, health falls by 5 every 50 frames, compared to two decimal places.
        Assert.Equal(health - 5, Health("Player"), 2);
        Run("key D down", "wait 50", "key D up", "wait 1");
        Assert.False(player.isOutside || filter.enabled);
        health = Health("Player");
        Run("wait 50");
        Assert.Equal(health, Health("Player"));
        Animator animator = Get<Animator>("Player");
        Run("key A down");
        start = Time.frameCount;
        WaitFor(() => Engine.scene == "Menu");
        // Dying takes health / 5 seconds of 50 frames each, plus up to 60 frames of slack; at
        // health 80 that is 800 to 860 frames.
        Assert.InRange(Time.frameCount - start, health / 5 * 50, health / 5 * 50 + 60);
        Assert.Equal(true, animator.parameters["isDead"]);
        Assert.Equal((CursorLockMode.None, true), (Cursor.lockState, Cursor.visible));
    }

    [Fact]
    public void EnemyOutsideTheZoneDrainsWithoutTheFilter()
    {
        // At z -20 the enemy is outside the zone, and one second drains 5, checked to one decimal,
        // while the filter stays off.
        Place(new Vector3(-0.5f, 0.8f, -20));
        Run("wait 50");
        Assert.True(Get<Target>("Enemy").isOutside);
        Assert.False(Get<Image>("Filter").enabled);
        Assert.Equal(95, Health("Enemy"), 1);
    }

    [Fact]
    public void ExplosionPushesBodiesWithinTenTimesItsMultiplierAndScalesItsParticles()
    {
        GameObject prefab = Get<Target>("Player").explosion;
        Place(new Vector3(0, 0.8f, -12));
        Run("wait 10");
        // A copy 2 units ahead of the player pushes it back along -z, but leaves the enemy,
        // farther off, at rest.
        GameObject small = UnityEngine.Object.Instantiate(prefab, Player.position + new Vector3(0, 0, 2), Quaternion.identity);
        Run("wait 2");
        Assert.True(Player.GetComponent<Rigidbody>().velocity.z < -1);
        Assert.Equal(0, Enemy.GetComponent<Rigidbody>().velocity.z);
        GameObject big = UnityEngine.Object.Instantiate(prefab, Player.position + new Vector3(0, 0, 2), Quaternion.identity);
        // A multiplier of 2 reaches the enemy and doubles startSize to 2, while the first copy
        // keeps 1.
        big.GetComponent<ParticleSystemMultiplier>().multiplier = 2;
        Run("wait 2");
        Assert.True(Enemy.GetComponent<Rigidbody>().velocity.z < 0);
        ParticleSystem particles = big.GetComponent<ParticleSystem>();
        Assert.Equal((2f, 10f, 7.5f, true), (particles.startSize, particles.startSpeed, particles.startLifetime, particles.isPlaying));
        Assert.Equal(1f, small.GetComponent<ParticleSystem>().startSize);
    }

    [Fact]
    public void SmokePlaysARandomClipAndIsExtinguishedAndFireFlickersUntilExtinguished()
    {
        GameObject smokePrefab = Get<InstantiateSmoke>("Enemy").smokePrefabs;
        var smokes = Enumerable.Range(0, 20).Select(i => UnityEngine.Object.Instantiate(smokePrefab, Vector3.zero, Quaternion.identity)).ToList();
        Run("wait 1");
        // Twenty copies each pick a clip, and exactly two different ones must turn up among them.
        Assert.Equal(2, smokes.Select(s => s.GetComponent<AudioSource>().clip).Distinct().Count());
        Assert.Contains("(sound) Extinguish 2", output.ToString());
        smokes[0].GetComponent<ExtinguishableParticleSystem>().Extinguish();
        Assert.False(smokes[0].GetComponent<ParticleSystem>().emission.enabled);

        GameObject explosion = UnityEngine.Object.Instantiate(Get<Target>("Player").explosion, Vector3.zero, Quaternion.identity);
        Transform fire = explosion.transform.GetComponentInChildren<FireLight>().transform;
        var intensities = new HashSet<float>();
        for (int frame = 0; frame < 20; frame++)
        {
            Run("wait 1");
            intensities.Add(fire.GetComponent<Light>().intensity);
            Vector3 offset = fire.localPosition - Vector3.up;
            // The flickering light may wander at most 0.5 along each axis from one unit above its
            // origin.
            Assert.True(Math.Abs(offset.x) <= 0.5f && Math.Abs(offset.y) <= 0.5f && Math.Abs(offset.z) <= 0.5f);
        }
        Assert.True(intensities.Count > 10 && intensities.All(i => i >= 0 && i <= 2));
        fire.GetComponent<FireLight>().Extinguish();
        Vector3 stopped = fire.localPosition;
        Run("wait 5");
        Assert.Equal(stopped, fire.localPosition);
        Assert.False(fire.GetComponent<Light>().enabled);
    }

    [Fact]
    public void MovingEnemyFollowsTheEnemysTile()
    {
        Place(new Vector3(-5, 1.5f, 2));
        Run("wait 30");
        MovingEnemy moving = Get<MovingEnemy>("Enemy");
        Assert.Equal((10f, 17f), (moving.enemyX, moving.enemyY));
    }
}
