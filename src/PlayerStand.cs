/*
 * Fires Animator triggers on behalf of PlayerControl and its subclasses. Each SetTrigger method
 * first stores the facing it was given in IsFacingRight for subclasses, then fires the trigger of
 * the same name. Spell0CD clears spell0CD for the length of WaitForSecondsSpell0CD and sets it
 * again afterwards.
 */
using System.Collections;
using UnityEngine;

public class PlayerStand :MonoBehaviour
{
    protected bool IsFacingRight;
    protected Animator animator;

    protected bool spell0CD = true;
    protected WaitForSeconds WaitForSecondsSpell0CD;

    private void Awake()
    {
        // Requires an Animator on the same object. Every trigger method uses it.
        animator = GetComponent<Animator>();
    }
    
    protected IEnumerator Spell0CD()
    {
        spell0CD = false;
        yield return WaitForSecondsSpell0CD;
        spell0CD = true;
    }
    
    public void SetTriggerAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Attack");
    }

    public void SetTriggerMoveAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("MoveAttack");
    }

    public void SetTriggerJumpAttack(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("JumpAttack");
    }

    public void SetTriggerJumpJump(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("JumpJump");
    }

    public void SetTriggerSpell(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Spell");
    }

    public void SetTriggerSpell1(bool isFacingRight)
    {
        IsFacingRight = isFacingRight;
        animator.SetTrigger("Spell1");
    }
}
