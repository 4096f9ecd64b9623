/*
 * Pickup that expires after lifetime seconds. Touching a Player-tagged object passes the
 * multiplier and duration to that object's PlayerShoot and consumes the pickup, even while a boost
 * is already running.
 */
using UnityEngine;

public class fasterGun : MonoBehaviour
{
    public float boostDuration = 5f;      
    public float boostMultiplier = 4f;    

    public float lifetime = 10f;
    
    void Awake(){

        Destroy(gameObject, lifetime);
    }

    void OnTriggerEnter2D(Collider2D collision){

        if (collision.CompareTag("Player")) // Assuming the player has the tag "Player"
        {
            PlayerShoot playerShoot = collision.GetComponent<PlayerShoot>();
            if (playerShoot != null)
            {
                playerShoot.ApplyShootSpeedBoost(boostMultiplier, boostDuration);
            }

            Destroy(gameObject);
        }
    }
}
