/*
 * Reads one command per line from standard input until input ends or quit comes, and turns each
 * into a menu button, an input change or a run of frames. It prints the scene after every command
 * that can change it. All game state lives in the engine's statics, so axis and press only queue
 * input that the next run consumes. A malformed command prints the usage line and changes nothing.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine host's part: starts in the menu, runs frames of 0.02 s from typed commands and
/// prints what the screen would show.
/// </summary>
public static class Programme
{
    const string Usage = "commandes : play | howto | axis NOM VALEUR | press NOM | run N | quit";

    static void Main()
    {
        Scenes.Enregistrer();
        SceneManager.LoadScene("Menu");
        Afficher();
        string ligne;
        while ((ligne = Console.ReadLine()) != null)
        {
            string[] mots = ligne.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Looked up afresh for each line, because loading a scene clears its objects: once
            // play has loaded the level, menu is null, and play or howto only reprint the scene.
            MainMenu menu = Object.FindObjectsOfType<MainMenu>().FirstOrDefault();
            // A blank line maps to the empty word, which no case takes, so it prints the usage.
            switch (mots.Length == 0 ? "" : mots[0])
            {
                case "quit":
                    return;
                case "play" when mots.Length == 1:
                    menu?.PlayGame();
                    Afficher();
                    break;
                case "howto" when mots.Length == 1:
                    menu?.HowToplay();
                    Afficher();
                    break;
                // The invariant culture makes 0.5 parse the same whatever the machine's locale; a
                // bad number or a wrong word count falls through to the usage.
                case "axis" when mots.Length == 3 && float.TryParse(mots[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float valeur):
                    Input.SetAxis(mots[1], valeur);
                    break;
                case "press" when mots.Length == 2:
                    Input.Press(mots[1]);
                    break;
                // N is parsed with the current culture; zero or a negative N runs no frame but
                // still prints the scene.
                case "run" when mots.Length == 2 && int.TryParse(mots[1], out int frames):
                    for (int i = 0; i < frames; i++)
                        Engine.Frame(0.02f);
                    Afficher();
                    break;
                default:
                    Console.WriteLine(Usage);
                    break;
            }
        }
    }

    static void Afficher()
    {
        Console.WriteLine("scène " + SceneManager.sceneName);
        scrGameManager gm = Object.FindObjectsOfType<scrGameManager>().FirstOrDefault();
        // Menu and Tuto hold no game manager, so for them only the scene name is printed.
        if (gm == null)
            return;
        scrAnimationmanager am = Object.FindObjectsOfType<scrAnimationmanager>().First();
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "inRound {0} ballsStopped {1} numberOfTurns {2} numberOfRounds {3} départ {4:F2} préparation {5:F2} tour {6:F2}",
            gm.inRound, gm.ballsStopped, gm.numberOfTurns, gm.numberOfRounds, gm.currentStartingTime, gm.currentPreparationDuration, gm.currentTurnDuration));
        // Row i holds the character that Scenes gives PlayerList[i], and animé is true only when
        // all three of that character's animators are enabled.
        Animator[][] animateurs = { new[] { am.Loutre, am.LoutreMain, am.LoutreScore }, new[] { am.Lapin, am.LapinMain, am.LapinScore },
            new[] { am.Mouton, am.MoutonMain, am.MoutonScore }, new[] { am.Canard, am.CanardMain, am.CanardScore } };
        for (int i = 0; i < gm.PlayerList.Length; i++)
        {
            scrPlayer p = gm.PlayerList[i].GetComponent<scrPlayer>();
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} enabled {1} score {2} barre {3:F2} shooted {4} jauging {5} power {6:F2} Direction {7} rotation {8:F0} flipper {9:F0} animé {10}",
                p.name, p.enabled, p.score, p.scoreBar.fillAmount, p.shooted, p.jauging, p.power, p.Direction, p.transform.rotation.eulerAngles.z, p.FlipperPivot.rotation, animateurs[i].All(a => a.enabled)));
        }
        foreach (scrBall b in Object.FindObjectsOfType<scrBall>().Where(b => !b.isAvailable))
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "balle {0} Direction {1} speed {2:F0} couleur {3}", (Vector2)b.transform.position, b.Direction, b.speed, b.ballColor));
    }
}
