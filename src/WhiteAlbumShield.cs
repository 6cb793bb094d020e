/*
 * Swallows any object tagged Bullet that enters the trigger, switching it off and firing a new
 * bullet from this gunner where it hit.
 */
using UnityEngine;

public class WhiteAlbumShield : MonoBehaviour
{
    [SerializeField]
    GunnerPosition gunnerBullet;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Bullet")
        {
            collision.gameObject.SetActive(false);
            gunnerBullet.transform.position = collision.transform.position;
            gunnerBullet.Fire(true);
        }
    }
}
