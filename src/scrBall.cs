/*
 * Moves a pooled ball along Direction at speed while a round runs, and holds it still while balls
 * are stopped. Collisions reflect the ball, flippers redirect and speed it up, and a faster ball
 * passes part of its speed on. Leaving the area marks the ball available for scrBallManager, and
 * touching a player of another colour disables that player's scrPlayer.
 */
using UnityEngine;

public class scrBall : MonoBehaviour
{
    public float flipperAcceleration, transmissionCoeff;
    public Rigidbody2D body;
    public bool isAvailable;
    [Header("Movement")]
    public Vector2 Direction;
    public Vector2 StockDirection;

    Quaternion Rotation;
    public float speed;
    [Header("tag")]
    public Color ballColor;
    public SpriteRenderer ballRenderer;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        ballRenderer.color = ballColor;
    }

    private void FixedUpdate()
    {
        if (!scrGameManager.GameManager.inRound)
            return;
        // Velocity is rebuilt every physics step, so a zero Direction gives zero velocity.
        body.velocity = Direction.normalized * speed * Time.fixedDeltaTime;

        if (transform.position.x > 10 ||transform.position.x < -10 || transform.position.y > 6 || transform.position.y < -6)
        { speed = 0; isAvailable = true; }

        // The direction is saved and zeroed while balls are stopped, then restored from
        // StockDirection once ballsStopped clears.
        if (scrGameManager.GameManager.ballsStopped && Direction != Vector2.zero)
        {
            StockDirection = Direction;
            Direction = Vector2.zero;
        }

        if (!scrGameManager.GameManager.ballsStopped && Direction == Vector2.zero)
            Direction = StockDirection;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (Vector2.Angle(Direction, other.contacts[0].normal) > 90)
            Direction = Vector2.Reflect(Direction, other.contacts[0].normal);
        else Direction = -Vector2.Reflect(Direction, other.contacts[0].normal);

        if (other.gameObject.tag == "flipper")
        {
            Direction = other.contacts[0].normal;
            speed *= flipperAcceleration;
        }

        // Only the slower ball gains speed, capped at the other's: for example 2 + 6 / 3 = 4,
        // which stays under 6.
        if (other.gameObject.tag == "ball" && other.gameObject.GetComponent<scrBall>().speed > speed)
        {
            speed += other.gameObject.GetComponent<scrBall>().speed / transmissionCoeff;
            if (speed > other.gameObject.GetComponent<scrBall>().speed)
                speed = other.gameObject.GetComponent<scrBall>().speed;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
       if(other.tag == "Player" && other.GetComponent<scrPlayer>().playerColor != ballColor)
        {
            other.GetComponent<scrPlayer>().enabled = false;
        }
    }
}
