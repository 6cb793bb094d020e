/*
 * On pickup, starts buff on the Unit component of the picking collider.
 */
using UnityEngine;
//急速符文
public class HasteRunes : PickableItem
{
    public Buff buff;
    protected override void Pick()
    {
        buff.StartBuff(_collider.gameObject.GetComponent<Unit>());
    }
}
