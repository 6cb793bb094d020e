using System.Collections;
using UnityEngine;

public class ExpGuidance : MonoBehaviour
{
    readonly float moveSpeed = 10.0f;
    Vector3 targetDirection;

    public IEnumerator HomingCoroutine(GameObject target, float angel)
    {
        // The loop ends within half a unit of the target and then deactivates the orb so the pool
        // can reuse it; a destroyed target would throw here.
        while (Vector2.Distance(transform.position, target.transform.position) > 0.5f)
        {
            //The bullet will always hone in on target
            if (target.activeSelf)
            {
                //Direction the bullet should aim towards
                targetDirection = target.transform.position - transform.position;

                //Actually turning the rocket towards that location each frame;
                transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(targetDirection.y, targetDirection.x) * Mathf.Rad2Deg, Vector3.forward);

                // Offsets the aim by the firing angle, so each orb curves in toward the player
                // instead of flying straight at it.
                transform.rotation *= Quaternion.Euler(0f, 0f, angel);//控制子弹旋转角度
                Move();
                //Rocket keeps moving in its right
            }
            else
            {
                //If the target is inactive, the bullet keeps flying in the direction it was headed.
                Move();
            }

            //The bullet does this every frame

            yield return null;
        }
        this.gameObject.SetActive(false);
    }

    void Move()
    {
        // Moves along the orb's own right axis, the direction the rotation above points.
        transform.Translate(Vector2.right * moveSpeed * Time.deltaTime);
    }
}
