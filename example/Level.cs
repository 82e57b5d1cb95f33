/*
 * Builds the whole test scene in code. Place creates each object, components are added in the
 * order a scene file would give them, and fields are wired directly, or through SetField where
 * they are private and serialized. The public fields hand the penguin, gazer, cone, flips, music
 * and prompt to Program and the tests. Order matters here: Penguin and its Rigidbody2D must exist
 * before AddSeenFlip reads them.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The level, built as its scene would be. The wall hides the penguin from the left of the patrol.
public class Level
{
    public const int WallLayer = 8;
    public PenguinManager Manager;
    public MusicManager Music;
    public CharacterController Penguin;
    public SeenFlip PenguinFlip;
    public SeenFlip PlatformFlip;
    public PenguinAnimationController Flapper;
    public PatrollingGazer Gazer;
    public ViewMesh View;
    public Text StartPrompt;

    public Level()
    {
        Engine.NewScene();
        // Instance is static, so it is cleared along with the scene rather than carried over from
        // a level built earlier.
        PenguinManager.Instance = null;

        GameObject manager = Place(0, 0);
        manager.AddComponent<AudioSource>();
        Manager = manager.AddComponent<PenguinManager>();
        // Mask 256 selects only WallLayer, the layer AddBox puts its boxes on.
        Manager.gazerLayerMask = 1 << WallLayer;
        Music = manager.AddComponent<MusicManager>();

        GameObject penguin = Place(0, 0);
        Penguin = penguin.AddComponent<CharacterController>();
        // With the penguin at the origin and the ground's top at y -0.5, the downward check meets
        // ground 0.5 away, inside 0.6, so the penguin starts grounded.
        SetField(Penguin, "m_WhatIsGround", (LayerMask)(1 << WallLayer));
        penguin.AddComponent<Rigidbody2D>();
        Manager.Penguin = Penguin;
        PenguinFlip = AddSeenFlip(penguin, true);
        penguin.AddComponent<AudioSource>();
        Flapper = penguin.AddComponent<PenguinAnimationController>();
        Flapper.FlappingSound = new AudioClip();

        AddBox(0, -1, 40, 1);
        // Spans x -1.5 to -0.5 and y 2 to 3. From a gazer at (-2.5, 5), the line to the penguin
        // crosses y 3 at x -1.5 and y 2 at x -1, so it passes inside this box.
        AddBox(-1, 2.5f, 1, 1);

        GameObject points = Place(0, 5);
        Place(-6, 5, points);
        Place(6, 5, points);
        GameObject gazer = Place(0, 5);
        // Gazer turns z into a facing of z + 90 degrees, so 180 aims the sight straight down, at
        // 270.
        gazer.transform.eulerAngles = new Vector3(0, 0, 180);
        Gazer = gazer.AddComponent<PatrollingGazer>();
        Gazer.FieldOfView = 60;
        Gazer.speed = 4;
        Gazer.PointHolder = points;
        // A child one unit below the gazer, so it moves with the gazer, though it does not turn
        // with it.
        GameObject cone = Place(0, 4, gazer);
        cone.AddComponent<MeshFilter>();
        View = cone.AddComponent<ViewMesh>();
        SetField(View, "meshRes", 0.5f);

        PlatformFlip = AddSeenFlip(Place(3, 1), false);

        GameObject ui = Place(0, 0);
        UiController controller = ui.AddComponent<UiController>();
        StartPrompt = ui.AddComponent<Text>();
        SetField(controller, "startPrompt", StartPrompt);
        SetField(controller, "background", ui.AddComponent<Image>());
        SetField(controller, "titlecard", ui.AddComponent<Image>());
    }

    // A new object at (x, y), under parent where one is given.
    private static GameObject Place(float x, float y, GameObject parent = null)
    {
        GameObject placed = new GameObject();
        placed.transform.position = new Vector3(x, y, 0);
        if (parent != null)
        {
            placed.transform.SetParent(parent.transform);
        }
        return placed;
    }

    private static void AddBox(float x, float y, float width, float height)
    {
        GameObject box = Place(x, y);
        box.layer = WallLayer;
        box.AddComponent<Collider2D>().size = new Vector2(width, height);
    }

    // A sprite with particles that shows or hides as the penguin is seen.
    private SeenFlip AddSeenFlip(GameObject target, bool vanishIfSeen)
    {
        target.AddComponent<SpriteRenderer>();
        SeenFlip flip = target.AddComponent<SeenFlip>();
        flip.VanishIfSeen = vanishIfSeen;
        flip.PlayParticles = true;
        flip.particles = target.AddComponent<ParticleSystem>();
        flip.characterController = Penguin;
        flip.pixelRigidBody = Penguin.GetComponent<Rigidbody2D>();
        return flip;
    }

    // As the engine's loader sets private inspector fields.
    private static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
