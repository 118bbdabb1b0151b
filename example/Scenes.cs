/*
 * Registers one builder per scene name, which SceneManager.LoadScene calls after clearing the
 * scene, so Enregistrer must run before the first load. Menu holds only a MainMenu and Tuto holds
 * nothing. Niveau 1 builds the game manager, a ball manager with eight pooled balls and one
 * fallback ball kept out of the scene, the animation manager with its animators, and four players,
 * and hands the same four player objects to both managers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes that src/ loads, with the objects and inspector values that its scripts expect.
/// </summary>
public static class Scenes
{
    // Player1 top left, Player2 top right, Player3 bottom left, Player4 bottom right of the 20 by 12
    // arena, so that Regard's arcs face into it.
    static readonly Vector2[] Coins = { new Vector2(-8.5f, 4.5f), new Vector2(8.5f, 4.5f), new Vector2(-8.5f, -4.5f), new Vector2(8.5f, -4.5f) };
    static readonly Color[] Couleurs = { new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) };
    /// <summary>
    /// These names must match field prefixes of scrAnimationmanager, because Niveau1 finds each
    /// field by name: Loutre plus Cannon gives LoutreCannon.
    /// </summary>
    static readonly string[] Personnages = { "Loutre", "Lapin", "Mouton", "Canard" };

    public static void Enregistrer()
    {
        SceneManager.builders["Menu"] = () => new GameObject("Menu").AddComponent<MainMenu>();
        SceneManager.builders["Niveau 1"] = Niveau1;
        SceneManager.builders["Tuto"] = () => { };
    }

    static void Niveau1()
    {
        scrGameManager gameManager = new GameObject("GameManager").AddComponent<scrGameManager>();
        // The level starts in preparation, as every later round does.
        gameManager.ballsStopped = true;
        gameManager.numberOfTurns = 1;
        gameManager.startingTime = 1;
        gameManager.baseTurnDuration = 3;
        gameManager.basePreparationDuration = 2;
        // The tests expect each duration to shrink by accelerationCoeff / (accelerationCoeff +
        // turns): with 5, the 3 s turn lasts 2.5 s after one turn.
        gameManager.accelerationCoeff = 5;

        scrBallManager ballManager = new GameObject("BallManager").AddComponent<scrBallManager>();
        // The pool is parked below the arena, a unit apart.
        ballManager.Balls = new GameObject[8];
        for (int i = 0; i < ballManager.Balls.Length; i++)
            ballManager.Balls[i] = Balle(true, new Vector2(-9 + i, -8));
        // Kept out of the scene, this ball is never found or run; the tests expect a ball handed
        // out after the pool runs dry to be a copy of it, not the object itself.
        ballManager.FallBackBall = Balle(false, Vector2.zero);

        scrAnimationmanager animationManager = new GameObject("AnimationManager").AddComponent<scrAnimationmanager>();
        GameObject[] joueurs = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each character gets four animators, each on its own scene object, sixteen in all.
            foreach (string partie in new[] { "", "Main", "Score", "Cannon" })
                typeof(scrAnimationmanager).GetField(Personnages[i] + partie).SetValue(animationManager, new GameObject(Personnages[i] + partie).AddComponent<Animator>());
            joueurs[i] = Joueur(i);
        }
        gameManager.PlayerList = joueurs;
        gameManager.Player1 = ballManager.Player1 = joueurs[0];
        gameManager.Player2 = ballManager.Player2 = joueurs[1];
        gameManager.Player3 = ballManager.Player3 = joueurs[2];
        gameManager.Player4 = ballManager.Player4 = joueurs[3];
    }

    static GameObject Balle(bool dansLaScene, Vector2 position)
    {
        GameObject balle = new GameObject("Ball", dansLaScene) { tag = "ball" };
        balle.transform.position = position;
        balle.AddComponent<Collider2D>().radius = 0.25f;
        scrBall ball = balle.AddComponent<scrBall>();
        ball.body = balle.AddComponent<Rigidbody2D>();
        ball.ballRenderer = balle.AddComponent<SpriteRenderer>();
        ball.isAvailable = true;
        ball.flipperAcceleration = 1.5f;
        ball.transmissionCoeff = 2;
        return balle;
    }

    static GameObject Joueur(int i)
    {
        Vector2 coin = Coins[i];
        GameObject joueur = new GameObject("Player" + (i + 1)) { tag = "Player" };
        joueur.transform.position = coin;
        Collider2D zone = joueur.AddComponent<Collider2D>();
        // With radius 0.8 and isTrigger set, the zone sends OnTriggerEnter2D rather than a
        // collision when a ball of radius 0.25 comes within 1.05 of the corner.
        zone.radius = 0.8f;
        zone.isTrigger = true;

        scrPlayer player = joueur.AddComponent<scrPlayer>();
        player.playerColor = Couleurs[i];
        player.playerRenderer = joueur.AddComponent<SpriteRenderer>();
        // Aims at the arena's centre: Player1 at (-8.5, 4.5), about 9.62 from it, gets about
        // (0.88, -0.47).
        player.Direction = -coin.normalized;
        player.basicShotSpeed = 500;
        player.cursorSpeed = 3;
        player.flipperSpeed = 250;
        player.flipperCooldown = 1;
        // A ball leaves the cannon inside its own player's circle only.
        player.Cannon = new GameObject("Cannon" + (i + 1)).transform;
        player.Cannon.position = coin;
        player.PowerJauge = new GameObject("PowerJauge" + (i + 1)).transform;
        player.PowerJauge.position = coin;
        player.PowerJauge.localScale = new Vector3(0.3f, 2, 1);
        player.PowerCursor = new GameObject("PowerCursor" + (i + 1)).transform;
        player.scoreBar = new GameObject("ScoreBar" + (i + 1)).AddComponent<Image>();

        // The flipper stands between its corner and the arena's middle line, at rest.
        GameObject flipper = new GameObject("Flipper" + (i + 1)) { tag = "flipper" };
        // For Player1 this is (-8.5, 2.25); the collider keeps the default radius 0.5 and is no
        // trigger, so balls meet it through OnCollisionEnter2D.
        flipper.transform.position = new Vector2(coin.x, coin.y / 2);
        flipper.AddComponent<Collider2D>();
        flipper.AddComponent<scrFlipper>();
        player.FlipperPivot = flipper.AddComponent<Rigidbody2D>();
        // Players 1 and 3, on the left, rest at 0 degrees; players 2 and 4, on the right, at 180.
        player.FlipperPivot.rotation = i % 2 == 0 ? 0 : 180;
        return joueur;
    }
}
