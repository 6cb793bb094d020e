/*
 * Moves a platform by a set distance and then deactivates it. MoveTo must be called to size it
 * first. It sets the speed, and gives the sprite, collider and catcher the same width with heights
 * of 1, 0.2 and 0.5, so all three match before the move starts.
 */
using UnityEngine;

/// <summary>
/// #AI的動作階段
/// #在InitAction註冊
/// #在AutoDecision決定行動
/// #在UpdateAction進行行動
/// #在Damageable會受到傷害時執行SpecificActions
/// </summary>
public class AISansPlatform : AI
{
    [Header("AISansPlatform")]
    [SerializeField] SpriteRenderer sprite;
    [SerializeField] BoxCollider2D box;
    [SerializeField] AreaPlatformCatcher platformCatcher;

    public void MoveTo(int speed, int width, int dis)
    {
        moveSpeed = speed;
        sprite.size = new(width, 1);
        box.size = new (width, 0.2f);
        platformCatcher.SetSize(new(width, 0.5f));
        // dis is an offset from the platform's own position. AISans passes -40 or +40 to send
        // platforms across from opposite sides.
        ActionMoveTowardsTargetOffsetNL(Target.self, Action.none, Target.self, dis, Target.self, 0, 0, Action.move);
    }

    #region 2.強制行動區    
    /// <summary>
    /// 強制行動區，當所有強制行動進行完後執行完成強制行動
    /// </summary>
    public override void UpdateAction()
    {
        switch (currentAction)
        {
            case Action.move:
                switch (actionStep)
                {
                    case 0:
                        // Reaching the end point deactivates the platform rather than destroying
                        // it.
                        if (StraightTowardsV2(actionPoint, 1, 0))
                        {
                            currentAction = Action.none;
                            gameObject.SetActive(false);
                        }
                        break;
                }
                break;
        }
    }
    #endregion
}
