/*
 * Base class for trigger pickups. When a collider enters, it is stored in _collider. If
 * CheckIfPickable accepts it, the item plays its sound, spawns its effect, runs the subclass Pick
 * and then deactivates itself. By default only Player-tagged objects pass.
 */
using UnityEngine;
//拾取物体
public class PickableItem : MonoBehaviour
{
    public AudioClip PickSfx;//拾取音效
    public GameObject Effect;//拾取特效
    protected Collider2D _collider;

    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // The collider is stored before the check so that subclasses can read it in
        // CheckIfPickable and Pick.
        _collider = collider;
        if (CheckIfPickable())
        {
            Effects();
            Pick();
            gameObject.SetActive(false);
        }
    }

    protected virtual bool CheckIfPickable()
    {
        return (_collider.gameObject.tag == "Player");
    }

    protected virtual void Effects()
    {
        //SoundManager
        if(PickSfx != null)
            PersistentSingleton<SoundManager>.Instance.PlaySE(PickSfx, this.transform.position);
        //Visual
        if (Effect != null)
            Instantiate(Effect, gameObject.transform.position, gameObject.transform.rotation);
    }

    //万法皆归宿
    protected virtual void Pick()
    {
    }
}
