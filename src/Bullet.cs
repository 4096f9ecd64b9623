/*
 * Handles a projectile hitting an enemy: the enemy and the projectile are destroyed, the
 * GameManager found at startup scores a point, and an item may drop where the enemy stood.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public GameManager Manager;
    public GameObject[] dropItems;
    public float dropChance = 0.3f;

    void Awake()
    {
        Manager = FindObjectOfType<GameManager>();
    }

    void OnTriggerEnter2D(Collider2D collision){
        if(collision.GetComponent<EnemyMovement>()){
            Destroy(collision.gameObject);
            Manager.AddScore();
            TryDropItem(collision.transform.position);
            Destroy(this.gameObject);
        }
    }

    private void TryDropItem(Vector2 position) {
        // With dropChance 0.3, a Random.value of 0.25 drops an item and 0.5 does not.
        if (Random.value < dropChance) {
            int i = Random.Range(0, dropItems.Length);

            Instantiate(dropItems[i], position, Quaternion.identity);
        }
    }
}
