/*
 * Drives one of four players, identified by the GameObject's name. The character at index 6 of the
 * name selects the input axes and buttons, and the full name selects aim limits and flipper swing
 * ranges. While a round runs, a cursor oscillates along the power gauge and the stick rotates the
 * player. Pressing fire, or the preparation timer running out, shoots a ball through
 * scrBallManager with speed taken from the gauge and the turn count. A flipper button swings the
 * flipper out and back, with a cooldown between swings. A ball disabling this component is how the
 * player is knocked out.
 */
using UnityEngine;
using UnityEngine.UI;

public class scrPlayer : MonoBehaviour
{
    [Header("Tir")]
    public float basicShotSpeed;
    public float shootSpeed;
    public Vector2 Direction;
    public bool readyToShoot;
    public bool shooted;
    public Transform Cannon;
    public bool shooting;

    [Header("Flipper")]
    public Rigidbody2D FlipperPivot;
    public float flipperSpeed, flipperCooldown;
    float currentFlipperCooldown;
    bool flipping, flipForward, flipBackward;

    [Header("FirePower")]
    public Transform PowerJauge;
    public Transform PowerCursor;
    public bool jauging;
    public float cursorSpeed;
    float jaugingTimeStamp;
    public float power;

    [Header("Feedback")]
    public Color playerColor;
    public SpriteRenderer playerRenderer;

    [Header("Score")]
    public float score;
    public Image scoreBar;


    // Start is called before the first frame update
    void Start()
    {
        flipForward = true;
        PowerCursor.position = PowerJauge.position;
        jauging = true;
        playerRenderer.color = playerColor;
    }

    // Update is called once per frame
    void Update()
    {
        // The bar fills a fifth per point, so five points fill it.
        scoreBar.fillAmount = score/5;

        if (!scrGameManager.GameManager.inRound)
            return;

        FireUpdate();

        if (!scrGameManager.GameManager.ballsStopped)
            FlipperUpdate();
        Jauging();

        // name[6] needs a name of at least seven characters: "Player1" gives '1', so the axes are
        // "Horizontal1" and "Vertical1". Aiming locks once fire is pressed, until the play phase
        // clears shooting.
        if(Input.GetAxis("Horizontal"+name[6])!=0|| Input.GetAxis("Vertical" + name[6]) != 0)
        {
            if (!shooting)
                Regard();
        }

    }

    private void FixedUpdate()
    {
        if (!scrGameManager.GameManager.inRound)
            return;

        if (flipping)
        {
            // Rotation is free only during a swing, so collisions cannot turn a flipper at rest.
            FlipperPivot.freezeRotation = false;
            Flipper();
        }

        else
        {
            FlipperPivot.freezeRotation = true;
        }
    }

