/*
 * A player control that steers speed only. Holding left lowers vx by 1 per call down to 4, holding
 * right raises it by 1 up to 12, and no input resets it to normalSpeed. The attack, jump attack,
 * jump-jump and skill overrides are empty.
 */
using UnityEngine;

public class SnowGoPlayer : PlayerControl
{
    [SerializeField] private float normalSpeed = 8;
    private readonly float minSpeed = 4;
    private readonly float maxSpeed = 12;

    protected override void HorizontalMovement()
    {
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            SetFloatMove(0f);
            // The floor check comes first, so vx from 8 goes 7, 6, 5, 4 and then stays at 4.
            if (vx <= minSpeed) vx = minSpeed;
            else vx--;
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            SetFloatMove(1f);
            if (vx >= maxSpeed) vx = maxSpeed;
            else vx++;
        }
        else
        {
            SetFloatMove(0.5f);
            vx = normalSpeed;
        }
    }


    protected override void Attack()
    {
    }

    protected override void JumpAttack()
    {
    }

    protected override void JumpJump()
    {
    }

    protected override void CharSkill()
    {
    }

}
