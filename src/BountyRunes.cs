/*
 * A pickable rune with an empty Pick, so collecting it only plays the base effects and hides it.
 */
using UnityEngine;
//悬赏符文
public class BountyRunes : PickableItem
{
    protected override void Pick()
    {
    }
}
