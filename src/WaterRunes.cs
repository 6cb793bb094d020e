/*
 * Heals the picking player by HpToGive and, if it has a PlayerMP, adds MpToGive through UpdataMP.
 */
using UnityEngine;
//水之符文
public class WaterRunes : PickableItem
{
    [SerializeField] int HpToGive = 200;
    [SerializeField] int MpToGive = 200;

    protected override void Pick()
    {
        _collider.GetComponent<PlayerControl>().Heal(HpToGive, true);

        if(_collider.GetComponent<PlayerMP>() != null)
        {
            _collider.GetComponent<PlayerMP>().UpdataMP(MpToGive);
        }
    }
}
