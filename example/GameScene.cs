using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that Unity would load, laid out in code: the board, both bats, the grass, the door and
/// the three masks. Art is blank. Prefab templates stay inactive, so only their copies play.
/// </summary>
public class GameScene
{
    public MapGenerate Board;
    public GameObject Bat1, Bat2, Grass, Door, Speed, Dash, Sonar;

    public static GameScene Load(int seed)
    {
        Engine.Clear();
        Random.InitState(seed);
        GameScene scene = new GameScene();

        // Meets CreatePath: 9 right of 2, 4 above and right of 3, 8 above and left of 7, 6 above 5,
        // all inside the rim.
        Vector2[] cells =
        {
            new Vector2(1, 1), new Vector2(13, 1), new Vector2(2, 5), new Vector2(3, 2), new Vector2(6, 8),
            new Vector2(6, 3), new Vector2(8, 9), new Vector2(11, 2), new Vector2(8, 8), new Vector2(12, 5),
        };
        GameObject board = Put("Board", null, new Vector2(0, 0));
        scene.Board = board.AddComponent<MapGenerate>();
        scene.Board.Width = 15;
        scene.Board.Height = 11;
        cells.CopyTo(scene.Board.Posiciones, 0);
        // Walls fill their cell; a floor's collider is under 0.4, so a bat's ray from 0.2 beside it
        // misses its own floor and finds the next one.
        scene.Board.Wall = Tile("Wall", 1);
        scene.Board.Floor = Tile("Floor", 0.38f);
        board.AddComponent<CreatePath>();
        board.AddComponent<BoardManager>();

        GameObject pulse = Put("Pulso", null, new Vector2(0, 0), false);
        pulse.AddComponent<Light>().spotAngle = 1;
        pulse.AddComponent<CreateSonar>();

        scene.Bat1 = Bat<BatMovmentP1>("Bat1", cells[0], pulse);
        scene.Bat2 = Bat<BatMovmentP2>("Bat2", cells[1], pulse);

        // BatCollision destroys the parent of the "grass" trigger.
        scene.Grass = Put("Grass", null, cells[9]);
        Pickup("grass", cells[9]).transform.parent = scene.Grass.transform;
        scene.Door = Pickup("Puerta", cells[2]);
        scene.Speed = Pickup("Speed", cells[3]);
        scene.Dash = Pickup("Dash", cells[7]);
        scene.Sonar = Pickup("Sonar", cells[5]);
        return scene;
    }

    /// <summary>Runs the frames of that many seconds, at 60 a second.</summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < (int)(seconds * 60 + 0.5f); i++)
            Engine.Frame();
    }

    /// <summary>The cell that a thing stands on, or is closest to.</summary>
    public static (int, int) Cell(GameObject thing) =>
        ((int)System.MathF.Round(thing.transform.position.x), (int)System.MathF.Round(thing.transform.position.y));

    /// <summary>
    /// A trigger smaller than the floor's collider, so rays land on the floor under it; only a ray
    /// that starts inside both may take it, and then eases the bat to its sprite's centre.
    /// </summary>
    public static GameObject Pickup(string name, Vector2 cell)
    {
        GameObject pickup = Put(name, null, cell);
        Box(pickup, 0.3f, true);
        pickup.AddComponent<SpriteRenderer>();
        return pickup;
    }

    // Rotated 90 degrees about z, since BatMovment's rays take -up for right and right for up.
    static GameObject Bat<T>(string name, Vector2 cell, GameObject pulse) where T : MonoBehaviour, new()
    {
        GameObject bat = Put(name, null, cell);
        bat.transform.eulerAngles = new Vector3(0, 0, 90);
        // BatMovmentP1 and BatMovmentP2 share these fields but no type. At SpeedDash 6 a frame
        // moves 0.1, so Dash's 0.2 look-ahead sees a wall before the bat's trigger reaches it.
        dynamic movement = bat.AddComponent<T>();
        movement.HitDistance = 1;
        movement.SpeedDash = 6;
        movement.LerpFactor = 10;
        movement.delaydash = bat.AddComponent<Text>();
        movement.animan_M = bat.AddComponent<Animator>();

        GenerateSonar sonar = bat.AddComponent<GenerateSonar>();
        sonar.AngleSpot = 60;
        sonar.open = 40;
        sonar.close = 40;
        sonar.Pulse = pulse;

        GameObject body = Put("bat", bat.transform, cell);
        Box(body, 0.3f, true);
        body.AddComponent<SpriteRenderer>();
        BatCollision collision = body.AddComponent<BatCollision>();
        collision.LIGHT = Put("LIGHT", body.transform, cell, false);
        collision.SpeedSprite = Put("SpeedSprite", body.transform, cell, false);
        collision.DashSprite = Put("DashSprite", body.transform, cell, false);
        collision.SonarSprite = Put("SonarSprite", body.transform, cell, false);
        collision.SpriteGrass = Put("SpriteGrass", body.transform, cell, false);
        return bat;
    }

    static GameObject Tile(string name, float size)
    {
        GameObject tile = Put(name, null, new Vector2(0, 0), false);
        tile.AddComponent<SpriteRenderer>();
        Box(tile, size, false);
        return tile;
    }

    static void Box(GameObject owner, float size, bool trigger)
    {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(size, size);
        box.isTrigger = trigger;
    }

    static GameObject Put(string name, Transform parent, Vector2 place, bool active = true)
    {
        GameObject thing = new GameObject(name);
        thing.transform.parent = parent;
        thing.transform.position = place;
        thing.SetActive(active);
        return thing;
    }
}