    void Regard()
    {
        //Les jauges visent en direction d'un certain angle selon l'axe aligné à la flèche choisie
        Direction = new Vector2(Input.GetAxis("Horizontal" + name[6]), Input.GetAxis("Vertical" + name[6]));
        // Vector2.Angle is unsigned, 0 to 180 from up, so the sign of the horizontal axis chooses
        // the side here and the rotation sign below.
        float Angle = Vector2.Angle(Direction, Vector2.up);

        

        ///Change l'angle selon l'espace de visée disponible
        if(name == "Player1")
        {
            // Each player has its own limits: when passed, Angle is clamped and Direction is
            // replaced by a fixed vector for that side.
            if (Angle < 45 && Input.GetAxis("Horizontal" + name[6]) > 0)
            {
                Angle = 45;
                Direction = new Vector2(0.6f,0.7f);
            }
               
            if (Angle < 175 && Input.GetAxis("Horizontal" + name[6]) < 0)
            {
                Angle = 175;
                Direction = new Vector2(-0.2f, -1f);
            }

              
        }
        if (name == "Player2")
        {
            if (Angle < 45 && Input.GetAxis("Horizontal" + name[6]) < 0)
            {
                Angle = 45;
                Direction = new Vector2(-0.6f, 0.7f);
            }

            if (Angle < 175 && Input.GetAxis("Horizontal" + name[6]) > 0)
            {
                Angle = 175;
                Direction = new Vector2(0.2f, -1f);
            }
               
        }
        if (name == "Player3")
        {
            if (Angle > 135 && Input.GetAxis("Horizontal" + name[6]) > 0)
            {
                Angle = 135;
                Direction = new Vector2(0.6f, -0.7f);
            }

            if (Angle > 5 && Input.GetAxis("Horizontal" + name[6]) < 0)
            {
                Angle = 5;
                Direction = new Vector2(-0.2f, 1f);
            }
        }
        if (name == "Player4")
        {
            if (Angle > 135 && Input.GetAxis("Horizontal" + name[6]) < 0)
            {
                Angle = 135;
                Direction = new Vector2(-0.6f, -0.7f);
            }

            if (Angle > 5 && Input.GetAxis("Horizontal" + name[6]) > 0)
            {
                Angle = 5;
                Direction = new Vector2(0.2f, 1f);
            }
        }

        // With zero horizontal input, rotation is left unchanged even though Direction was
        // updated.
        if (Input.GetAxis("Horizontal" + name[6]) < 0)
        {
            transform.rotation = Quaternion.Euler(0, 0, Angle);
        }

        if (Input.GetAxis("Horizontal" + name[6]) > 0)
        {
            transform.rotation = Quaternion.Euler(0, 0, -Angle);
        }
    }

    void FireUpdate()
    {
        
            // Manual fire needs jauging, which Fire clears and turn end restores, allowing one
            // manual shot per turn.
            if (Input.GetButtonDown("Fire" + name[6]) && jauging)
        {
            shooting = true;
            Fire();
        }

        // Anyone who has not fired when preparation reaches zero fires automatically, at whatever
        // power the cursor shows.
        if (!shooted && scrGameManager.GameManager.currentPreparationDuration <= 0)
            Fire();
        // shooted is copied every frame so scrGameManager can end preparation once all four have
        // fired.
        if (name == "Player1")
            scrGameManager.GameManager.player1Shooted = shooted;
        if (name == "Player2")
            scrGameManager.GameManager.player2Shooted = shooted;
        if (name == "Player3")
            scrGameManager.GameManager.player3Shooted = shooted;
        if (name == "Player4")
            scrGameManager.GameManager.player4Shooted = shooted;
    }

    void Fire()
    {
        jauging = false;
        // Vector3 positions convert to Vector2, so z is ignored. The cursor swings up to half the
        // gauge's y scale, giving power from 1 at the centre down to 0.5: for example, scale 4 and
        // distance 1 give 0.75.
        power = 1 - Vector2.Distance(PowerJauge.position, PowerCursor.position) / PowerJauge.localScale.y;
        shooted = true;
        // Must be set before GetNewBall, which copies this player's shootSpeed and Direction.
        scrBallManager.BallManager.PlayerShooting = gameObject;
        // For example, basicShotSpeed 100, numberOfTurns 2 and power 0.75 give 150.
        shootSpeed = basicShotSpeed * scrGameManager.GameManager.numberOfTurns * power;
        scrBallManager.GetNewBall(Cannon.position + new Vector3(0, 0, 0.1f), Cannon.rotation, playerColor);
    }

    void FlipperUpdate()
    {
        if (currentFlipperCooldown > 0)
            currentFlipperCooldown -= Time.deltaTime;
        if (currentFlipperCooldown < 0)
            currentFlipperCooldown = 0;

        // The clamp above turns a negative leftover into exactly 0, so presses are accepted once
        // the cooldown has run out.
        if (currentFlipperCooldown == 0 && (Input.GetButtonDown("Flipper"+name[6])))
        {
            // FixedUpdate then drives the swing through Flipper until it returns to rest.
            flipping = true;
            currentFlipperCooldown = flipperCooldown;
        }
    }

