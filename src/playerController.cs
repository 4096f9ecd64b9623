/*
 * Moves and turns the player from Input System movement values, tracks health and reports death to
 * GameManager. Movement input is smoothed over about 0.1 seconds before it sets velocity, and
 * rotation eases toward the smoothed direction. Vertical position is clamped to plus or minus
 * yLimit on each physics step. After death, both the physics update and movement input are
 * ignored.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class playerController : MonoBehaviour
{
    private Rigidbody2D _rigidbody;
    private Vector2 movementInput;
    public int health = 100;

    public float speed;
    public float rotationSpeed;
    public float yLimit = 5.0f;

    private Vector2 smoothMovementInput;
    private Vector2 smoothMovementVelocity;
    private Animator _animator;
    public GameManager Manager;
    private bool isAlive = true;
    public Text healthText;

     void Awake(){
        _rigidbody = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();

        Manager = FindObjectOfType<GameManager>();
     
    }


    private void FixedUpdate()
    {
        if (!isAlive)
        {
            return;
        }

        SetPlayerVelocity();
        RotateInDirectionOfInput();
        SetAnimation();

        // Health pickups add without a cap, so 95 plus 15 becomes 110 and is cut back to 100 here
        // before the label is updated.
        if(health >= 100){
            health = 100; 
        }

        healthText.text = ("Health: " + health);

        Vector3 position = transform.position;
        position.y = Mathf.Clamp(position.y, -yLimit, yLimit);
        transform.position = position;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.GetComponent<EnemyMovement>()){
            // Each enemy collision costs 15; starting from 100, the seventh hit brings health to
            // -5, which is clamped to 0 and triggers death.
            health -= 15; 
        }



        // The isAlive check keeps PlayerDied and the death animation from firing again on later
        // collisions.
        if(health <= 0  && isAlive){

            health = 0;
            healthText.text = ("Health: " + health);
            _animator.SetTrigger("isDead");
            Manager.PlayerDied();

            isAlive = false;

            _rigidbody.velocity = Vector2.zero;

        }
    }

    void SetAnimation(){

        bool isMoving = movementInput != Vector2.zero;
        _animator.SetBool("isMoving", isMoving);
    }

    void SetPlayerVelocity(){

        smoothMovementInput = Vector2.SmoothDamp(
            smoothMovementInput, movementInput,
            ref smoothMovementVelocity, 0.1f
            );

        _rigidbody.velocity = smoothMovementInput * speed;

    }

    void RotateInDirectionOfInput(){

        if(movementInput != Vector2.zero){
            // Turning starts only while raw input is non-zero, but it aims at the smoothed
            // direction, so the rotation follows the eased movement.
            Quaternion targetRotation = Quaternion.LookRotation(transform.forward, smoothMovementInput);
            Quaternion rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);

            _rigidbody.MoveRotation(rotation);

        }
    }

    void OnMove(InputValue inputValue){
        if (!isAlive)
        {
            return;
        }
        movementInput = inputValue.Get<Vector2>();
    }

}
