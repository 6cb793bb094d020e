/*
 * Drops a salvo of bullets. Fire stores the target and count and plays the Fire state, and each
 * AnimFire call spawns one shot aimed at the target until the count is reached.
 */
using UnityEngine;

public class AICrucibleKnightGunner : MonoBehaviour
{
    [SerializeField] private GunnerVelocityDmg gunnerSpell;
    [SerializeField] private Animator animator;
    [SerializeField] private AudioClip se;

    private GameObject player;
    private int cur;
    private int bulletCount;

    public void InitDmg(int i)
    {
        gunnerSpell.SetDmg(i);
    }
    public void Fire(GameObject go, int count)
    {
        player = go;
        cur = 0;
        animator.Play("Fire");
        bulletCount = count;
    }
    private void AnimFire()
    {
        if (cur >= bulletCount)
        {
            return;
        }
        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
        // Spawn x is an integer from 0 to 24, at height 16.
        gunnerSpell.transform.position = new Vector2(Random.Range(0, 25), 16f);
        gunnerSpell.Fire(true, player.transform);
        cur++;
    }
}
