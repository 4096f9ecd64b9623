/*
 * Drives the whole scene the way the host does, through Level.Load and the same text commands,
 * then checks the answer of wait and the fields of the objects. The Load helper reloads the scene,
 * which empties the engine's object list, switches the spawner off and runs one 0.02 s step; tests
 * that need spawning call Level.Load alone. Enemies, bullets and drops are copies of the templates
 * the scene built, found through Level and the bullet prefab. Count sees only active objects, so
 * the inactive templates with the same names are never counted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine's state is static.
public class GameTests
{
    static PlayerShoot Shoot => Level.player.GetComponent<PlayerShoot>();
    static GameObject Drop(int i) => Shoot.bulletPrefab.GetComponent<Bullet>().dropItems[i];
    static GameObject Walker => Level.manager.spawnEnemies.enemyPrefabs[0];
    static int Count(string name) => Engine.objects.Count(o => o.activeSelf && o.name == name);
    /// <summary>
    /// Instantiate sends Awake at once, but Start and the update messages wait for the next step.
    /// </summary>
    static GameObject Place(GameObject prefab, float x, float y) => Object.Instantiate(prefab, new Vector2(x, y), Quaternion.identity);

    // The scene with its spawner off, after its first frame: only what a test places is in play.
    static void Load()
    {
        Level.Load();
        Level.manager.spawnEnemies.gameObject.SetActive(false);
        // One step is enough for Awake and Start on every active scene object, while the spawner,
        // already switched off, gets neither.
        Level.Command("wait 0.02");
    }

    [Fact]
    public void MoveDrivesTurnsAndClampsThePlayer()
    {
        Load();
        Level.Command("move 1 1");
        // Four seconds at 2 units a second would take y to 8. So a y between 5 and 5.05 shows the
        // player held at the top of the view, whose half height is orthographicSize 5.
        string status = Level.Command("wait 4");
        var body = Level.player.GetComponent<Rigidbody2D>();
        Assert.Equal(2f, body.velocity.x, 0.01);
        Assert.Equal(0.7071f, Level.player.transform.up.x, 0.01);
        Assert.InRange(Level.player.transform.position.y, 5f, 5.05f);
        Assert.True(Level.player.GetComponent<Animator>().GetBool("isMoving"));
        Assert.Contains("Health: 100", status);
        Level.Command("move 0 0");
        Level.Command("wait 1");
        Assert.False(Level.player.GetComponent<Animator>().GetBool("isMoving"));
        Assert.InRange(body.velocity.magnitude, 0f, 0.01f);
    }

    [Fact]
    public void FireShootsEveryIntervalAlongThePlayersUpUntilReleased()
    {
        Load();
        Level.player.transform.position = new Vector3(-6, 0, 0);
        // LookRotation with upwards (1, 0) gives atan2(-1, 0) = -90°, which turns up from (0, 1)
        // to (1, 0), so shots head along +x.
        Level.player.transform.rotation = Quaternion.LookRotation(Level.player.transform.forward, new Vector2(1, 0));
        Level.Command("wait 0.5");
        Level.Command("fire");
        Level.Command("wait 1.1");
        // Three shots fit 1.1 s at 0.5 s apart. Starting from x = -6 at 10 units a second, the
        // oldest is still short of the right edge, whose inner side is at 13.
        Assert.Equal(3, Count("Bullet"));
        var velocity = Engine.objects.Last(o => o.name == "Bullet").GetComponent<Rigidbody2D>().velocity;
        Assert.InRange((velocity - new Vector2(10, 0)).magnitude, 0f, 0.01f);
        Level.Command("hold");
        Level.Command("wait 0.5");
        Assert.Equal(3, Count("Bullet"));
    }

    [Theory]
    [InlineData(0f, 0)]
    [InlineData(1f, 1)]
    public void ABulletKillsAnEnemyScoresAndWithDropChanceDropsAnItemThere(float dropChance, int drops)
    {
        Load();
        Shoot.bulletPrefab.GetComponent<Bullet>().dropChance = dropChance;
        var places = new[] { new Vector2(-4, 3), new Vector2(-2, 3), new Vector2(0, 3), new Vector2(2, 3), new Vector2(4, 3) };
        // Each spot holds a walker with a bullet on top of it. Spots 2 apart keep the 1-wide
        // walkers from overlapping their neighbours, since 2 × 2 is not below 1 + 1.
        var hits = places.SelectMany(p => new[] { Place(Walker, p.x, p.y), Place(Shoot.bulletPrefab, p.x, p.y) }).ToList();
        Assert.Contains("Score: 5", Level.Command("wait 0.04"));
        Assert.All(hits, hit => Assert.DoesNotContain(hit, Engine.objects));
        var items = Engine.objects.Where(o => o.activeSelf && new[] { "Health", "FasterGun", "Explosion" }.Contains(o.name)).ToList();
        // dropChance 0 must give no item and 1 must give one item per spot, each within 0.1 of
        // that spot.
        Assert.Equal(drops * places.Length, items.Count);
        Assert.All(items, item => Assert.Contains(places, p => ((Vector2)item.transform.position - p).magnitude < 0.1f));
    }

    [Fact]
    public void EnemiesSpawnEveryIntervalByWeightBeyondAnEdgeHeadingForTheCentre()
    {
        Level.Load();
        Level.manager.spawnEnemies.spawnInterval = 0.51f; // due between two frames: a spawn every 0.52 s
        Level.manager.spawnEnemies.spawnWeights = new[] { 0f, 1f };
        Level.Command("wait 0.02");
        for (int spawned = 1; spawned <= 12; spawned++, Level.Command("wait 0.52"))
        {
            Assert.Equal(spawned, Count("Runner"));
            var enemy = Engine.objects.Last(o => o.activeSelf && o.name == "Runner");
            Vector2 position = enemy.transform.position;
            // The screen is 5 units from the centre up and down, 20/3 beside it; spawnPadding is 2.
            Assert.True(Mathf.Abs(Mathf.Abs(position.y) - 7f) < 0.01f || Mathf.Abs(Mathf.Abs(position.x) - 26f / 3) < 0.01f);
            // The velocity divided by the Runner's speed of 3.5 is a unit vector, and adding the
            // spawn's own unit position cancels it only if the enemy heads straight for (0, 0).
            Assert.InRange((enemy.GetComponent<Rigidbody2D>().velocity / 3.5f + position.normalized).magnitude, 0f, 0.01f);
        }
        Assert.Equal(0, Count("Walker"));
    }

    [Fact]
    public void EveryTwentyPointsTheSpawnIntervalShrinksByATenth()
    {
        Load();
        for (int i = 0; i < 20; i++) Level.manager.AddScore();
        Level.Command("wait 0.1");
        // Twenty points take the interval down by a tenth, here from 3 to 2.7.
        Assert.Equal(2.7f, Level.manager.spawnEnemies.spawnInterval, 0.001);
        for (int i = 0; i < 21; i++) Level.manager.AddScore(); // skips past 40 in one frame
        Level.Command("wait 0.1");
        // With 41 points, 40 was passed within one frame and still counts once: 2.7 × 0.9 = 2.43.
        Assert.Equal(2.43f, Level.manager.spawnEnemies.spawnInterval, 0.001);
    }

    [Fact]
    public void EnemiesWanderChaseThePlayerWithinRangeAndStayOnScreen()
    {
        Load();
        var far = Place(Walker, 5f, 4f);
        // far sits √41 ≈ 6.4 from the player at the origin, beyond the Walker's awareness of 4,
        // while near sits 3 away, within it.
        var near = Place(Walker, 3f, 0f);
        Level.Command("wait 0.8");
        Assert.False(far.GetComponent<PlayerAwareness>().AwareOfPlayer);
        // A new turn of 1 to 5 s was drawn at the first step, 39 steps of 0.02 s ago.
        Assert.InRange(far.GetComponent<EnemyMovement>().changeDirection, 0.21f, 4.23f);
        Assert.True(near.GetComponent<PlayerAwareness>().AwareOfPlayer);
        Vector2 toPlayer = (Vector2.zero - (Vector2)near.transform.position).normalized;
        Assert.InRange(((Vector2)near.transform.up - toPlayer).magnitude, 0f, 0.2f);
        far.transform.position = new Vector3(10, 0, 0);
        Level.Command("wait 0.02");
        // screenBorder 40 px inside the 800 px wide screen, at 60 px a unit.
        Assert.Equal(6f, far.transform.position.x, 0.05);
    }

    [Fact]
    public void EnemyContactCosts15HealthAndAtZeroThePlayerDiesAndStops()
    {
        Load();
        Place(Walker, 0f, 0f);
        Assert.Contains("Health: 85", Level.Command("wait 0.1"));
        Level.player.GetComponent<playerController>().health = 15;
        Place(Walker, 0f, 0f);
        string status = Level.Command("wait 0.1");
        // At 15 health one more hit reaches 0, and the Game over label comes before Health because
        // Build added it first.
        Assert.Contains("Game over | Health: 0", status);
        Assert.True(Level.restartButton.activeSelf);
        Assert.True(Level.player.GetComponent<Animator>().GetBool("isDead"));
        Level.Command("move 1 0");
        Level.Command("wait 0.5");
        Assert.Equal(Vector2.zero, (Vector2)Level.player.transform.position);
    }

    [Fact]
    public void AHealthPickupHeals15NeverAbove100()
    {
        Load();
        Level.player.GetComponent<playerController>().health = 50;
        Place(Drop(0), 0f, 0f);
        Assert.Contains("Health: 65", Level.Command("wait 0.1"));
        Assert.Equal(0, Count("Health"));
        Level.player.GetComponent<playerController>().health = 95;
        Place(Drop(0), 0f, 0f);
        // 95 + 15 = 110 is held at 100.
        Assert.Contains("Health: 100", Level.Command("wait 0.1"));
    }

    [Fact]
    public void AFasterGunQuartersTheShotIntervalForItsDurationWithoutStacking()
    {
        Load();
        Place(Drop(1), 0f, 0f);
        Assert.Contains("Machine gun!", Level.Command("wait 0.1"));
        Assert.Equal(0.125f, Shoot.timeBetweenShots);
        Place(Drop(1), 0f, 0f);
        Level.Command("wait 0.1");
        Assert.Equal(0, Count("FasterGun"));
        // The second pickup is used up but not applied on top, since 0.125 / 4 would be 0.03125.
        Assert.Equal(0.125f, Shoot.timeBetweenShots);
        Assert.DoesNotContain("Machine gun!", Level.Command("wait 5"));
        Assert.Equal(0.5f, Shoot.timeBetweenShots);
    }

    [Theory]
    [InlineData(0, "Health", 10f)]
    [InlineData(1, "FasterGun", 10f)]
    [InlineData(2, "Explosion", 5f)]
    public void ADropIsGoneAfterItsLifetime(int item, string name, float lifetime)
    {
        Load();
        Place(Drop(item), 4f, -3f);
        // Run is called directly because the answer string is not needed. The drop must outlast
        // lifetime − 0.1 and be gone by lifetime + 0.1.
        Engine.Run(lifetime - 0.1f);
        Assert.Equal(1, Count(name));
        Engine.Run(0.2f);
        Assert.Equal(0, Count(name));
    }

    [Fact]
    public void AnExplosionDestroysAndScoresEachEnemyThatHitsIt()
    {
        Load();
        Place(Drop(2), 4f, 3f);
        Place(Walker, 4f, 3f);
        // The explosion is 3 wide at (4, 3), and the second walker is 1 and 0.5 away from it.
        // Because 2 × 1 < 3 + 1 and 2 × 0.5 < 3 + 1, both walkers overlap it from their first
        // step.
        Place(Walker, 5f, 2.5f);
        Assert.Contains("Score: 2", Level.Command("wait 0.1"));
        Assert.Equal(0, Count("Walker"));
        // The explosion has neither trigger nor body, so these contacts count only through the
        // walkers' bodies, and the explosion itself stays.
        Assert.Equal(1, Count("Explosion"));
    }

    [Fact]
    public void AnEdgeDestroysWhateverEntersIt()
    {
        Load();
        Place(Shoot.bulletPrefab, 0f, 12f);
        Level.Command("wait 0.04");
        Assert.Equal(0, Count("Bullet"));
    }

    [Fact]
    public void RestartReloadsTheSceneAfresh()
    {
        Level.Load();
        Level.Command("wait 0.1");
        Level.manager.AddScore();
        Level.player.GetComponent<playerController>().health = 15;
        Place(Walker, 0f, 0f);
        Level.Command("wait 0.1");
        // The death made the restart button active, so restart is obeyed and reloads scene 0 at
        // once.
        Level.Command("restart");
        Assert.Null(Object.FindObjectOfType<EnemyMovement>());
        string status = Level.Command("wait 0.02");
        Assert.Contains("Score: 0 | Health: 100", status);
        Assert.DoesNotContain("Game over", status);
    }
}
