/*
 * Drives one human's Animator. Start caches the Animator, and each Play method cross-fades to a
 * named state. PlayCommond passes any state name from the caller. The turn and crouch methods
 * instead blend over 0.2 s to IdleStand when PossibleWrong returns true.
 */
using UnityEngine;

public class MyHumanController : MonoBehaviour
{

    private Animator animator;
    public int humanLevel = 1;
    public bool isWrongAction = false;

    public string lastCommond = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        // The Animator is fetched here, so every Play method depends on Start having run.
        animator = GetComponent<Animator>();
        humanLevel = 1;
        isWrongAction = false;
    }

    private void OnMouseDown()
    {
    }

    public void PlayCommond(string command)
    {
        // A duration of 0 switches at once; the command must be the name of a state in this
        // Animator.
        animator.CrossFade(command, 0);
    }


    private bool PossibleWrong() => false;


    public void PlayTurnLeft()
    {
        if (PossibleWrong())
        {
            // The fallback blends over 0.2 s instead of switching instantly.
            animator.CrossFade("IdleStand", 0.2f);
            return;
        }
        animator.CrossFade("Idle90DegTurnLeft", 0);
    }

    public void PlayTurnRight()
    {
        if (PossibleWrong())
        {
            animator.CrossFade("IdleStand", 0.2f);
            return;
        }

        animator.CrossFade("Idle90DegTurnRight", 0);        
    }

    public void PlayTurnBack()
    {
        if (PossibleWrong())
        {
            animator.CrossFade("IdleStand", 0.2f);
            return;
        }
        animator.CrossFade("Idle180_Right", 0);
    }

    public void PlayWalk()
    {
        animator.CrossFade("IdleWalk", 0);
    }
    
    public void PlayStandToCrouch()
    {
        if (PossibleWrong())
        {
            animator.CrossFade("IdleStand", 0.2f);
            return;
        }
        animator.CrossFade("stand_to_crouch", 0);
    }

    public void PlayCrouchToStand()
    {
        if (PossibleWrong())
        {
            animator.CrossFade("IdleStand", 0.2f);
            return;
        }
        animator.CrossFade("crouch_to_stand", 0);
    }

    public void ShowSelectModelView(bool show)
    {
    }


}
