/*
 * A jumping enemy that moves only while airborne. When its cooldown runs out it triggers a jump
 * animation, and that animation's events, relayed through BlobAnimator, move it to AIR, then
 * LANDED, then back to WAITING. FollowTarget runs from the base class's physics step and steers
 * toward the target only during AIR.
 */
using UnityEngine;

public class BlobEnemy : Enemy
{
    private enum JumpState
    {
        WAITING,
        PREPARING,
        AIR,
        LANDED
    }

    private JumpState jumpState;
    private float nextJump;

    [SerializeField]
    private float timeBeforeJump = 0.5f;

    protected override void FollowTarget()
    {
        if (targetPlayer != null)
        {
            if (jumpState == JumpState.WAITING && nextJump <= 0f)
            {
                animator.SetTrigger("Jump");

                // The cooldown is reset as the jump starts but only counts down once the state is
                // back to WAITING, so the pause is measured from the end of the landing.
                nextJump = timeBeforeJump;
            }
            else if (jumpState == JumpState.AIR)
            {
                var direction = (targetPlayer.transform.position - transform.position).normalized;

                var targetVelocity = direction * this.walkSpeed;
                // Vertical velocity is kept so that gravity still shapes the arc.
                targetVelocity.y = enemyBody.velocity.y;

                enemyBody.velocity = targetVelocity;
                var fixedVelocity = enemyBody.velocity;
                fixedVelocity.y = 0f;

                transform.forward = fixedVelocity;
            }
            else if (jumpState == JumpState.LANDED)
            {
                enemyBody.velocity = Vector3.zero;
            }
        }
        else
        {
            enemyBody.velocity = Vector3.zero;
        }

        if (jumpState == JumpState.WAITING && nextJump > 0f)
        {
            // When this runs from the physics step, Time.deltaTime returns the fixed step.
            nextJump -= Time.deltaTime;
        }
    }

    public void AnimationJumpBegin()
    {
        jumpState = JumpState.AIR;
    }

    public void AnimationJumpLand()
    {
        jumpState = JumpState.LANDED;
    }

    public void AnimationJumpEnd()
    {
        jumpState = JumpState.WAITING;
    }
}