    void Flipper()
    {
        // While balls are stopped, the swing pauses without clearing flipping, so it resumes in
        // the play phase.
        if (scrGameManager.GameManager.ballsStopped)
            return;

        // Each player swings forward to its limit, then back to its rest angle, where rotation is
        // snapped to rest and the flags are reset for the next press.
        if (name == "Player1")
        {
            if (flipForward){
                // The step is flipperSpeed × fixedDeltaTime: for example, 600 × 0.02 = 12 degrees
                // per physics step.
                FlipperPivot.MoveRotation(FlipperPivot.rotation - flipperSpeed * Time.fixedDeltaTime);

                if (FlipperPivot.rotation <= -75)
                {
                    flipForward = false;
                    flipBackward = true;
                }
            }

            if (flipBackward)
            {
                FlipperPivot.MoveRotation(FlipperPivot.rotation + flipperSpeed * Time.fixedDeltaTime);

                if (FlipperPivot.rotation >= 0)
                {
                    flipping = false;
                    flipBackward = false;
                    flipForward = true;
                    FlipperPivot.rotation = 0;
                }
            }
        }
        if (name == "Player2")
        {
            if (flipForward)
            {
                FlipperPivot.MoveRotation(FlipperPivot.rotation + flipperSpeed * Time.fixedDeltaTime);

                if (FlipperPivot.rotation >= 255)
                {
                    flipForward = false;
                    flipBackward = true;
                }
            }

            if (flipBackward)
            {
                FlipperPivot.MoveRotation(FlipperPivot.rotation - flipperSpeed * Time.fixedDeltaTime);

                if (FlipperPivot.rotation <= 180)
                {
                    flipping = false;
                    flipBackward = false;
                    flipForward = true;
                    FlipperPivot.rotation = 180;
                }
            }
        }
        if (name == "Player3")
        {
            if (flipForward)
            {
                FlipperPivot.MoveRotation(FlipperPivot.rotation + flipperSpeed * Time.fixedDeltaTime);

                if (FlipperPivot.rotation >= 75)
                {
                    flipForward = false;
                    flipBackward = true;
                }
            }

            if (flipBackward)
            {
                FlipperPivot.MoveRotation(FlipperPivot.rotation - flipperSpeed * Time.fixedDeltaTime);

                if (FlipperPivot.rotation <= 0)
                {
                    flipping = false;
                    flipBackward = false;
                    flipForward = true;
                    FlipperPivot.rotation = 0;
                }
            }
        }
        if (name == "Player4")
        {
            if (flipForward)
            {
                FlipperPivot.MoveRotation(FlipperPivot.rotation - flipperSpeed * Time.fixedDeltaTime);

                if (FlipperPivot.rotation <= 105)
                {
                    flipForward = false;
                    flipBackward = true;
                }
            }

            if (flipBackward)
            {
                FlipperPivot.MoveRotation(FlipperPivot.rotation + flipperSpeed * Time.fixedDeltaTime);

                if (FlipperPivot.rotation >= 180)
                {
                    flipping = false;
                    flipBackward = false;
                    flipForward = true;
                    FlipperPivot.rotation = 180;
                }
            }
        }

    }

    void Jauging()
    {
        if (jauging)
        {
            // jaugingTimeStamp keeps accumulating across turns, so the cursor resumes its swing
            // mid-cycle when jauging restarts.
            jaugingTimeStamp += Time.deltaTime;
            // The cursor's x is the gauge centre plus cos(cursorSpeed × t) × half the y scale,
            // matching the divisor Fire uses; y follows the gauge.
            PowerCursor.transform.position = new Vector3(PowerJauge.position.x + Mathf.Cos(cursorSpeed * jaugingTimeStamp)*PowerJauge.localScale.y/2, PowerJauge.position.y, -3.1f);
        }
    }
}
