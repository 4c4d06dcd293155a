using System;
using System.Linq;
using UnityEngine;
using static GameScene;

/// <summary>
/// The level prefabs under Resources/LevelPrefabs, as blank placeholders that hold what the scripts
/// use, and the level lists of AsyncArrays (names repeat, as the versions share layouts).
/// </summary>
public static class Levels
{
    public static void Fill(AsyncArrays lists)
    {
        lists.learnLevelsBB1 = Cycle(9, "Blocks", "Detonator");
        lists.levelsBB1 = Cycle(120, "Detonator", "Blocks");
        lists.learnLevelsBB2 = Cycle(9, "Dense", "Blocks");
        lists.levelsBB2 = Cycle(120, "Blocks", "Dense");
        lists.learnLevelsBB3 = Cycle(9, "Blocks", "Dense", "Detonator");
        lists.levelsBB3 = Cycle(120, "Blocks", "Detonator", "Dense");
        lists.learnLevelsBB1Big = lists.levelsBB1Big = new string[0];
        lists.BigLevels = Cycle(18, "Blocks", "Dense");
    }

    static string[] Cycle(int count, params string[] names) => Enumerable.Range(0, count).Select(i => names[i % names.Length]).ToArray();

    public static void Register()
    {
        foreach (var (name, build) in new (string, Func<GameObject>)[] { ("Blocks", Blocks), ("Detonator", Detonator), ("Dense", Dense) })
        {
            var prefab = build();
            foreach (var folder in new[] { "LevelsBB1/learnLevel/", "LevelsBB1/", "LevelsLabirinth/", "LevelsBB2/learnLevel/", "LevelsBB2/" })
                Resources.Register("LevelPrefabs/" + folder + name, prefab);
        }
    }

    static GameObject Layout(string name, out LevelInfo info)
    {
        var root = new GameObject(name);
        info = root.AddComponent<LevelInfo>();
        info.cubesColor = Mat("pink");
        info.ringColor = Mat("ringPink");
        info.radiusOfBoom = 3;
        info.move = Move.none;
        return root;
    }

    /// <summary>A piece resting on the platform, with the child tagged "change" that the hole's mouth meets.</summary>
    static GameObject Piece(GameObject root, string name, string tag, float x, float z, float radius, string mesh)
    {
        var piece = Node(name, root, x, 0.5f, z, tag);
        piece.AddComponent<MeshFilter>().mesh = Mesh(mesh);
        piece.AddComponent<MeshRenderer>().material = Mat(mesh);
        piece.AddComponent<Rigidbody>().isKinematic = true;
        Sphere(piece, radius, false);
        Sphere(Node("change", piece, tag: "change"), radius);
        return piece;
    }

    static void Bomb(GameObject root, float x, float z, string mesh) =>
        Piece(root, "Bomb", "Bomb", x, z, 0.3f, mesh).AddComponent<BoomBomb>().radius = 2;

    // Five blocks in a line ahead of the hole, a coin beyond them, two bombs to the right of the hole.
    static GameObject Blocks()
    {
        var root = Layout("Blocks", out _);
        for (int i = 0; i < 5; i++) Piece(root, "Cube", "Player", 0, i - 2.5f, 0.3f, "cube");
        Piece(root, "Coin", "coin", 0, 2.5f, 0.3f, "coin").AddComponent<DetectCollision>();
        Bomb(root, 2.5f, -4, "Объект_Куб");
        Bomb(root, 3, -3, "1");
        Node("Marker", root, -3, 0.5f, 3).AddComponent<DetectCollision>();
        return root;
    }

    // A bonus level whose platform turns and moves, with a detonator travelling four waypoints.
    static GameObject Detonator()
    {
        var root = Layout("Detonator", out var info);
        info.bonus = true;
        info.rotation = Rotation.yes;
        info.speed = 0.5f;
        info.move = Move.vertical;
        info.moveSpeed = 1;
        info.range = 2;
        info.detonate = Detonate.slow;
        for (int i = 0; i < 4; i++) Piece(root, "Cube", "Player", i % 2 - 0.5f, i / 2 - 2, 0.3f, "cube");
        Bomb(root, -3, -1, "Объект_Пирамида");
        Bomb(root, 3, -1, "1");
        var power = Node("Detonator", root, 0, 0.5f, 2.5f, "power");
        info.rb = power.AddComponent<Rigidbody>();
        info.rb.useGravity = false;
        Sphere(power, 0.3f, false);
        var bolt = Node("Lightning", power);
        bolt.AddComponent<MeshFilter>().mesh = Mesh("Lightning");
        bolt.AddComponent<MeshRenderer>().material = Mat("detonator");
        info.pointsParent = Node("Waypoints", root);
        info.pointsParent.AddComponent<DetonatorControl>();
        Node("P1", info.pointsParent, -2, 0.5f, 1);
        Node("P2", info.pointsParent, 2, 0.5f, 1);
        Node("P3", info.pointsParent, 2, 0.5f, 4);
        Node("P4", info.pointsParent, -2, 0.5f, 4);
        return root;
    }

    // 130 small blocks close together around the platform's centre, a ring the hole cannot cross, and a
    // platform that moves sideways.
    static GameObject Dense()
    {
        var root = Layout("Dense", out var info);
        info.move = Move.horizontal;
        info.moveSpeed = 1;
        info.range = 2;
        for (int i = 0; i < 13; i++)
            for (int j = 0; j < 10; j++)
                Piece(root, "Cube", "Player", (i - 6) * 0.12f, (j - 4.5f) * 0.12f, 0.06f, "cube");
        Sphere(Node("RingIn", root, 0, 0, 3, "ringIn"), 1);
        Sphere(Node("Ring", root, 0, 0, 4.5f, "ring"), 0.5f);
        return root;
    }
}
