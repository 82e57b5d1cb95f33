/*
 * Drives each level through Engine.Frame and by setting fields directly, then checks what the
 * scripts leave in public fields. It covers pause state, patrol direction, sight past the wall,
 * the cone mesh, the two flips, music pitch, flapping, the single manager and grounding. GazerAt
 * stops the patrol so that sight depends only on the x chosen.
 */
using UnityEngine;
using Xunit;

// Engine state is static: the tests share one class, so they run one at a time, each on a new level.
public class GameTests
{
    // Past the title: Enter pressed, so each further frame runs FixedUpdate.
    private static Level Started()
    {
        Level level = new Level();
        // The first frame wakes the scripts and leaves the title showing, paused. Enter then takes
        // effect on the second frame.
        Engine.Frame();
        Input.Press(KeyCode.Return);
        Engine.Frame();
        return level;
    }

    // Holds the gazer still at x for a frame.
    private static void GazerAt(Level level, float x)
    {
        level.Gazer.speed = 0;
        level.Gazer.transform.position = new Vector3(x, 5, 0);
        Engine.Frame();
    }

    [Fact]
    public void TitlePausesEnterStartsAndEscapeWinsOverEnter()
    {
        Level level = new Level();
        Engine.Frame();
        Assert.True(level.Manager.paused && Time.timeScale == 0 && level.StartPrompt.enabled);
        Input.Press(KeyCode.Return);
        Engine.Frame();
        Assert.False(level.Manager.paused || Time.timeScale == 0 || level.StartPrompt.enabled);
        Input.Press(KeyCode.Return);
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(level.Manager.paused && Time.timeScale == 0 && level.StartPrompt.enabled);
    }

    [Fact]
    public void PatrolHeadsTheWayItFacesTurnsRoundAtItsEndAndFreezesWhilePaused()
    {
        Level level = Started();
        Transform gazer = level.Gazer.transform;
        for (int frame = 0; frame < 100; frame++)
        {
            float x = gazer.position.x, facing = gazer.eulerAngles.z;
            Engine.Frame();
            // Facing 180 and -180 both aim the sight straight down (270 and -90 degrees), so
            // turning round flips the sign without changing what is seen. The sign before each
            // frame must match the way x then moves.
            Assert.Equal(gazer.position.x < x ? 180 : -180, facing);
        }
        Assert.Equal(-180, gazer.eulerAngles.z);
        Input.Press(KeyCode.Escape);
        Engine.Frame();
        float paused = gazer.position.x;
        Engine.Frame();
        Assert.Equal(paused, gazer.position.x);
    }

    [Fact]
    public void PenguinIsSeenInTheConeUnlessTheWallHidesItWhileAnyGazerSeesIt()
    {
        Level level = Started();
        // Gazer at (1, 5): toPenguin is (-1, -5), length 5.10. Its downward part, 5, beats 5.10 *
        // cos 30 = 4.42, and the line stays right of the wall, so the penguin is seen.
        GazerAt(level, 1);
        Assert.True(level.Penguin.IsSeen);
        // At (-2.5, 5) the penguin is inside the cone (5 against 4.84), but the line runs through
        // the wall box.
        GazerAt(level, -2.5f);
        Assert.False(level.Penguin.IsSeen);
        // At (4, 5) the length is 6.40, and 5 falls short of 5.55, so the penguin is outside the
        // cone.
        GazerAt(level, 4);
        Assert.False(level.Penguin.IsSeen);
        GameObject lookingUp = new GameObject();
        lookingUp.transform.position = new Vector3(3, 5, 0);
        // With eulerAngles z at 0 it faces up and never sees the penguin. Since it is not the last
        // spotter, it leaves IsSeen as the patrol gazer sets it.
        lookingUp.AddComponent<Gazer>().FieldOfView = 60;
        GazerAt(level, 1);
        Assert.True(level.Penguin.IsSeen);
    }

