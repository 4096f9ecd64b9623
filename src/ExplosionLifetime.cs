/*
 * Removes itself after lifetime seconds; until then, it destroys anything that collides with it
 * and adds one score point per object.
 */
using UnityEngine;

public class ExplosionLifetime : MonoBehaviour
{
    public float lifetime = 5f;
    private GameManager gameManager;
    

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
        Destroy(this.gameObject, lifetime);
    }

    private void OnCollisionEnter2D(Collision2D other) {
        Destroy(other.gameObject);
        gameManager.AddScore();
    }

}
