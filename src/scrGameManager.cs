/*
 * Runs match timing. A countdown opens each round; then turns alternate between a preparation
 * phase, where balls are stopped and players aim and shoot, and a play phase, where balls move.
 * Both phases shorten as numberOfTurns grows. A round ends when at least three players' scrPlayer
 * components are disabled, and each player still enabled scores a point. Balls and players read
 * the static GameManager every frame, and RoundManager runs before TurnManager in each Update.
 */
using UnityEngine;

public class scrGameManager : MonoBehaviour
{
    public static scrGameManager GameManager;

    [Header("Joueurs")]
    public GameObject[] PlayerList;
    public GameObject Player1;
    /// <summary>
    /// These Shooted flags are copied from each scrPlayer's shooted flag in scrPlayer.FireUpdate;
    /// when all four are true, preparation ends early.
    /// </summary>
    public bool player1Shooted;
    public GameObject Player2;
    public bool player2Shooted;
    public GameObject Player3;
    public bool player3Shooted;
    public GameObject Player4;
    public bool player4Shooted;

    [Header("Turns")]
    public float numberOfTurns;
    /// <summary>
    /// The base values are the starting lengths; the current values are live countdowns decremented
    /// in TurnManager.
    /// </summary>
    public float baseTurnDuration, turnDuration, currentTurnDuration;
    public float basePreparationDuration, preparationDuration, currentPreparationDuration;
    /// <summary>
    /// True during preparation: balls zero their direction, and flipper input and swings are
    /// paused.
    /// </summary>
    public bool ballsStopped;
    /// <summary>
    /// Phase lengths are multiplied by accelerationCoeff / (accelerationCoeff + numberOfTurns):
    /// with a coefficient of 10, turn 0 keeps the full length and turn 10 halves it.
    /// </summary>
    public float accelerationCoeff;

    [Header("Rounds & Scores")]
    public bool inRound;
    public float numberOfRounds;
    public float player1Score, player2Score, player3Score, player4Score;
    public float startingTime, currentStartingTime;

    // Start is called before the first frame update
    void Start()
    {
        GameManager = this;

        // Players stay disabled through the opening countdown; RoundManager enables all four when
        // it expires.
        Player1.GetComponent<scrPlayer>().enabled = false;
        Player2.GetComponent<scrPlayer>().enabled = false;
        Player3.GetComponent<scrPlayer>().enabled = false;
        Player4.GetComponent<scrPlayer>().enabled = false;

        currentPreparationDuration = basePreparationDuration;
        currentStartingTime = startingTime;
    }

    // Update is called once per frame
    void Update()
    {
        // RoundManager runs first, so a round ending this frame skips TurnManager immediately.
        RoundManager();

        if (!inRound)
            return;

        TurnManager();
    }

