/*
 * Gives a unit a timed haste buff that raises move speed and jump velocity and leaves a trail of
 * ghost sprites. The buff on the caster never applies itself: AddBuff adds a fresh BuffHaste to
 * the target's GameObject and launches it. If the target already has one, it is relaunched
 * instead, so a unit holds at most one. Launch applies the effects and hands the duration to
 * SetCoroutine; RemoveBuff undoes them with the same values and destroys the component.
 */
using UnityEngine;

public class BuffHaste : Buff
{
    private readonly WaitForSeconds wfs = new WaitForSeconds(0.05f);
    private readonly float dur = 10f;
    [ SerializeField] private float moveSpeedMult = 2f;
    [ SerializeField] private float jumpVelocity = 25f;
    private SpriteRenderer spriteRenderer;

    protected override void AddBuff()
    {
        // One haste per unit: a second application only passes dur to ReCoroutine on the existing
        // component and adds no second component.
        if (targetUnit.gameObject.GetComponent<BuffHaste>() == null)
        {
            targetUnit.gameObject.AddComponent<BuffHaste>().Launch();
        }
        else
        {
            targetUnit.gameObject.GetComponent<BuffHaste>().OverLaunch();
        }
    }

    private void Launch()
    {
        buffTarget = GetComponent<Unit>();
        spriteRenderer = buffTarget.GetComponent<SpriteRenderer>();

        buffTarget.AddBuff(this);

        // The trail starts first, so a ghost appears in the same frame as the speed change.
        StartCoroutine(Shadow());
        // RemoveBuff passes this same multiplier to ReMoveSpeed, so the value must not change
        // while the buff is active.
        buffTarget.SetMoveSpeed(moveSpeedMult);
        buffTarget.GetComponent<PlayerControl>().SetjumpVelocity(jumpVelocity);
        SetCoroutine(dur);
    }

    private void OverLaunch()
    {
        ReCoroutine(dur);
    }

    private System.Collections.IEnumerator Shadow()
    {
        while (true)
        {
            GameObject go = Singleton<GhostPooler>.Instance.GetGO();

            go.GetComponent<SpriteRenderer>().sprite = spriteRenderer.sprite;
            go.transform.position = this.gameObject.transform.position;
            go.transform.rotation = this.gameObject.transform.rotation;

            go.SetActive(true);
            yield return wfs;
        }
    }

    public override void RemoveBuff()
    {
        buffTarget.RemoveBuff(this);
        buffTarget.ReMoveSpeed(moveSpeedMult);
        buffTarget.GetComponent<PlayerControl>().RejumpVelocity();
        // Destroying the component also ends the Shadow coroutine, because it was started on this
        // component.
        Destroy(this);
    }
}
