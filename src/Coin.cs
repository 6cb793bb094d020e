/*
 * When picked, adds pointsToAdd to the touching player's points.
 */
using UnityEngine;

public class Coin : PickableItem
{
    [SerializeField] int pointsToAdd = 1;
    protected override void Pick()
    {
        _collider.GetComponent<PlayerControl>().PointsAdd(pointsToAdd);
    }
}
