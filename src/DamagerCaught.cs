/*
 * Pins a player for dur: the body becomes kinematic, its velocity is zeroed and control is turned
 * off, all for the same length of time.
 */
using UnityEngine;

// 此扣血Comp对玩家专用
public class DamagerCaught : MonoBehaviour
{
    [SerializeField] private float dur;
    public void SetKinematic(PlayerControl pc)
    {
        pc.RigidbodyKinematic(dur);
        pc.RigidbodyVelocity0();
        pc.CtrlFalse(dur);
    }
}
