using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class PlayerShoot : MonoBehaviour
{
    public GameObject bulletPrefab;

    public float bulletSpeed;
    private bool isFiring;
    public Transform gun;
    public Text machineGun;
    public float timeBetweenShots; // Time delay between shots
    private float lastFireTime; // Time when the last bullet was fired

    private bool isBoosted = false;
    private float originalTimeBetweenShots;

    void Awake(){
        machineGun.enabled = false;
        // This is captured before any boost, so the coroutine restores the inspector value, not a
        // boosted one.
        originalTimeBetweenShots = timeBetweenShots; 
    }

    void Update(){
        // Holding fire gives continuous shots; a timeBetweenShots of 0.2 gives about five per
        // second, checked once per frame.
        if(isFiring && Time.time - lastFireTime >= timeBetweenShots){
            FireBullet(); 
            lastFireTime = Time.time;
        }
    }

    void OnFire(InputValue inputValue){
        // isPressed tracks both press and release, so releasing the button stops firing.
        isFiring = inputValue.isPressed;
    }

    void FireBullet(){
        GameObject bullet = Instantiate(bulletPrefab, gun.position, transform.rotation);
        

        Rigidbody2D rb = bullet.GetComponent<Rigidbody2D>();
        
        rb.velocity = bulletSpeed * transform.up;
    }

    public void ApplyShootSpeedBoost(float boostMultiplier, float boostDuration)
    {
        // A pickup during an active boost neither extends nor stacks it.
        if (isBoosted) 
        {
            return; // Don't apply a new boost if one is already active
        }
        StartCoroutine(ShootSpeedBoostCoroutine(boostMultiplier, boostDuration));
    }

    private IEnumerator ShootSpeedBoostCoroutine(float boostMultiplier, float boostDuration)
    {
        // Apply the speed boost
        isBoosted = true;
        machineGun.enabled = true;
        // A multiplier of 4 turns a 0.2 s delay into 0.05 s.
        timeBetweenShots /= boostMultiplier; // Speed up shooting
        Debug.Log("Shooting speed boosted! New timeBetweenShots: " + timeBetweenShots);

        // Wait for the boost duration
        yield return new WaitForSeconds(boostDuration);

        // Revert to the original shooting speed
        timeBetweenShots = originalTimeBetweenShots; // Reset to the original speed
        Debug.Log("Boost expired. Shooting speed reverted: " + timeBetweenShots);
        machineGun.enabled = false;

        isBoosted = false;
    }
}
