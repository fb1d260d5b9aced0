/*
 * Exercises the built scene end to end. Each test sends instruction lines through Scene.Do, or
 * calls Engine.Step to count frames, then asserts on HUD texts, wave counts, the objects tagged
 * Plant, player movement and animator values, and the two scissor minigames. Several tests write
 * script fields such as currency, lives or waves directly to reach a state quickly. The helpers
 * walk the player up to a target and time Space presses against the moving scissor.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so that no two run at once: the scripts share static state. Each builds a fresh scene.
public class GameTests
{
    readonly Scene s = Scene.Build();

    /// <summary>
    /// Plays one 0.02 second wait first, so the scripts' start-up has run before a test reads the
    /// scene.
    /// </summary>
    public GameTests() => s.Do("- 0.02");

    /// <summary>
    /// Read anew on each use, so a destroyed plant drops out after the frame that carries out its
    /// destroy.
    /// </summary>
    GameObject[] Plants => Engine.Objects.Where(o => o.tag == "Plant").ToArray();

    void WalkTo(GameObject target)
    {
        Vector2 p = s.player.transform.position, t = target.transform.position;
        Walk(t.x - p.x, "D", "A");
        Walk(t.y - p.y, "W", "S");
    }

    /// <summary>
    /// Stops 0.6 short of the target so the player ends within reach of it. At speed 1, a gap of 3
    /// holds D for (3 - 0.6) / 1 = 2.4 seconds. InvariantCulture keeps a dot as the decimal
    /// separator.
    /// </summary>
    void Walk(float d, string plus, string minus) =>
        s.Do((d > 0 ? plus : minus) + " " + ((Math.Abs(d) - 0.6f) / s.player.speed).ToString(CultureInfo.InvariantCulture));

    void Cut(float x)
    {
        // Waits frame by frame until the scissor is within 1 unit of x, giving up after 1000
        // frames, then presses Space for one frame whether or not it got there.
        for (int i = 0; i < 1000 && Math.Abs(s.scissor.transform.position.x - x) > 1; i++) s.Do("- 0.02");
        s.Do("Space 0.02");
    }

    [Fact]
    public void ClockCountsSecondsAndRollsMinutes()
    {
        s.Do("- 61.1");
        Assert.Equal("01:01", s.gv.time.text);
    }

    [Fact]
    public void HudFollowsCoinsAndLives()
    {
        s.gv.currency = 7;
        s.gv.lives = 2;
        s.Do("- 0.02");
        Assert.Equal(("7", "2"), (s.gv.curr.text, s.gv.livestext.text));
        s.gv.lives = -1;
        s.Do("- 0.02");
        Assert.Equal("0", s.gv.livestext.text);
    }

    [Fact]
    public void MusicSpeedsUpAfterThirtySeconds()
    {
        s.Do("- 29.9");
        s.mixer.GetFloat("ChangerPitch", out var pitch);
        Assert.Equal(1, pitch);
        s.Do("- 10.1");
        s.mixer.GetFloat("ChangerPitch", out pitch);
        Assert.InRange(pitch, 1.0449f, 1.0501f);
    }

    [Fact]
    public void WaveEndsWhenEveryCountIsZero()
    {
        Assert.Equal("ENEMY 1:\t2\nENEMY 2:\t0\nENEMY 3:\t0", s.es.waveenemies.text);
        Assert.All(Plants, p => Assert.Contains(s.es.spawn, o => o.transform.position.Equals(p.transform.position)));
        Assert.Equal(2, Plants.Length);
        // Only the count is zeroed and the plants are left standing; that alone ends the wave on
        // the next frame.
        s.es.waves[0] = 0;
        s.Do("- 0.02");
        Assert.Equal("WAVE 2", s.es.wavetext.text);
        Assert.Equal("ENEMY 1:\t3\nENEMY 2:\t1\nENEMY 3:\t0", s.es.waveenemies.text);
        Assert.Equal(5, Plants.Length);
    }

    [Fact]
    public void XAndCRemoveEnemiesDownToZero()
    {
        (s.es.waves[1], s.es.waves[2]) = (1, 1);
        // A frame with no keys between the presses lets X and C register as pressed again, since a
        // key-down needs the key to be up on the frame before. The second press finds both counts
        // at zero and leaves them there.
        s.Do("X,C 0.02");
        s.Do("- 0.02");
        s.Do("X,C 0.02");
        Assert.Equal(new[] { 2, 0, 0 }, s.es.waves);
        Assert.Equal("ENEMY 1:\t2\nENEMY 2:\t0\nENEMY 3:\t0", s.es.waveenemies.text);
    }

    [Fact]
    public void PlantWithersThenCostsALife()
    {
        var plant = Plants[0];
        foreach (var (wait, stage) in new[] { ("21", 2), ("10.5", 3), ("10", 4), ("20", 5) })
        {
            s.Do("- " + wait);
            Assert.True(plant.GetComponent<Animator>().GetBool("isPlant" + stage));
        }
        int frames = 0;
        // Steps frame by frame after the last stage to measure how long it takes to lose a life.
        // The loop stops at the first frame where lives is no longer 3.
        for (; frames < 400 && s.gv.lives == 3; frames++) Engine.Step(Scene.Step);
        Assert.InRange(frames * Scene.Step, 4.5f, 5.2f);
        Assert.Equal(1, s.gv.lives);
        Assert.StartsWith("ENEMY 1:\t0", s.es.waveenemies.text);
        Assert.DoesNotContain(plant, Engine.Objects);
    }

    [Fact]
    public void TakeDamageDestroysThePlantWhenHealthRunsOut()
    {
        var plant = Plants[0].GetComponent<LifePlant>();
        plant.currentHealth = 3;
        plant.TakeDamage(2);
        // Destroy waits for the end of a frame, so presence is checked after one. 3 - 2 = 1 leaves
        // the plant standing, and one more point of damage removes it.
        s.Do("- 0.02");
        Assert.Contains(plant.gameObject, Engine.Objects);
        plant.TakeDamage(1);
        s.Do("- 0.02");
        Assert.DoesNotContain(plant.gameObject, Engine.Objects);
    }

    [Fact]
    public void PlayerWalksDiagonallyAtSpeed()
    {
        s.Do("W,D 1.02");
        // The diagonal covers a distance of 1 split evenly, √½ ≈ 0.7071 on each axis.
        Assert.Equal(0.7071f, s.player.transform.position.x, 3);
        Assert.Equal(0.7071f, s.player.transform.position.y, 3);
        var anim = s.player.anim;
        Assert.Equal((1, 1, 2), (anim.GetFloat("Horizontal"), anim.GetFloat("Vertical"), anim.GetFloat("Speed")));
        s.Do("- 0.1");
        Assert.Equal((0, 1, 1), (anim.GetFloat("Speed"), anim.GetFloat("LastHorizontal"), anim.GetFloat("LastVertical")));
    }

    [Fact]
    public void EAtAPlantOpensTheMinigameAndAtTheShopTheShop()
    {
        WalkTo(Plants[0]);
        Assert.False(s.player.panelG1.activeSelf);
        s.Do("E 0.1");
        Assert.True(s.player.panelG1.activeSelf);
        Assert.Single(Plants);
        WalkTo(GameObject.FindGameObjectWithTag("Shop"));
        s.Do("E 0.1");
        Assert.True(s.player.panelShop.activeSelf);
    }

    [Fact]
    public void BootsCostCoinsAndBackCloses()
    {
        s.gv.currency = 2;
        s.Do("click SpeedUP");
        s.Do("click SpeedUP");
        Assert.Equal((1.2f, 0, 3, "3"), (s.player.speed, s.gv.currency, s.player.bootsPrize, s.player.prize.text));
        s.player.panelShop.SetActive(true);
        s.Do("click BackBtn");
        Assert.False(s.player.panelShop.activeSelf);
    }

    [Fact]
    public void NoLivesShowsGameOverAndStopsThePlayer()
    {
        s.gv.lives = 0;
        s.Do("D 1");
        Assert.True(s.player.gameOver.activeSelf);
        Assert.Equal(0, s.player.transform.position.x);
    }

    [Fact]
    public void MinigameCutsThreeLeavesForCoins()
    {
        WalkTo(Plants[0]);
        s.Do("E 0.1");
        Cut(-120);
        var leaf1 = s.leaves[0].GetComponent<RawImage>();
        Assert.Same(s.leaves[0].spriteL, leaf1.texture);
        s.Do("- 1.6");
        Assert.False(leaf1.gameObject.activeSelf);
        Cut(0);
        Cut(120);
        s.Do("- 1.08");
        Assert.Equal(("5", "ENEMY 1:\t1"), (s.gv.curr.text, s.es.waveenemies.text[..10]));
        Assert.True(s.player.panelG1.activeSelf);
        s.Do("- 0.04");
        Assert.False(s.player.panelG1.activeSelf);
        Assert.All(s.leaves, l => Assert.Same(l.spriteL2, l.GetComponent<RawImage>().texture));
        Assert.All(s.leaves, l => Assert.True(l.gameObject.activeSelf));

        s.scissor.HorizontalSpeed = 15;
        WalkTo(Plants[0]);
        s.Do("E 0.1");
        Cut(-120);
        s.Do("- 1.1");
        s.Do("Space 0.02");
        Cut(0);
        Cut(120);
        Assert.Equal((6, "ENEMY 1:\t0"), (s.gv.currency, s.es.waveenemies.text[..10]));
    }

    [Fact]
    public void ShopScissorSlidesWrapsAndCuts()
    {
        WalkTo(GameObject.FindGameObjectWithTag("Shop"));
        s.Do("E 0.1");
        s.Do("- 3.9");
        Assert.InRange(s.shopScissor.transform.position.x, 180, 200);
        s.Do("- 0.2");
        Assert.InRange(s.shopScissor.transform.position.x, -200, -180);
        var image = s.shopScissor.GetComponent<RawImage>();
        s.Do("Space 0.02");
        Assert.Same(s.shopScissor.spriteA, image.texture);
        s.Do("- 1");
        Assert.Same(s.shopScissor.spriteB, image.texture);
    }

    [Fact]
    public void UnreadableLinesAreRefused()
    {
        // Each of these is refused: a line with no duration, a key the KeyCode list lacks, and a
        // duration that is not a number.
        Assert.False(s.Do("hello"));
        Assert.False(s.Do("Q 1"));
        Assert.False(s.Do("D soon"));
    }
}