    void TurnManager()
    {
        if (currentPreparationDuration > 0)
        {
            currentPreparationDuration -= Time.deltaTime;
        }

        if (ballsStopped)
        {
            // The timer is decremented only while positive, so it dips below zero once and is then
            // pinned to 0, starting the play phase a single time.
            if (currentPreparationDuration < 0 || player1Shooted && player2Shooted && player3Shooted && player4Shooted)
            {
                currentPreparationDuration = 0;
                ballsStopped = false;
                

                // numberOfTurns has already been incremented at the previous turn's end: for
                // example, base 10, coefficient 5 and count 1 give 10 × 5/6 ≈ 8.3 seconds.
                currentTurnDuration = baseTurnDuration * (accelerationCoeff / (accelerationCoeff + numberOfTurns));

                Player1.GetComponent<scrPlayer>().shooting = false;
                Player2.GetComponent<scrPlayer>().shooting = false;
                Player3.GetComponent<scrPlayer>().shooting = false;
                Player4.GetComponent<scrPlayer>().shooting = false;


                // Only the animators of players still enabled are switched back on, so an
                // eliminated player's animators stay disabled.
                if (Player1.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.Loutre.enabled = true;
                if (Player2.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.Lapin.enabled = true;
                if (Player3.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.Mouton.enabled = true;
                if (Player4.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.Canard.enabled = true;
                
                if (Player1.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.LoutreMain.enabled = true;
                if (Player2.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.LapinMain.enabled = true;
                if (Player3.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.MoutonMain.enabled = true;
                if (Player4.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.CanardMain.enabled = true;


                if (Player1.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.LoutreScore.enabled = true;
                if (Player2.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.LapinScore.enabled = true;
                if (Player3.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.MoutonScore.enabled = true;
                if (Player4.GetComponent<scrPlayer>().enabled == true)
                    scrAnimationmanager.AnimationManager.CanardScore.enabled = true;


                Debug.Log("tir");
                // Cannon triggers fire for all four, whether or not the player is eliminated.
                scrAnimationmanager.AnimationManager.CanardCannon.SetTrigger("shoot");
                scrAnimationmanager.AnimationManager.MoutonCannon.SetTrigger("shoot");
                scrAnimationmanager.AnimationManager.LapinCannon.SetTrigger("shoot");
                scrAnimationmanager.AnimationManager.LoutreCannon.SetTrigger("shoot");
            }
        }

        if (currentTurnDuration > 0)
        {
            currentTurnDuration -= Time.deltaTime;
        }

        // The play phase ends here: balls stop, and the next preparation length uses the count
        // before it is incremented. Each player's shooted flag is cleared and jauging restarts so
        // they can fire again.
        if (currentTurnDuration < 0)
        {
            currentTurnDuration = 0;
            ballsStopped = true;
            currentPreparationDuration = basePreparationDuration * (accelerationCoeff / (accelerationCoeff + numberOfTurns));
            numberOfTurns++;
            Player1.GetComponent<scrPlayer>().shooted = false;
            Player2.GetComponent<scrPlayer>().shooted = false;
            Player3.GetComponent<scrPlayer>().shooted = false;
            Player4.GetComponent<scrPlayer>().shooted = false;

            Player1.GetComponent<scrPlayer>().jauging = true;
            Player2.GetComponent<scrPlayer>().jauging = true;
            Player3.GetComponent<scrPlayer>().jauging = true;
            Player4.GetComponent<scrPlayer>().jauging = true;


            // Every animator is disabled during preparation, eliminated or not.
            scrAnimationmanager.AnimationManager.Loutre.enabled = false;
            scrAnimationmanager.AnimationManager.Lapin.enabled = false;
            scrAnimationmanager.AnimationManager.Mouton.enabled = false;
            scrAnimationmanager.AnimationManager.Canard.enabled = false;
           
            scrAnimationmanager.AnimationManager.LoutreMain.enabled = false;
            scrAnimationmanager.AnimationManager.LapinMain.enabled = false;
            scrAnimationmanager.AnimationManager.MoutonMain.enabled = false;
            scrAnimationmanager.AnimationManager.CanardMain.enabled = false;

            scrAnimationmanager.AnimationManager.LoutreScore.enabled = false;
            scrAnimationmanager.AnimationManager.LapinScore.enabled = false;
            scrAnimationmanager.AnimationManager.MoutonScore.enabled = false;
            scrAnimationmanager.AnimationManager.CanardScore.enabled = false;
        }

        
    }

    void RoundManager()
    {
        if(currentStartingTime>0)
        {
            currentStartingTime -= Time.deltaTime;
        }
        // After the countdown passes zero it is pinned to 0, which neither branch handles, so this
        // block runs once per countdown.
        if(currentStartingTime <0)
        {
            currentStartingTime = 0;
            inRound = true;
            Player1.GetComponent<scrPlayer>().enabled = true;
            Player2.GetComponent<scrPlayer>().enabled = true;
            Player3.GetComponent<scrPlayer>().enabled = true;
            Player4.GetComponent<scrPlayer>().enabled = true;
        }



        // With four entries in PlayerList, three out leaves either one player standing or none.
        float numberOfPlayersOut = 0;

        

        if (inRound)
        {
            for (int i = 0; i < PlayerList.Length; i++)
            {
                if (PlayerList[i].GetComponent<scrPlayer>().enabled == false)
                {
                    numberOfPlayersOut++;
                    Debug.Log(numberOfPlayersOut);
                }
            }
            if (numberOfPlayersOut >= 3)
            {
                Debug.Log("nouveauround");
                // Balls still inside the area are moved 20 units right, past x = 10, so scrBall's
                // out-of-area check frees them once the next round runs.
                for (int i = 0; i < scrBallManager.BallManager.Balls.Length; i++)
                {
                    if (scrBallManager.BallManager.Balls[i].transform.position.y < 5.4f && scrBallManager.BallManager.Balls[i].transform.position.y > -5.4f && scrBallManager.BallManager.Balls[i].transform.position.x < 9.6f && scrBallManager.BallManager.Balls[i].transform.position.x > -9.6f)
                    {
                        scrBallManager.BallManager.Balls[i].transform.Translate(Vector2.right * 20);
                    }


                }

                // Each player still enabled gains a point; scrPlayer shows score as score / 5 in
                // its bar.
                for (int i = 0; i < PlayerList.Length; i++)
                {
                    if (PlayerList[i].GetComponent<scrPlayer>().enabled == true)
                        PlayerList[i].GetComponent<scrPlayer>().score++;
                }

                numberOfRounds++;
                inRound = false;
                // Resetting numberOfTurns restores full phase lengths for the next round.
                currentStartingTime = startingTime;
                numberOfTurns = 0;
            }
        }
    }
}
