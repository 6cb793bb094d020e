/*
 * Registers itself with the Unit on the same GameObject at Start, which must exist there. Drop is
 * an empty hook that subclasses override to spawn rewards.
 */
using UnityEngine;

public class KillRewards : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Unit>().HaveKillRewards(this);
    }
    public virtual void Drop(bool isFacingRight)
    {

    }
}
