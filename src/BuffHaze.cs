/*
 * Applies a timed damage-over-time buff to a unit, with a visual object parented to it and a
 * sprite colour change. AddBuff puts a new BuffHaze on the target or relaunches the one already
 * there. Launch starts a one-second damage loop and passes the duration to SetCoroutine.
 * RemoveBuff destroys the visual, restores the colour and removes the component, which also ends
 * the loop.
 */
using UnityEngine;

public class BuffHaze : Buff
{
    private readonly WaitForSeconds wfs = new WaitForSeconds(1f);
    private readonly float dur = 5.5f;
    [SerializeField] private GameObject art;
    private GameObject _art;
    [SerializeField] private int damage = 1;

    protected override void AddBuff()
    {
        if (targetUnit.gameObject.GetComponent<BuffHaze>() == null)
        {
            // art and damage are passed in because a component made by AddComponent starts from
            // its field initializers, not from this instance's inspector values.
            targetUnit.gameObject.AddComponent<BuffHaze>().Launch(art, damage);
        }
        else
        {
            targetUnit.gameObject.GetComponent<BuffHaze>().OverLaunch();
        }
    }

    private void Launch(GameObject buffer, int dmg)
    {
        damage = dmg;
        buffTarget = GetComponent<Unit>();

        buffTarget.AddBuff(this);
      
        _art = Instantiate(buffer, buffTarget.transform.position, Quaternion.identity);
        // Parenting makes the visual follow the unit. RemoveBuff destroys it through the _art
        // reference.
        _art.transform.parent = buffTarget.transform;

        buffTarget.SetSpriteColor(3);

        StartCoroutine(Dmg());
        SetCoroutine(dur);
    }

    private void OverLaunch()
    {
        ReCoroutine(dur);
    }

    private System.Collections.IEnumerator Dmg()
    {
        while (true)
        {
            // The wait comes first, so the first tick lands one second after Launch. If the buff
            // lasts 5.5 s from Launch, ticks fall at 1, 2, 3, 4 and 5 s, which is five hits of
            // damage.
            yield return wfs;
            if (!buffTarget.ReturnInvulnerable())
            {
                if (!buffTarget.ReturnInvulnerable())
                {
                    // True goes in the slot that Damager fills from its UnInvulnerable flag, and 5
                    // in its float-number-type slot.
                    buffTarget.GetDamage(Vector2.zero, damage, true , 5, -1, false);
                }
            }
        }
    }

    public override void RemoveBuff()
    {
        buffTarget.RemoveBuff(this);
        Destroy(_art);
        buffTarget.ReColor();
        Destroy(this);
    }

    public void SetDmg(int i)
    {
        damage = i;
    }
}