    [Fact]
    public void ViewConeFansItsRaysOutToTheGround()
    {
        Level level = Started();
        Mesh mesh = level.View.GetComponent<MeshFilter>().mesh;
        Assert.Equal(31, mesh.vertices.Length);
        Assert.Equal(29 * 3, mesh.triangles.Length);
        Assert.Equal(new[] { 2, 1, 0 }, mesh.triangles[..3]);
        // -4.5 is the ground's top at y -0.5, less the cone's y of 4.
        Assert.Equal(-4.5f, mesh.vertices[16].y, 3);
    }

    [Fact]
    public void AnEyeTurnsTheSightAndTheConeWithIt()
    {
        Level level = Started();
        // The new eye sits at z 0, facing up, away from the penguin below.
        level.Gazer.eyeTransform = new GameObject().transform;
        GazerAt(level, 1);
        Assert.False(level.Penguin.IsSeen);
        Assert.Equal(100, level.View.GetComponent<MeshFilter>().mesh.vertices[16].y, 3);
    }

    [Fact]
    public void SeenFlipSwapsSpritesWithParticlesAndStopsAPenguinSeenInTheAir()
    {
        Level level = Started();
        Rigidbody2D body = level.Penguin.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(1, 1);
        int Plays() => level.PenguinFlip.particles.plays + level.PlatformFlip.particles.plays;
        int plays = Plays();
        GazerAt(level, 1);
        Engine.Frame();
        Assert.False(level.PenguinFlip.renderer.enabled);
        Assert.True(level.PlatformFlip.renderer.enabled);
        Assert.Equal(plays + 2, Plays());
        Assert.True(level.Penguin.m_AirControl);
        Assert.Equal(1, body.velocity.x);
        GazerAt(level, 4);
        Assert.True(level.PenguinFlip.renderer.enabled);
        // Two units up, the ground is 2.5 below, beyond the 0.6 check, so the penguin counts as in
        // the air.
        level.Penguin.transform.position = new Vector3(0, 2, 0);
        GazerAt(level, 1);
        Assert.False(level.Penguin.m_AirControl);
        Assert.Equal(0, body.velocity.x);
        GazerAt(level, 4);
        Assert.True(level.Penguin.m_AirControl);
    }

    [Fact]
    public void MusicSlowsWhileThePenguinIsSeen()
    {
        Level level = Started();
        GazerAt(level, 1);
        Assert.Equal(0.6f, level.Music.music.pitch);
        GazerAt(level, 4);
        Assert.Equal(1f, level.Music.music.pitch);
    }

    [Fact]
    public void FlappingIsHeardOnlyWhileThePenguinIsShown()
    {
        Level level = Started();
        level.Flapper.PlayFlappingSound();
        Assert.Equal(new[] { level.Flapper.FlappingSound }, level.Flapper.audioSource.played);
        GazerAt(level, 1);
        level.Flapper.PlayFlappingSound();
        Assert.Single(level.Flapper.audioSource.played);
    }

    [Fact]
    public void ASecondManagerRemovesItselfAndPlaySoundUsesTheFirstManagersSource()
    {
        Level level = Started();
        GameObject second = new GameObject();
        second.AddComponent<PenguinManager>();
        Engine.Frame();
        Assert.Same(level.Manager, PenguinManager.Instance);
        // The surplus manager's component is gone after its first frame.
        Assert.Null(second.GetComponent<PenguinManager>());
        AudioClip clip = new AudioClip();
        PenguinManager.PlaySound(clip);
        Assert.Equal(new[] { clip }, level.Manager.GetComponent<AudioSource>().played);
    }

    [Fact]
    public void PenguinIsGroundedOnlyOnTheGround()
    {
        Level level = Started();
        Engine.Frame();
        Assert.True(level.Penguin.m_Grounded);
        level.Penguin.transform.position = new Vector3(0, 2, 0);
        Engine.Frame();
        Assert.False(level.Penguin.m_Grounded);
    }
}
