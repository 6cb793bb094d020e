/*
 * Sizes a pit from its center collider at Start and sends a player that enters its trigger back to
 * startPoint through PlayerControl.Abysm.
 */
using UnityEngine;

public class Abysm : MonoBehaviour
{
    [Header("Abysm")]
    [SerializeField]
    private Transform startPoint;
    [SerializeField]
    private BoxCollider2D center;
    [SerializeField]
    private Transform left;
    [SerializeField]
    private Transform right;
    [SerializeField]
    private BoxCollider2D bottom;

    private void Start()
    {
        float centerX = transform.position.x;

        float sizeX = center.size.x;
        // bottom gets the full center width and a height of 1.
        bottom.size = new Vector2(sizeX, 1);

        sizeX = center.size.x / 2f;
        // Example: x 0 and width 4 put left at -2.5 and right at 2.5, half a unit beyond each
        // edge.
        float leftPosX = centerX - sizeX - 0.5f;
        left.position = new Vector2(leftPosX, left.position.y);
        float rightPosX = centerX + sizeX + 0.5f;
        right.position = new Vector2(rightPosX, right.position.y);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;
        collision.gameObject.GetComponent<PlayerControl>().Abysm(startPoint.position);
    }
}
