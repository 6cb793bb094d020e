/*
 * Handles the extra shots for Hol Horse's attacks. Fire places the move-attack gun at a random
 * spot above the arena and fires it toward the player. When a collider carrying AIHolHorseBullet
 * enters this trigger, one of two jump-jump guns fires upward from the hit point. A pooled sprite
 * with a random look is also launched from the same spot. AIHolHorse sets the damage values
 * through the two Init methods.
 */
using UnityEngine;

public class AIHolHorseGunner : MonoBehaviour
{
    [SerializeField] private AudioClip se;
    [SerializeField] private GunnerVelocityDmg gunnerMoveAttack;
    [SerializeField] private GunnerVelocityDmg[] gunnerJumpJump;
    [SerializeField] private SimpleObjectPooler objectPooler;
    [SerializeField] private Sprite[] sprites;
    protected GameObject go;

    public void InitMoveAttackDmg(int i)
    {
        gunnerMoveAttack.SetDmg(i);
    }

    public void Fire(Transform player)
    {
        // x is an int from 5 to 19, since integer Random.Range excludes the maximum. y is fixed at
        // 25.
        gunnerMoveAttack.transform.position = new Vector2(UnityEngine.Random.Range(5, 20), 25);
        gunnerMoveAttack.Fire(true, player);
    }

    public void InitJumpJumpDmg(int i)
    {
        gunnerJumpJump[0].SetDmg(i);
        // This requires at least two guns in gunnerJumpJump, the same two that OnTriggerEnter2D
        // picks from.
        gunnerJumpJump[1].SetDmg(i);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<AIHolHorseBullet>() != null)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);

            // Range(0, 2) returns 0 or 1, choosing between the two guns.
            int gunIndex = UnityEngine.Random.Range(0, 2);
            gunnerJumpJump[gunIndex].transform.position = collision.gameObject.transform.position;
            gunnerJumpJump[gunIndex].shootAngle = UnityEngine.Random.Range(80, 100);
            gunnerJumpJump[gunIndex].Fire(true, null);

            go = objectPooler.GetPooledGameObject();
            go.transform.position = collision.gameObject.transform.position;
            go.SetActive(true);
            // Only the first four sprites are ever chosen, so the array needs at least four
            // entries.
            go.GetComponent<SpriteRenderer>().sprite = sprites[UnityEngine.Random.Range(0, 4)];
            go.GetComponent<BulletVelocity>().SetVelocity(UnityEngine.Random.Range(80, 100), true);
        }
    }
}
