/*
 * A player whose ground and jump attacks throw a single reusable boomerang. haveClackerVolley is
 * cleared when AnimFire throws and set again by ClackerVolleyBack when BoomerangBullet returns,
 * and both attack overrides refuse to start while the boomerang is out.
 */
using UnityEngine;

public class BoomerangPlayer : PlayerControl
{
    [SerializeField]
    GameObject bullet;

    BoomerangBullet boomerangBullet;

    bool haveClackerVolley = true;

    protected override void Attack()
    {
        if (AttackCD())
            return;

        if (!haveClackerVolley)
            return;

        if (moving)
        {
            if (audioMoveAttack.Length != 0)
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter
                    (audioMoveAttack[Random.Range(0, audioMoveAttack.Length)]);

            SetTriggerMoveAttack();
        }
        else
        {
            if (audioAttack.Length != 0)
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter
                    (audioAttack[Random.Range(0, audioAttack.Length)]);

            SetTriggerAttack();
        }
    }

    protected override void JumpAttack()
    {
        if (AttackCD())
            return;

        if (!haveClackerVolley)
            return;

        if (audioJumpAttack.Length != 0)
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter
                (audioJumpAttack[Random.Range(0, audioJumpAttack.Length)]);

        SetTriggerJumpAttack();
    }

    /// <summary>
    /// Empty override, so this player has no JumpJump move.
    /// </summary>
    protected override void JumpJump()
    {
    }

    public void ClackerVolleyBack()
    {
        haveClackerVolley = true;
    }

    void AnimFire()
    {
        haveClackerVolley = false;
        // The bullet is created on the first throw and afterwards moved and re-enabled, so only
        // one exists.
        if (boomerangBullet == null)
            boomerangBullet = Instantiate(bullet, transform.position, Quaternion.identity).GetComponent<BoomerangBullet>();
        else
        {
            boomerangBullet.gameObject.transform.position = transform.position;
            boomerangBullet.gameObject.SetActive(true);
        }
        // The target is 10 units ahead on x at the same height: facing left from x 3, it is -7.
        float targetX = isFacingRight ? 10 : -10;
        targetX += transform.position.x;
        boomerangBullet.StartMove(this, new Vector2(targetX, 
            transform.position.y));
    }
}
