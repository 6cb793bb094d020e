/*
 * StartWork revives this AI and triggers its attack, StopWork triggers its death, and AnimFire
 * shoots gunnerEye at AlertTarget.
 */
using UnityEngine;

public class AIEye : AI
{
    [SerializeField] private GunnerVelocity gunnerEye;
    public void StartWork()
    {
        Rebirth();
        SetTriggerAttack();
    }
    public void StopWork()
    {
        SetTriggerDeath();
    }

    private void AnimFire()
    {
        gunnerEye.Fire(true, AlertTarget.transform);
    }
}
