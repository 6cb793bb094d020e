/*
 * Records player progress when touched, once per checkpoint instance. It enables an optional map
 * collider and notifies the game timer. If this checkpoint is not already the saved one, it plays
 * its "on" animation and saves its ID, tilemap and position.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    public int checkPointID;
    public int tilemapID;
    [SerializeField] private Animator anim;
    private bool alreadyTriggered = false;
    [SerializeField] private GameObject MapCollider;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player")
            return;

        if (alreadyTriggered)
            return;
        alreadyTriggered = true;

        if (MapCollider != null)
            MapCollider.SetActive(true);


        // The timer is notified on the first touch even when this checkpoint is already the saved
        // one; only the animation and save are skipped.
        Singleton<GameTimer>.Instance.CheckPoint();


        int savedCheckPointID = TempData.GetCheckPointID();
        if (checkPointID == savedCheckPointID)
            return;
        anim.SetTrigger("on");

        Transform parent = transform.parent;
        // The position is saved relative to the parent. For example, a parent at (100, 0) and a
        // checkpoint at (104, 3) save (4, 3).
        TempData.CheckPoint(checkPointID, tilemapID, transform.position.x - parent.position.x, transform.position.y - parent.position.y);
    }
}
