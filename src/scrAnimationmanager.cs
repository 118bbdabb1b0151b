/*
 * Holds the four sets of animators (body, main, score and cannon) that scrGameManager enables,
 * disables or triggers each turn, and exposes itself through a static reference.
 */
using UnityEngine;

public class scrAnimationmanager : MonoBehaviour
{
    public static scrAnimationmanager AnimationManager;
    [Header("Loutre")]
    public Animator Loutre;
    public Animator LoutreMain;
    public Animator LoutreScore;
    public Animator LoutreCannon;
    
    [Header("Lapin")]
    
    public Animator Lapin;
    public Animator LapinMain;
    public Animator LapinScore;
    public Animator LapinCannon;
    [Header("Mouton")]
    
    public Animator Mouton;
    public Animator MoutonMain;
    public Animator MoutonScore;
    public Animator MoutonCannon;
    [Header("Canard")]
    
    public Animator Canard;
    public Animator CanardMain;
    public Animator CanardScore;
    public Animator CanardCannon;
    // Start is called before the first frame update
    void Start()
    {
        // AnimationManager stays null until this Start runs, so other scripts must read it only
        // after that.
        AnimationManager = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
