/*
 * Empty marker component. AIHolHorseGunner reacts only to colliders that carry it.
 */
using UnityEngine;

public class AIHolHorseBullet : MonoBehaviour
{

}
