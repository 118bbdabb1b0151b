/*
 * Keeps a pool of balls and hands one out per shot. The first ball flagged available is reused;
 * otherwise a copy of FallBackBall is created. The ball is placed at the given pose, and its speed
 * and direction are copied from PlayerShooting's scrPlayer, so callers must set PlayerShooting
 * first.
 */
using UnityEngine;

public class scrBallManager : MonoBehaviour
{
    public static scrBallManager BallManager;

    public GameObject PlayerShooting;
    public GameObject Player1, Player2, Player3, Player4;

    public GameObject[] Balls;
    public GameObject FallBackBall;

    // Start is called before the first frame update
    void Start()
    {
        BallManager = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Static, but it reads the instance set in Start through BallManager.
    /// </summary>
    public static GameObject GetNewBall(Vector3 newPosition, Quaternion newRotation, Color playerColor)
    {
        GameObject ShootingBall = null;
         
        for(int i = 0; i < BallManager.Balls.Length; i++)
        {
            if (BallManager.Balls[i].GetComponent<scrBall>().isAvailable)
            {
                ShootingBall = BallManager.Balls[i];
                break;
            }
        }

        if(ShootingBall == null)
        {
            // The copy joins Balls, so it is reused and cleared at round end like the others.
            ShootingBall = Instantiate(BallManager.FallBackBall, newPosition, newRotation);
            System.Array.Resize(ref BallManager.Balls, BallManager.Balls.Length + 1);
            BallManager.Balls[BallManager.Balls.Length - 1] = ShootingBall;
        }
        
        ShootingBall.transform.position = newPosition;
        ShootingBall.transform.rotation = newRotation;
        ShootingBall.GetComponent<scrBall>().speed = BallManager.PlayerShooting.GetComponent<scrPlayer>().shootSpeed;
        // Clearing isAvailable keeps later calls from returning this ball until scrBall frees it
        // after it leaves the area.
        ShootingBall.GetComponent<scrBall>().isAvailable = false;
        ShootingBall.GetComponent<scrBall>().Direction = BallManager.PlayerShooting.GetComponent<scrPlayer>().Direction;
        ShootingBall.GetComponent<scrBall>().ballColor = playerColor;
        return ShootingBall;
    }
}
