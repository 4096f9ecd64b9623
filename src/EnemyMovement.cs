/*
 * Steers an enemy on each physics step: it picks a target direction, turns the body toward it at a
 * capped rate, and drives it forward along its current facing. The target starts as the initial
 * facing. A timer rotates it at random, and it is replaced by the direction to the player while
 * PlayerAwareness reports awareness. Edge handling runs last, so it can bend the target back
 * inward.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    public float speed;
    public float rotaionSpeed;
    private Rigidbody2D _rigidbody;
    private PlayerAwareness _playerAwareness;
    private Vector2 _targetDirection;
    /// <summary>
    /// Countdown in seconds until the next random turn, reset to between 1 and 5 seconds after each
    /// turn.
    /// </summary>
    public float changeDirection;
    /// <summary>
    /// Margin in screen pixels, used both as the edge zone that reflects direction and as the inset
    /// when clamping an off-screen enemy back.
    /// </summary>
    public float screenBorder;
    private Camera _camera;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _playerAwareness = GetComponent<PlayerAwareness>();
        _targetDirection = transform.up;

        _camera = Camera.main;
    }

    private void FixedUpdate()
    {
        UpdateTargetDirection();
        rotateTowardsPlayer();
        SetVelocity();
    }

    private void UpdateTargetDirection() 
    {
        randomDirection();
        if (_playerAwareness.AwareOfPlayer)
        {
            _targetDirection = _playerAwareness.DirectionToPlayer;
        }
        enemyOffScreen();
    }

    private void enemyOffScreen(){

        Vector2 screenPosition = _camera.WorldToScreenPoint(transform.position);

        // Only a component pointing further outward is flipped; at x = 10 px with a border of 50
        // and direction x = -0.6, it becomes 0.6.
        if(screenPosition.x < screenBorder && _targetDirection.x < 0){
            _targetDirection.x = Mathf.Abs(_targetDirection.x);
        }
        else if (screenPosition.x > _camera.pixelWidth - screenBorder && _targetDirection.x > 0){
            _targetDirection.x = -Mathf.Abs(_targetDirection.x);
        }

        if(screenPosition.y < screenBorder && _targetDirection.y < 0){
            _targetDirection.y = Mathf.Abs(_targetDirection.y);
        }else if(screenPosition.y > _camera.pixelHeight - screenBorder && _targetDirection.y > 0){
            _targetDirection.y = -Mathf.Abs(_targetDirection.y);
        }

        Vector3 newPosition = transform.position;
        // Moves the enemy only when it is fully outside the viewport, clamping it into the
        // bordered area and converting back to world space at the near clip plane distance.
        if(screenPosition.x < 0 || screenPosition.x > _camera.pixelWidth ||
        screenPosition.y < 0 || screenPosition.y > _camera.pixelHeight)
        {
            newPosition = _camera.ScreenToWorldPoint(new Vector3(
                Mathf.Clamp(screenPosition.x, screenBorder, _camera.pixelWidth - screenBorder), 
                Mathf.Clamp(screenPosition.y, screenBorder, _camera.pixelHeight - screenBorder), 
                _camera.nearClipPlane));
        }
        transform.position = newPosition;

    }

    private void randomDirection(){

        changeDirection -= Time.deltaTime;

        if(changeDirection <= 0){
            // Rotates the current target by up to 90 degrees either way about the forward axis, so
            // one random turn changes heading by at most a quarter turn.
            Quaternion rotation = Quaternion.AngleAxis(Random.Range(-90f, 90f), transform.forward);

            _targetDirection = rotation * _targetDirection;

            changeDirection = Random.Range(1f, 5f);
        }
    }

    private void rotateTowardsPlayer(){
        // Keeping forward and using the target as up points the sprite's up axis at the target;
        // RotateTowards limits the turn to rotaionSpeed degrees per second.
        Quaternion targetRotation = Quaternion.LookRotation(transform.forward, _targetDirection);
        Quaternion newRotation = Quaternion.RotateTowards(transform.rotation, targetRotation, rotaionSpeed * Time.deltaTime);

        _rigidbody.SetRotation(newRotation);   
    }
    private void SetVelocity()
    {
        // Velocity follows the current facing rather than the target, so the enemy arcs toward its
        // target as it turns.
        _rigidbody.velocity = transform.up * speed;
    }
}
