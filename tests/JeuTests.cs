/*
 * Checks the game through the example's scenes: each test loads Niveau 1, or the menu, feeds Input
 * as players would and steps Engine.Frame by 0.02 s, then asserts on the managers, players and
 * balls. The setup helpers nest: Charger loads the level and runs its first frame, Manche waits
 * out the countdown, and Tour has all four players fire so that a turn runs. Scene, input and
 * managers sit in statics shared between tests, so Charger resets every axis and reloads the
 * scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Each job of the game, in the scenes that the example builds and the frames that the stand-in runs.
/// </summary>
public class JeuTests
{
    static scrGameManager gm => scrGameManager.GameManager;
    static scrPlayer Joueur(int n) => gm.PlayerList[n - 1].GetComponent<scrPlayer>();
    /// <summary>
    /// Balls in play are those not available, in scene order, so the pool's balls come before any
    /// copy, which Instantiate adds at the end of the scene.
    /// </summary>
    static scrBall[] EnJeu() => Object.FindObjectsOfType<scrBall>().Where(b => !b.isAvailable).ToArray();

    static Animator[] Animateurs(string personnage) => new[] { "", "Main", "Score" }
        .Select(partie => (Animator)typeof(scrAnimationmanager).GetField(personnage + partie).GetValue(scrAnimationmanager.AnimationManager)).ToArray();

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Engine.Frame(0.02f);
    }

    // Runs frames until the condition holds, for 10 s of game time at most.
    static void Jusqua(Func<bool> condition)
    {
        // 500 frames of 0.02 s give the 10 s, and the final assert makes a timeout fail the test.
        for (int i = 0; i < 500 && !condition(); i++)
            Engine.Frame(0.02f);
        Assert.True(condition());
    }

    static void Charger()
    {
        // Axes keep their value from one test to the next, so each player's stick is set back to
        // rest.
        for (int n = 1; n <= 4; n++)
        {
            Input.SetAxis("Horizontal" + n, 0);
            Input.SetAxis("Vertical" + n, 0);
        }
        Scenes.Enregistrer();
        SceneManager.LoadScene("Niveau 1");
        // The first frame runs Start on every enabled behaviour the level built.
        Frames(1);
    }

    // "Niveau 1", its countdown run out and its players started.
    static void Manche()
    {
        Charger();
        Jusqua(() => gm.inRound);
        // A behaviour enabled during a frame gets its Start only at the next one, so this extra
        // frame lets the players enabled at round start run theirs.
        Frames(1);
    }

    // A round whose four players have fired, so that its first turn runs.
    static void Tour()
    {
        Manche();
        for (int n = 1; n <= 4; n++)
            Input.Press("Fire" + n);
        Frames(2);
    }

    // Sets a free ball of player tireur's colour down on player cible.
    static void Toucher(int cible, int tireur)
    {
        scrBall balle = Object.FindObjectsOfType<scrBall>().First(b => b.isAvailable);
        balle.isAvailable = false;
        balle.ballColor = Joueur(tireur).playerColor;
        // Distance 0 is below 0.25 + 0.8, so the next physics step sends OnTriggerEnter2D to both
        // ball and player.
        balle.transform.position = Joueur(cible).transform.position;
        Frames(1);
    }

    static void Lancer(scrBall balle, Vector2 position, Vector2 direction, float speed)
    {
        balle.isAvailable = false;
        balle.transform.position = position;
        balle.Direction = direction;
        balle.speed = speed;
    }

    [Fact]
    public void LeMenuChargeLeNiveauOuLeTuto()
    {
        Scenes.Enregistrer();
        SceneManager.LoadScene("Menu");
        Object.FindObjectsOfType<MainMenu>().Single().PlayGame();
        Assert.Equal("Niveau 1", SceneManager.sceneName);
        Assert.Equal(4, Object.FindObjectsOfType<scrPlayer>().Length);

        SceneManager.LoadScene("Menu");
        Object.FindObjectsOfType<MainMenu>().Single().HowToplay();
        Assert.Equal("Tuto", SceneManager.sceneName);
        Assert.Empty(Object.FindObjectsOfType<MonoBehaviour>());
    }

    [Fact]
    public void LeDecompteFiniLaMancheCommence()
    {
        Charger();
        // Charger's frame plus 40 make 0.82 s, under the 1 s startingTime; 11 more make 1.04 s.
        Frames(40);
        Assert.False(gm.inRound);
        Assert.All(gm.PlayerList, j => Assert.False(j.GetComponent<scrPlayer>().enabled));
        Frames(11);
        Assert.True(gm.inRound);
        Assert.All(gm.PlayerList, j => Assert.True(j.GetComponent<scrPlayer>().enabled));
    }

    [Fact]
    public void FinDuTour()
    {
        Tour();
        Jusqua(() => gm.ballsStopped);
        // 2 s shrunk by 5 / (5 + 1) for the one turn played.
        Assert.Equal(2 * 5f / 6, gm.currentPreparationDuration, 3);
        Assert.Equal(2, gm.numberOfTurns);
        for (int n = 1; n <= 4; n++)
        {
            Assert.False(Joueur(n).shooted);
            Assert.True(Joueur(n).jauging);
        }
        Assert.All(new[] { "Loutre", "Lapin", "Mouton", "Canard" }.SelectMany(Animateurs), a => Assert.False(a.enabled));
    }

    [Fact]
    public void FinDeLaPreparation()
    {
        // All four have fired: preparation ends before its time, and the turn lasts 3 s shrunk by 5 / (5 + 1).
        Tour();
        Assert.False(gm.ballsStopped);
        // 3 × 5 / 6 is 2.5 s, less the one frame of the turn that Tour has already run.
        Assert.Equal(3 * 5f / 6 - 0.02f, gm.currentTurnDuration, 3);

        // Out of time, with Player2 knocked out: the turn lasts 3 s shrunk by 5 / (5 + 2).
        Jusqua(() => gm.ballsStopped);
        Toucher(2, 1);
        Jusqua(() => !gm.ballsStopped);
        // 3 × 5 / 7 is about 2.143 s, less the one frame already run.
        Assert.Equal(3 * 5f / 7 - 0.02f, gm.currentTurnDuration, 3);
        Assert.All(Animateurs("Loutre"), a => Assert.True(a.enabled));
        Assert.All(Animateurs("Lapin"), a => Assert.False(a.enabled));
        Assert.Equal(new[] { "shoot", "shoot" }, scrAnimationmanager.AnimationManager.CanardCannon.triggers);
    }

    /// <summary>
    /// Each row gives the player, its Horizontal and Vertical axes, the Direction expected after
    /// one frame and the expected z rotation in degrees; for Player1 a stick at (1, 0) aims
    /// straight right with a rotation of -90.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 0, 1, 0, -90)]
    [InlineData(1, 0.2f, 1, 0.6f, 0.7f, -45)]
    [InlineData(1, -0.2f, -0.5f, -0.2f, -1, 175)]
    [InlineData(2, -0.2f, 1, -0.6f, 0.7f, 45)]
    [InlineData(2, 0.2f, -0.5f, 0.2f, -1, -175)]
    [InlineData(3, 0.2f, -1, 0.6f, -0.7f, -135)]
    [InlineData(3, -0.5f, 0.2f, -0.2f, 1, 5)]
    [InlineData(4, -0.2f, -1, -0.6f, -0.7f, 135)]
    [InlineData(4, 0.5f, 0.2f, 0.2f, 1, -5)]
    public void LaViseeResteDansLArcDuCoin(int n, float horizontal, float vertical, float x, float y, float rotation)
    {
        Manche();
        Input.SetAxis("Horizontal" + n, horizontal);
        Input.SetAxis("Vertical" + n, vertical);
        Frames(1);
        Assert.Equal(new Vector2(x, y), Joueur(n).Direction);
        Assert.Equal(rotation, Joueur(n).transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void LaJaugeOscilleEtLeTirPrendLaPuissanceDuCurseur()
    {
        Manche();
        scrPlayer p = Joueur(1);
        // With localScale.y 2 the gauge is 2 long, so demi is 1 and the cursor should move along x
        // between centre - 1 and centre + 1.
        float centre = p.PowerJauge.position.x, demi = p.PowerJauge.localScale.y / 2;
        float[] xs = new float[60];
        for (int i = 0; i < xs.Length; i++)
        {
            Frames(1);
            xs[i] = p.PowerCursor.position.x;
        }
        // In 60 frames, 1.2 s, the cursor must come within 5 % of each end without going past it.
        Assert.InRange(xs.Max(), centre + 0.95f * demi, centre + demi);
        Assert.InRange(xs.Min(), centre - demi, centre - 0.95f * demi);

        Input.Press("Fire1");
        Frames(1);
        float x = p.PowerCursor.position.x;
        Frames(10);
        Assert.False(p.jauging);
        Assert.Equal(x, p.PowerCursor.position.x);
        // Power falls from 1 at the centre to 1 - 1 / 2 = 0.5 at either end.
        Assert.Equal(1 - Math.Abs(x - centre) / p.PowerJauge.localScale.y, p.power, 4);
    }

    [Fact]
    public void LeTirLanceUneBalleEtUnSeulParPreparation()
    {
        Manche();
        scrPlayer p = Joueur(1);
        Input.Press("Fire1");
        Frames(1);
        scrBall balle = EnJeu().Single();
        Assert.Equal(p.Cannon.position + new Vector3(0, 0, 0.1f), balle.transform.position);
        Assert.Equal(p.Direction, balle.Direction);
        Assert.Equal(p.playerColor, balle.ballColor);
        Assert.Equal(500 * 1 * p.power, balle.speed);
        Assert.True(gm.player1Shooted);

        // A second press is ignored, and the aim stays as it was.
        Vector2 direction = p.Direction;
        Input.Press("Fire1");
        Input.SetAxis("Horizontal1", 1);
        Frames(1);
        Assert.Single(EnJeu());
        Assert.Equal(direction, p.Direction);

        // The others fire by themselves when preparation runs out.
        Jusqua(() => !gm.ballsStopped);
        Assert.Equal(4, EnJeu().Length);
        Assert.True(gm.player2Shooted && gm.player3Shooted && gm.player4Shooted);
    }

    [Fact]
    public void LePoolDonneLaPremiereBalleLibrePuisUneCopie()
    {
        Manche();
        GameObject[] pool = scrBallManager.BallManager.Balls;
        Input.Press("Fire1");
        Frames(1);
        Input.Press("Fire2");
        Frames(1);
        // Each shot takes the first available ball of the pool, so Player1 gets pool[0] and
        // Player2 pool[1].
        Assert.Equal(new[] { pool[0], pool[1] }, EnJeu().Select(b => b.gameObject));

        for (int i = 2; i < pool.Length; i++)
            Lancer(pool[i].GetComponent<scrBall>(), new Vector2(i - 5, 0), Vector2.zero, 0);
        Input.Press("Fire3");
        Frames(1);
        scrBall copie = EnJeu().Single(b => !pool.Contains(b.gameObject));
        Assert.NotSame(scrBallManager.BallManager.FallBackBall, copie.gameObject);
        Assert.Equal(Joueur(3).playerColor, copie.ballColor);
    }

    [Fact]
    public void LaBalleAvanceAttendRepartEtSortDuTerrain()
    {
        Tour();
        scrBall balle = EnJeu().First();
        Frames(1);
        Vector2 avant = balle.transform.position;
        Frames(1);
        // speed times fixedDeltaTime a second, for a step of 0.02 s.
        Vector2 pas = (Vector2)balle.transform.position - avant;
        // At speed 500 this is 500 × 0.02 × 0.02 = 0.2 per frame, straight along the shooter's
        // aim.
        Assert.Equal(balle.speed * 0.02f * 0.02f, pas.magnitude, 4);
        Assert.Equal(0, Vector2.Angle(pas, Joueur(1).Direction), 1);

        Jusqua(() => gm.ballsStopped);
        Frames(1);
        avant = balle.transform.position;
        Frames(10);
        Assert.Equal(avant, (Vector2)balle.transform.position);
        Jusqua(() => !gm.ballsStopped);
        Frames(2);
        Assert.NotEqual(avant, (Vector2)balle.transform.position);

        Lancer(balle, new Vector2(9.9f, 0), new Vector2(1, 0), 500);
        // At 500 the ball goes 0.2 per frame, so three frames carry it from 9.9 past x 10, the
        // right edge of the 20-wide arena, and it must return to the pool with no speed.
        Frames(3);
        Assert.True(balle.isAvailable);
        Assert.Equal(0, balle.speed);
    }

    [Fact]
    public void LesBallesRebondissent()
    {
        Manche();
        Jusqua(() => !gm.ballsStopped);
        scrBall[] libres = Object.FindObjectsOfType<scrBall>().Where(b => b.isAvailable).ToArray();
        scrBall a = libres[0], b = libres[1], c = libres[2];
        // a and b start 0.8 apart, and they touch once the gap is under 0.25 + 0.25 = 0.5.
        Lancer(a, new Vector2(0, 2), new Vector2(1, 0), 500);
        Lancer(b, new Vector2(0.8f, 2), new Vector2(-1, 0), 100);
        // c starts one unit right of Player1's flipper at (-8.5, 2.25) and heads towards it,
        // touching once the gap is under 0.25 + 0.5.
        Lancer(c, new Vector2(-7.5f, 2.25f), new Vector2(-1, 0), 500);
        Frames(5);
        // Head on, both reflect and the slower gains half the faster one's speed.
        Assert.Equal(new Vector2(-1, 0), a.Direction);
        Assert.Equal(new Vector2(1, 0), b.Direction);
        Assert.Equal(500f, a.speed);
        // b gains half of a's 500: 100 + 250 = 350.
        Assert.Equal(350f, b.speed);
        // Player1's flipper sends the ball along the normal, 1.5 times faster.
        Assert.Equal(0, Vector2.Angle(new Vector2(1, 0), c.Direction), 2);
        // 500 × 1.5, the flipperAcceleration, gives 750.
        Assert.Equal(750f, c.speed);

        // The gain stops at the faster one's speed.
        Lancer(a, new Vector2(0, -1), new Vector2(1, 0), 500);
        Lancer(b, new Vector2(0.8f, -1), new Vector2(-1, 0), 400);
        Frames(5);
        // 400 + 250 would be 650, held to a's 500.
        Assert.Equal(500f, b.speed);
    }

    [Fact]
    public void UneBalleDUneAutreCouleurSortLeJoueur()
    {
        Manche();
        Toucher(1, 1);
        Assert.True(Joueur(1).enabled);
        Toucher(1, 2);
        Assert.False(Joueur(1).enabled);
    }

    [Fact]
    public void LeFlipperBascule75DegresEtRevient()
    {
        Tour();
        // repos is each flipper's rest angle and bout the end of its swing: Player1 from 0 to -75,
        // mirrored for the others, such as Player2 from 180 to 255.
        float[] repos = { 0, 180, 0, 180 }, bout = { -75, 255, 75, 105 }, extreme = (float[])repos.Clone();
        for (int n = 1; n <= 4; n++)
            Input.Press("Flipper" + n);
        for (int i = 0; i < 40; i++)
        {
            Frames(1);
            for (int n = 0; n < 4; n++)
                if (Math.Abs(Joueur(n + 1).FlipperPivot.rotation - repos[n]) > Math.Abs(extreme[n] - repos[n]))
                    extreme[n] = Joueur(n + 1).FlipperPivot.rotation;
        }
        for (int n = 0; n < 4; n++)
        {
            Assert.Equal(bout[n], extreme[n], 3);
            Assert.Equal(repos[n], Joueur(n + 1).FlipperPivot.rotation);
        }

        // Pressed again during the cooldown, or while balls are stopped, it stays at rest.
        Input.Press("Flipper1");
        // 5 frames are 0.1 s, well inside the 1 s flipperCooldown.
        Frames(5);
        Assert.Equal(0, Joueur(1).FlipperPivot.rotation);
        Jusqua(() => gm.ballsStopped);
        Input.Press("Flipper1");
        Frames(5);
        Assert.Equal(0, Joueur(1).FlipperPivot.rotation);
    }

    [Fact]
    public void TroisJoueursSortisLeDernierMarqueEtUneMancheRecommence()
    {
        Tour();
        Toucher(1, 4);
        Toucher(2, 4);
        Toucher(3, 4);
        Assert.Equal(1, Joueur(4).score);
        // One point fills a fifth of the bar.
        Assert.Equal(0.2f, Joueur(4).scoreBar.fillAmount);
        // Every ball, pooled or copied, must lie outside the box of 19.2 by 10.8 around the
        // centre, that is off the 20 by 12 arena.
        Assert.All(Object.FindObjectsOfType<scrBall>(), b => Assert.False(Math.Abs(b.transform.position.x) < 9.6f && Math.Abs(b.transform.position.y) < 5.4f));
        Assert.Equal(1, gm.numberOfRounds);
        Assert.False(gm.inRound);
        // The round just scored is counted, and the countdown and turn count start over.
        Assert.Equal(gm.startingTime, gm.currentStartingTime);
        Assert.Equal(0, gm.numberOfTurns);
    }
}
