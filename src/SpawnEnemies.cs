/*
 * Spawns enemies forever on a timer, just outside the camera view. Each spawn picks a prefab by
 * weighted random choice and places it past a random screen edge. It faces the enemy toward the
 * world origin and gives it a starting velocity toward the origin. GameManager shortens the
 * interval through IncreaseSpawnRate, and the loop uses the new value at its next wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Scripting;
using UnityEngine.Rendering;

public class SpawnEnemies : MonoBehaviour
{
    public float spawnInterval = 3f;
    [Header("Enemy Settings")]
    public GameObject[] enemyPrefabs;
    public float spawnPadding = 2f;
    /// <summary>
    /// Weights pair with enemyPrefabs by index; the selection loop reads one weight per prefab, so
    /// this array needs at least as many entries.
    /// </summary>
    public float[] spawnWeights;

    /// <summary>
    /// Each call multiplies the interval by this factor: 3 s becomes 2.7 s, then 2.43 s.
    /// </summary>
    private float spawnRateMultiplier = 0.9f; 
    private Camera _camera;

    // Start is called before the first frame update
    void Start()
    {
        _camera = Camera.main;
        StartCoroutine(SpawnEnemiesAtIntervals());
    }

    private IEnumerator SpawnEnemiesAtIntervals()
    {
        while (true)
        {
            SpawnEnemy();
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    private void SpawnEnemy()
    {
        // Choose a random enemy type based on the weights
        GameObject selectedEnemy = GetRandomEnemyBasedOnWeight();
        Vector2 spawnPosition = GetOffscreenPosition(spawnPadding);
        // Using the vector from the spawn point to the origin as the up direction turns the
        // enemy's up axis toward the center.
        GameObject Enemy = Instantiate(selectedEnemy, spawnPosition, Quaternion.LookRotation(transform.forward, Vector2.zero - spawnPosition));

        SetEnemyInitialDirection(Enemy);
    }

    private GameObject GetRandomEnemyBasedOnWeight()
    {
        float totalWeight = 0f;
        foreach (float weight in spawnWeights)
        {
            totalWeight += weight;
        }

        // Walks the cumulative weights until the roll falls inside one; weights 1 and 3 give a
        // total of 4, so a roll of 0.8 picks the first prefab and 2.5 picks the second.
        float randomValue = Random.Range(0f, totalWeight);
        float currentWeight = 0f;

        for (int i = 0; i < enemyPrefabs.Length; i++)
        {
            currentWeight += spawnWeights[i];
            if (randomValue <= currentWeight)
            {
                return enemyPrefabs[i];
            }
        }

        // Used when the roll exceeds every cumulative sum.
        return enemyPrefabs[0]; // Fallback
    }

    private Vector2 GetOffscreenPosition(float padding)
    {
        // orthographicSize is half the view height, so a size of 5 with aspect 1.6 gives a view of
        // 10 by 16 units; positions are measured around the world origin rather than the camera
        // position.
        float offsetHeight = _camera.orthographicSize * 2;
        float offsetWidth = offsetHeight * _camera.aspect;

        // The integer overload of Range excludes the maximum, so edge is 0 to 3, one value per
        // side.
        int edge = Random.Range(0, 4);
        Vector2 spawnPos = Vector2.zero;

        switch (edge)
        {
            case 0: // Top
                spawnPos = new Vector2(Random.Range(-offsetWidth / 2, offsetWidth / 2), offsetHeight / 2 + padding);
                break;
            case 1: // Bottom
                spawnPos = new Vector2(Random.Range(-offsetWidth / 2, offsetWidth / 2), -offsetHeight / 2 - padding);
                break;
            case 2: // Left
                spawnPos = new Vector2(-offsetWidth / 2 - padding, Random.Range(-offsetHeight / 2, offsetHeight / 2));
                break;
            case 3: // Right
                spawnPos = new Vector2(offsetWidth / 2 + padding, Random.Range(-offsetHeight / 2, offsetHeight / 2));
                break;
        }

        return spawnPos;
    }

    public void IncreaseSpawnRate()
    {
        spawnInterval *= spawnRateMultiplier; 
        Debug.Log("Spawn rate increased! New min spawn delay: " + spawnInterval);
    }

    private void SetEnemyInitialDirection(GameObject enemy)
    {
        Rigidbody2D rb = enemy.GetComponent<Rigidbody2D>();

        Vector2 directionToCenter = (Vector2.zero - (Vector2)enemy.transform.position).normalized;
        if (rb != null)
        {
            var enemyMovement = enemy.GetComponent<EnemyMovement>();
            if(enemyMovement != null){
                // Starts the enemy toward the center at its own speed; EnemyMovement then sets
                // velocity from its facing on its next physics step.
                rb.velocity = directionToCenter * enemyMovement.speed;
            }
        }
        
    }
}
