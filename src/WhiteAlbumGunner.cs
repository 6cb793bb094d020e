/*
 * Animation event that fires the velocity gunner, passing the transform of the object tagged
 * Player, which is looked up on every call.
 */
using UnityEngine;

public class WhiteAlbumGunner : MonoBehaviour
{
    [SerializeField]
    GunnerVelocity gunnerVelocity;

    void AnimFire()
    {
        gunnerVelocity.Fire(true, GameObject.FindGameObjectWithTag("Player").transform);
    }
}
