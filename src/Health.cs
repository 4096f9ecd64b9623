/*
 * Health pickup that vanishes after lifetime seconds; touching the player adds healthValue to the
 * player's health and removes the pickup.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    private playerController Player;

    public int healthValue = 15;

    public float lifetime = 10f;

    void Awake(){

        Destroy(gameObject, lifetime);
        Player = FindObjectOfType<playerController>();
    }
    
    void OnTriggerEnter2D(Collider2D collision){

        if(collision.GetComponent<playerController>()){

            Player.health += healthValue;
            Destroy(gameObject);
        }
    }
}
