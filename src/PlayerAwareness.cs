using UnityEngine;

public class PlayerAwareness : MonoBehaviour
{
    public float playerAwarenessDistance;
    private Transform player; //stores player's transform. 
    public bool AwareOfPlayer { get; private set; } //this is bool that says wether the enemy is aware of the player. 
    public Vector2 DirectionToPlayer { get; private set; } 

    void Awake()
    {
        player = FindAnyObjectByType<playerController>().transform;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 directionToPlayer = player.position - transform.position;
        // The direction is kept normalised every frame, even out of range; only AwareOfPlayer
        // depends on the distance.
        DirectionToPlayer = directionToPlayer.normalized;

        // A distance exactly equal to playerAwarenessDistance counts as aware.
        if(directionToPlayer.magnitude <= playerAwarenessDistance)
        {
            AwareOfPlayer = true;
        }
        else
        {
            AwareOfPlayer = false;
        }
    }
}
