// The start: does the Unity editor's part, building the game's one scene in code and feeding it typed commands.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the scene before any command, since Command reads the player, restart button and manager
// that Build stores in Level's static fields.
Level.Load();
// Reads until input ends or a line trims to quit. Every other line, blank ones included, goes to
// Command, and only non-null answers are printed.
for (string line; (line = System.Console.ReadLine()) != null && line.Trim() != "quit";)
{
    string output = Level.Command(line);
    if (output != null) System.Console.WriteLine(output);
}

public static class Level
{
    public static GameObject player, restartButton;
    public static GameManager manager;

    public static void Load()
    {
        // LoadScene clears the engine's objects, coroutines and contacts and then calls Build. So
        // each load starts from an empty world, and Build refreshes the static fields.
        SceneManager.scenes = new System.Action[] { Build };
        SceneManager.LoadScene(0);
    }

    // move X Y, fire, hold, wait S (answers with the time, the shown texts and the live objects), restart.
    public static string Command(string line)
    {
        string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        // Parses with the invariant culture so that 0.5 reads the same under any locale; a missing
        // or unparsable argument throws here.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            // Wraps the direction in an InputValue, which a receiver reads back with Get<Vector2>.
            // SendMessage calls OnMove on each of the player's components that has one.
            case "move": player.SendMessage("OnMove", new InputValue(new Vector2(Number(1), Number(2)))); break;
            case "fire": player.SendMessage("OnFire", new InputValue(true)); break;
            case "hold": player.SendMessage("OnFire", new InputValue(false)); break;
            // Ignored unless the restart button object is active, which the tests find it to be
            // after the player dies.
            case "restart": if (restartButton.activeSelf) manager.RestartLevel(); break;
            case "wait":
                // Runs S / 0.02 steps, rounded: wait 4 runs 200 steps, while wait 0.01 rounds 0.5
                // to even and runs none.
                Engine.Run(Number(1));
                var live = Engine.objects.Where(o => o.activeSelf).ToList();
                var texts = live.SelectMany(o => o.components.OfType<Text>()).Where(t => t.enabled).Select(t => t.text);
                var counts = live.GroupBy(o => o.name).Select(g => g.Key + " " + g.Count());
                // Gives the time, the texts of enabled labels on active objects, then active
                // objects counted by name in order of first appearance, such as Edge 4.
                return $"{Time.time:F2}s | {string.Join(" | ", texts)} | {string.Join(", ", counts)}";
        }
        return null;
    }

    static void Build()
    {
        new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
        var canvas = new GameObject("Canvas");
        // Every label is a Text on the one Canvas object, so the order of these calls is the order
        // the wait answer lists them in.
        Text Label(string text)
        {
            var label = canvas.AddComponent<Text>();
            label.text = text;
            return label;
        }

        // Templates are inactive, so no step sends them messages, moves them or tests them for
        // overlap; only copies made by Instantiate take part.
        var health = Prefab("Health", 0.5f, true, false);
        health.AddComponent<Health>();
        var fasterGun = Prefab("FasterGun", 0.5f, true, false);
        fasterGun.AddComponent<fasterGun>();
        var explosion = Prefab("Explosion", 3f, false, false);
        explosion.AddComponent<ExplosionLifetime>();
        var bullet = Prefab("Bullet", 0.2f, true, true);
        // The order of dropItems matters, because the tests pick Health, FasterGun and Explosion
        // by index 0, 1 and 2.
        bullet.AddComponent<Bullet>().dropItems = new[] { health, fasterGun, explosion };

        var spawner = new GameObject("Spawner").AddComponent<SpawnEnemies>();
        spawner.enemyPrefabs = new[] { Enemy("Walker", 2f, 4f), Enemy("Runner", 3.5f, 6f) };
        spawner.spawnWeights = new[] { 3f, 1f };

        restartButton = new GameObject("Restart Button");
        manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager.scoreText = Label("Score: 0");
        manager.gameOverText = Label("Game over");
        manager.spawnEnemies = spawner;
        manager.myButton = restartButton.AddComponent<Button>();

        player = new GameObject("Player") { tag = "Player" };
        Box(player, 1f, 1f, false);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        var controller = player.AddComponent<playerController>();
        controller.speed = 2f;
        controller.rotationSpeed = 720f;
        controller.healthText = Label("");
        var shoot = player.AddComponent<PlayerShoot>();
        shoot.gun = player.transform;
        shoot.bulletPrefab = bullet;
        shoot.bulletSpeed = 10f;
        shoot.timeBetweenShots = 0.5f;
        shoot.machineGun = Label("Machine gun!");

        // Beyond where enemies spawn (7 above and below the centre, 8.7 beside it).
        foreach (var (x, y, width, height) in new[] { (0f, 12f, 30f, 2f), (0f, -12f, 30f, 2f), (-14f, 0f, 2f, 26f), (14f, 0f, 2f, 26f) })
        {
            // Edges are triggers without a body, so only objects with a body, such as the player,
            // bullets and enemies, report entering them. Two edges never report each other.
            var edge = new GameObject("Edge");
            edge.transform.position = new Vector3(x, y, 0);
            Box(edge, width, height, true);
            edge.AddComponent<DestroyOnTrigger>();
        }
    }

    static void Box(GameObject o, float width, float height, bool trigger)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    static GameObject Prefab(string name, float size, bool trigger, bool body)
    {
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        Box(prefab, size, size, trigger);
        if (body) prefab.AddComponent<Rigidbody2D>();
        return prefab;
    }

    static GameObject Enemy(string name, float speed, float awareness)
    {
        var enemy = Prefab(name, 1f, false, true);
        var movement = enemy.AddComponent<EnemyMovement>();
        movement.speed = speed;
        movement.rotaionSpeed = 180f;
        movement.screenBorder = 40f;
        enemy.AddComponent<PlayerAwareness>().playerAwarenessDistance = awareness;
        return enemy;
    }
}
