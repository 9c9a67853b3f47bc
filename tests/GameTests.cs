/*
 * Checks the game's features on the example's scene: each test loads it with seed 1, usually lets
 * a second run so the board is built and carved, then moves bats by hand or by pressed keys and
 * runs frames before asserting on cells, positions, the bats' flags and sonar angles. Every helper
 * acts through the one static engine, so tests run one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each feature on the example's scene, driven through the stand-in's frames and keys.
/// </summary>
public class GameTests
{
    // The corridors have been carved after a second.
    static GameScene Started()
    {
        // Seed 1 fixes Random, so every test sees the same board; the second is 60 frames.
        GameScene scene = GameScene.Load(1);
        GameScene.Run(1);
        return scene;
    }

    static bool Open(GameScene scene, int x, int y)
    {
        GameObject cell = scene.Board.Matriz[x].Filas[y];
        return !(cell && cell.name == "Wall");
    }

    static bool AtCentre(GameObject thing, int x, int y) =>
        Vector2.Distance(thing.transform.position, new Vector2(x, y)) < 0.02f;

    static BatCollision Body(GameObject bat) => bat.transform.GetComponentInChildren<BatCollision>();

    static void Put(GameObject thing, int x, int y)
    {
        thing.transform.position = new Vector2(x, y);
        // Six frames after the teleport let the engine's overlap pass send OnTriggerEnter2D for
        // whatever the bat now stands on.
        GameScene.Run(0.1f);
    }

    // A column of at least three open cells, from top down to bottom, with a wall below bottom.
    static (int x, int top, int bottom) Column(GameScene scene)
    {
        // Scans columns left to right and each from the top down; the first three stacked open
        // cells set top, and bottom then runs down while cells stay open. For example, with no
        // such run in x 0 to 2 and x 3 open exactly from y 8 down to 5, it returns (3, 8, 5).
        for (int x = 0; x < scene.Board.Width; x++)
            for (int y = scene.Board.Height - 1; y >= 2; y--)
                if (Open(scene, x, y) && Open(scene, x, y - 1) && Open(scene, x, y - 2))
                {
                    int bottom = y - 2;
                    while (Open(scene, x, bottom - 1)) bottom--;
                    return (x, y, bottom);
                }
        throw new System.InvalidOperationException("no column");
    }

    // Row 5 keeps position 9 level with 2; with seed 1, row 4 puts it across 2 from the second
    // corridor's target, which the third corridor's y steps must not follow.
    [Theory]
    [InlineData(5)]
    [InlineData(4)]
    public void MapOpensEveryPositionAndJoinsEachCorridorBetweenItsEnds(int row9)
    {
        GameScene scene = GameScene.Load(1);
        // Set before the first frame, since MapGenerate reads Posiciones in Start.
        scene.Board.Posiciones[9] = new Vector2(12, row9);
        GameScene.Run(1);
        (int x, int y)[] ends = scene.Board.Posiciones.Select(p => ((int)p.x, (int)p.y)).ToArray();
        Assert.All(ends, e => Assert.True(Open(scene, e.x, e.y)));

        int[] targets = { 3, 4, 5, 6, 7, 8 };
        (int from, int[] to)[] corridors = { (0, targets), (1, targets), (2, new[] { 9 }), (3, new[] { 4 }), (7, new[] { 8 }), (5, new[] { 6 }) };
        foreach ((int from, int[] to) in corridors)
            Assert.Contains(to, t => Joined(scene, ends[from], ends[t]));
    }

    // Whether open cells inside the box that the two ends span lead from one to the other.
    static bool Joined(GameScene scene, (int x, int y) from, (int x, int y) to)
    {
        // A breadth-first search kept inside the box the two ends span: from (1, 1) to (3, 2) only
        // x 1 to 3 and y 1 to 2 are explored, so a path that detours outside does not count.
        HashSet<(int, int)> reached = new HashSet<(int, int)> { from };
        Queue<(int x, int y)> next = new Queue<(int x, int y)>(reached);
        while (next.Count > 0)
        {
            (int x, int y) = next.Dequeue();
            foreach ((int nx, int ny) in new[] { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) })
                if (nx >= System.Math.Min(from.x, to.x) && nx <= System.Math.Max(from.x, to.x) && ny >= System.Math.Min(from.y, to.y)
                    && ny <= System.Math.Max(from.y, to.y) && Open(scene, nx, ny) && reached.Add((nx, ny)))
                    next.Enqueue((nx, ny));
        }
        return reached.Contains(to);
    }

    [Theory]
    [InlineData(1, new[] { KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.UpArrow, KeyCode.DownArrow })]
    [InlineData(2, new[] { KeyCode.D, KeyCode.A, KeyCode.W, KeyCode.S })]
    public void StepGoesToAnOpenNeighbourAndAWallBlocks(int player, KeyCode[] keys)
    {
        GameScene scene = Started();
        GameObject bat = player == 1 ? scene.Bat1 : scene.Bat2;
        (int x, int y) = GameScene.Cell(bat);
        (int x, int y)[] ahead = { (x + 1, y), (x - 1, y), (x, y + 1), (x, y - 1) };
        // Animator Dir values expected for right, left, up and down, in the order of the key rows.
        int[] dir = { 3, 4, 2, 1 };
        int stepped = 0, blocked = 0;
        for (int k = 0; k < 4; k++)
        {
            Engine.Press(keys[k]);
            GameScene.Run(0.5f);
            Assert.Equal(dir[k], bat.GetComponent<Animator>().GetInteger("Dir"));
            if (Open(scene, ahead[k].x, ahead[k].y))
            {
                Assert.True(AtCentre(bat, ahead[k].x, ahead[k].y));
                stepped++;
                // Moved back without running frames, so every key is tried from the starting cell.
                bat.transform.position = new Vector2(x, y);
            }
            else
            {
                Assert.True(AtCentre(bat, x, y));
                blocked++;
            }
        }
        // The start cell must have both an open and a walled neighbour, or one branch goes
        // untested.
        Assert.True(stepped > 0 && blocked > 0);
    }

    [Fact]
    public void DashRunsToTheWallStunsThenCoolsDown()
    {
        GameScene scene = Started();
        (int x, int top, int bottom) = Column(scene);
        BatMovmentP1 bat = scene.Bat1.GetComponent<BatMovmentP1>();
        Put(scene.Bat1, x, top);

        // The bat faces down until a key turns it.
        Engine.Press(KeyCode.Keypad8);
        // Long enough to cover the column's height at SpeedDash plus 0.1 s, after which the bat
        // should sit stunned at the bottom.
        GameScene.Run((top - bottom) / bat.SpeedDash + 0.1f);
        Assert.True(bat.Stunned);
        Assert.Equal((x, bottom), GameScene.Cell(scene.Bat1));
        // The cooldown label at the stun, compared after 1.5 s to show it has counted down.
        string label = bat.delaydash.text;

        GameScene.Run(1.5f);
        Assert.False(bat.Stunned);
        Assert.True(AtCentre(scene.Bat1, x, bottom));
        Assert.True(bat.delaydash.enabled);
        Assert.True(int.Parse(bat.delaydash.text) < int.Parse(label));

        Engine.Press(KeyCode.UpArrow);
        GameScene.Run(0.5f);
        Engine.Press(KeyCode.Keypad8);
        GameScene.Run(0.5f);
        // The step up reaches bottom + 1, and the dash pressed next is still cooling down, so the
        // bat stays there.
        Assert.True(AtCentre(scene.Bat1, x, bottom + 1));
    }

    [Fact]
    public void GrassIsTakenAndItsPickupDestroyed()
    {
        GameScene scene = Started();
        (int x, int y) = GameScene.Cell(scene.Grass);
        Put(scene.Bat1, x, y);
        Assert.True(Body(scene.Bat1).GrassHopper);
        Assert.True(Body(scene.Bat1).SpriteGrass.activeInHierarchy);
        Assert.False(scene.Grass);
    }

    /// <summary>
    /// A P2 bat has no BatMovmentP1, so GetComponent gives null and the second branch runs.
    /// </summary>
    static bool Stunned(GameObject bat) =>
        bat.GetComponent<BatMovmentP1>() ? bat.GetComponent<BatMovmentP1>().Stunned : bat.GetComponent<BatMovmentP2>().Stunned;

    [Theory]
    [InlineData(2, false)]
    [InlineData(2, true)]
    [InlineData(1, false)]
    public void ADashingBatStealsTheGrassFromACarrierThatIsNotDashing(int thief, bool carrierDashes)
    {
        GameScene scene = Started();
        GameObject robber = thief == 1 ? scene.Bat1 : scene.Bat2, carrier = thief == 1 ? scene.Bat2 : scene.Bat1;
        (int x, int y) = GameScene.Cell(scene.Grass);
        Put(carrier, x, y);
        (int column, int top, _) = Column(scene);
        // The carrier, holding the grass, goes just below the robber, which dashes down its
        // facing; only Bat1 is ever turned up, and the one row where the carrier dashes has Bat1
        // as carrier.
        Put(carrier, column, top - 1);
        Put(robber, column, top);
        if (carrierDashes)
        {
            scene.Bat1.GetComponent<BatMovmentP1>().direction = 'u';
            Engine.Press(KeyCode.Keypad8);
        }

        Engine.Press(thief == 1 ? KeyCode.Keypad8 : KeyCode.J);
        GameScene.Run(0.3f);
        // The grass changes hands only when the carrier was not dashing.
        Assert.Equal(!carrierDashes, Body(robber).GrassHopper);
        Assert.Equal(carrierDashes, Body(carrier).GrassHopper);
        if (carrierDashes) return;

        // The victim is stunned for a second: its keys do nothing, then it is free.
        Assert.True(Stunned(carrier));
        Engine.Press(thief == 1 ? KeyCode.W : KeyCode.UpArrow);
        GameScene.Run(0.5f);
        // Still at top - 1 after 0.8 s in all, since the stun ignores the key.
        Assert.True(AtCentre(carrier, column, top - 1));
        GameScene.Run(0.5f);
        Assert.False(Stunned(carrier));
    }

    [Fact]
    public void TheDoorWinsOnlyWithTheGrass()
    {
        GameScene scene = Started();
        BatCollision body = Body(scene.Bat1);
        (int x, int y) = GameScene.Cell(scene.Door);
        Put(scene.Bat1, x, y);
        // Without the grass, the door leaves LIGHT off and the bat's scale at 1.
        Assert.False(body.LIGHT.activeInHierarchy);
        Assert.Equal(1, scene.Bat1.transform.localScale.x);

        (int gx, int gy) = GameScene.Cell(scene.Grass);
        Put(scene.Bat1, gx, gy);
        Put(scene.Bat1, x, y);
        Assert.True(body.LIGHT.activeInHierarchy);
        // With the grass, the same door turns LIGHT on and scales the bat to 10.
        Assert.Equal(10, scene.Bat1.transform.localScale.x);
    }

    [Theory]
    [InlineData("Speed", 15, 5, 60, 40)]
    [InlineData("Dash", 10, 2, 60, 40)]
    [InlineData("Sonar", 10, 5, 92.3f, 75)]
    public void AMaskUpgradesOnceOnly(string mask, float lerp, float delay, float angle, float factor)
    {
        GameScene scene = Started();
        BatMovmentP1 bat = scene.Bat1.GetComponent<BatMovmentP1>();
        GenerateSonar sonar = scene.Bat1.GetComponent<GenerateSonar>();
        BatCollision body = Body(scene.Bat1);
        GameObject pickup = new[] { scene.Speed, scene.Dash, scene.Sonar }.Single(m => m.name == mask);
        GameObject sprite = new[] { body.SpeedSprite, body.DashSprite, body.SonarSprite }.Single(s => s.name.StartsWith(mask));
        (int x, int y) = GameScene.Cell(pickup);
        Put(scene.Bat1, x, y);
        Assert.Equal((lerp, delay, angle, factor, factor), (bat.LerpFactor, bat.DelayDash, sonar.AngleSpot, sonar.open, sonar.close));
        Assert.True(sprite.activeInHierarchy);
        Assert.False(pickup);
        // The pulses watched after the pickup open to within 2 of the new AngleSpot, as each new
        // pulse copies it.
        Assert.InRange(Watch(scene.Bat1, 3.5f).widest, angle, angle + 2);

        bat.LerpFactor = 10;
        bat.DelayDash = 5;
        sonar.AngleSpot = 60;
        // A second pickup of the same mask on the bat survives six frames and leaves the reset
        // values alone.
        GameObject again = GameScene.Pickup(mask, new Vector2(x, y));
        GameScene.Run(0.1f);
        Assert.True(again);
        Assert.Equal((10f, 5f, 60f), (bat.LerpFactor, bat.DelayDash, sonar.AngleSpot));
    }

    [Theory]
    [InlineData(false, 2)]
    [InlineData(true, 1)]
    public void SonarPulseOpensToAngleSpotClosesAndIsRenewedUnlessKept(bool notDestroy, int pulses)
    {
        GameScene scene = GameScene.Load(1);
        // Set on the template, so every pulse copy taken from it carries notDestroy.
        scene.Bat1.GetComponent<GenerateSonar>().Pulse.GetComponent<CreateSonar>().notDestroy = notDestroy;
        (float widest, int closings, int seen, float last) = Watch(scene.Bat1, 4);
        Assert.InRange(widest, 60, 62);
        Assert.Equal(1, closings);
        Assert.Equal(pulses, seen);
        // Either way the angle at the end of the four seconds is above 2.
        Assert.True(last > 2);
    }

    // Frame by frame: the widest angle, how often a pulse closed to 2, how many pulses, the last angle.
    static (float widest, int closings, int pulses, float last) Watch(GameObject bat, float seconds)
    {
        float widest = 0, before = 0;
        int closings = 0, pulses = 0;
        Light last = null;
        for (int i = 0; i < seconds * 60; i++)
        {
            Engine.Frame();
            Light pulse = bat.transform.GetComponentInChildren<Light>();
            if (!pulse) continue;
            // A different Light means GenerateSonar has sent a new pulse.
            if (pulse != last) pulses++;
            // Counted once per fall from above 2 to 2 or below.
            if (pulse.spotAngle <= 2 && before > 2) closings++;
            widest = System.Math.Max(widest, pulse.spotAngle);
            before = pulse.spotAngle;
            last = pulse;
        }
        // before holds the angle from the last frame that had a pulse.
        return (widest, closings, pulses, before);
    }
}
