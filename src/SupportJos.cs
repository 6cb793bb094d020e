/*
 * The Joestar support actor that Kakyoin's combo spell activates. SetAlertTargetX stores the
 * target's x. The AnimAttack1 animation event spawns a line reaching toward that x, and
 * AnimAttack1Exit destroys it.
 */
using UnityEngine;

public class SupportJos : MonoBehaviour
{
    public GameObject   line;
    private float       alertTargetX;
    private GameObject  _line;

    public void SetAlertTargetX(float f)
    {
        alertTargetX = f;   // 设置敌人的x值
    }

    private void AnimAttack1()
    {
        float toTargetX = alertTargetX - transform.position.x;

        // x plus the offset puts the line at the target's x, a quarter unit below this object.
        _line = Instantiate(line, new Vector2(transform.position.x + toTargetX, transform.position.y - 0.25f), transform.rotation);

        // The width is the gap minus 1; from x = 2 to a target at x = 8 the line is 5 wide.
        _line.GetComponent<SpriteRenderer>().size = new Vector2(Mathf.Abs(toTargetX) - 1, 0.5f);
    }

    private void AnimAttack1Exit()
    {
        Destroy(_line);
    }
}
