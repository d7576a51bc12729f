/*
 * Each test registers a scene-building action under the name "Test", loads it, sets any input
 * axes, runs the frame loop for a number of seconds, then asserts on velocities, rotations,
 * collider shapes and which objects still exist. Scene builds use Body to make tagged objects with
 * a half-unit box collider and a Rigidbody2D. The logging test builds no scene and captures
 * Console.Out instead.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Small scenes built in the test's own process and run through the stand-in's frame loop.
public class SceneTests
{
    static void Scene(Action build)
    {
        // The tests read their captured locals right after Scene returns, so they rely on Load
        // running the build action before returning.
        Host.Scenes["Test"] = build;
        Host.Load("Test");
    }

    static Rigidbody2D Body(string tag, float x, float y)
    {
        // The tag doubles as the name, and Body returns the Rigidbody2D, so callers reach the
        // object through its gameObject.
        GameObject g = new GameObject(tag) { tag = tag };
        g.transform.position = new Vector3(x, y);
        g.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        return g.AddComponent<Rigidbody2D>();
    }

    [Fact]
    public void BoatMovesAndItsMagnetPullsOnlyTreasureBelowIt()
    {
        BoatController boat = null;
        Rigidbody2D below = null, aside = null;
        Scene(() =>
        {
            Body("MainCamera", 0, 10).gameObject.AddComponent<Camera>();
            boat = Body("Boat", 0, 4).gameObject.AddComponent<BoatController>();
            boat.gameObject.AddComponent<Animator>();
            boat.hull = boat.GetComponent<Rigidbody2D>();
            boat.magnetBox = boat.GetComponent<BoxCollider2D>();
            // The boat sits at x 0, so only the treasure at x 0 is under it; the test expects that
            // one to gain upward velocity while the one at x 3 stays at exactly 0.
            below = Body("Treasure", 0, 0);
            aside = Body("Treasure", 3, 0);
            below.gameObject.AddComponent<TreasureController>();
            aside.gameObject.AddComponent<TreasureController>();
        });
        // A Horizontal input of -1 is expected to give the hull a negative x velocity and to set
        // the Animator's Direction float to -1.
        Host.Axes["Horizontal"] = -1;
        Host.Axes["Fire1"] = 1;
        Host.Run(0.2f);
        // Cleared here so these inputs don't stay set for other tests that use Host.
        Host.Axes.Clear();
        Assert.True(boat.hull.velocity.x < 0);
        Assert.Equal(-1, boat.GetComponent<Animator>().GetFloat("Direction"));
        Assert.True(below.velocity.y > 0);
        Assert.Equal(0, aside.velocity.y);
    }

    [Fact]
    public void BombfishLaunchesAndTurnsWithItsHeadingAndExplodesOnceOnTwoTreasures()
    {
        BombfishController fish = null;
        Scene(() =>
        {
            fish = Body("Fish", 0, 0).gameObject.AddComponent<BombfishController>();
            fish.explosionPrefab = Host.Prefab(new GameObject("Blast"));
            // The two treasures are both close to the fish, yet exactly one Blast is expected.
            Body("Treasure", 0.8f, 0.2f);
            Body("Treasure", 0.8f, -0.2f);
        });
        Host.Run(0.02f);
        // A left heading pairs with a y rotation of 0 and a right heading with 180.
        Assert.Equal((BombfishController.DirEnum.LEFT, 0f), (fish.Direction, fish.transform.rotation.eulerAngles.y));
        Assert.True(fish.GetComponent<Rigidbody2D>().velocity.x < 0);
        // Overwriting the velocity flips the heading, and the heading is expected to follow the
        // sign of x.
        fish.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
        Host.Run(0.04f);
        Assert.Equal((BombfishController.DirEnum.RIGHT, 180f), (fish.Direction, fish.transform.rotation.eulerAngles.y));
        fish.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
        Host.Run(0.04f);
        Assert.Equal((BombfishController.DirEnum.LEFT, 0f), (fish.Direction, fish.transform.rotation.eulerAngles.y));
        fish.GetComponent<Rigidbody2D>().velocity = new Vector2(2, 0);
        Host.Run(0.5f);
        // A destroyed Unity object converts to false, which is what these asserts check.
        Assert.False(fish.gameObject);
        Assert.Single(Host.Objects, g => g.name == "Blast");
    }

    [Fact]
    public void ExplosionGrowsRemovesTreasureSetsOffFishAndBurnsOut()
    {
        CircleCollider2D blast = null;
        Rigidbody2D treasure = null;
        BombfishController fish = null;
        Scene(() =>
        {
            blast = new GameObject("Explosion").AddComponent<CircleCollider2D>();
            blast.isTrigger = true;
            blast.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "boom" };
            blast.gameObject.AddComponent<ExplosionController>();
            treasure = Body("Treasure", 0.9f, 0);
            fish = Body("Fish", -0.6f, 0).gameObject.AddComponent<BombfishController>();
            // With speed 0 the fish stays at -0.6, so it can only be set off by the growing
            // explosion.
            fish.speed = 0;
            fish.explosionPrefab = Host.Prefab(new GameObject("Blast"));
        });
        Host.Run(0.5f);
        // At a radius of about 0.75, the treasure's box (0.65 to 1.15) and the fish's box (-0.85
        // to -0.35) both overlap the circle.
        Assert.InRange(blast.radius, 0.74f, 0.76f);
        Assert.False(treasure.gameObject);
        Assert.False(fish.gameObject);
        Assert.Single(Host.Objects, g => g.name == "Blast");
        // By this point 1.02 seconds have passed in total, and the explosion is expected to be
        // gone.
        Host.Run(0.52f);
        Assert.False(blast.gameObject);
    }

    [Fact]
    public void RapidsSetTheirParticlesAndPushBodiesTheirWay()
    {
        RapidsController left = null, right = null;
        Rigidbody2D inLeft = null, inRight = null;
        Scene(() =>
        {
            // The two rapids are five units apart, so each 4 by 1 area holds only its own
            // treasure.
            foreach (var (y, direction) in new[] { (0f, RapidsController.RapidsDirection.LEFT), (5f, RapidsController.RapidsDirection.RIGHT) })
            {
                RapidsController rapids = new GameObject("Rapids").AddComponent<RapidsController>();
                rapids.transform.position = new Vector3(0, y);
                BoxCollider2D area = rapids.gameObject.AddComponent<BoxCollider2D>();
                area.size = new Vector2(4, 1);
                area.isTrigger = true;
                rapids.particles = rapids.gameObject.AddComponent<ParticleSystem>();
                rapids.speed = 2;
                rapids.direction = direction;
                if (y == 0) left = rapids; else right = rapids;
            }
            inLeft = Body("Treasure", 0, 0);
            inRight = Body("Treasure", 0, 5);
        });
        Host.Run(0.1f);
        Assert.Equal((2f, 2f), (left.particles.startSpeed, left.particles.startLifetime));
        Assert.True(inLeft.velocity.x < 0 && inRight.velocity.x > 0);
    }

    [Fact]
    public void AlignSnapsItsOwnEdgePointsToTheFraction()
    {
        EdgeCollider2D edge = null;
        Scene(() =>
        {
            edge = new GameObject("Floor").AddComponent<EdgeCollider2D>();
            // Each coordinate is expected to snap to the nearest half unit: 1.3 becomes 1.5, -0.2
            // becomes 0, 2.74 becomes 2.5 and 0.26 becomes 0.5.
            edge.points = new[] { new Vector2(1.3f, -0.2f), new Vector2(2.74f, 0.26f) };
            edge.gameObject.AddComponent<AlignColliderPoints>();
        });
        Host.Run(0.02f);
        Assert.Equal(new[] { 1.5f, 0, 2.5f, 0.5f }, edge.points.SelectMany(p => new[] { p.x, p.y }));
    }

    [Fact]
    public void LogReachesThePageOnlyInTheWebPlayer()
    {
        TextWriter console = Console.Out;
        StringWriter page = new StringWriter();
        Console.SetOut(page);
        Game.Log("desktop");
        Application.isWebPlayer = true;
        Game.Log("web");
        // The flag and writer are restored before asserting, so a failed assert can't leave them
        // changed for other tests.
        Application.isWebPlayer = false;
        Console.SetOut(console);
        // Only the web call is expected, written as a console.log call with the message in quotes.
        Assert.Equal("console.log(\"web\")" + Environment.NewLine, page.ToString());
    }
}
