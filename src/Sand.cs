/*
 * Forwards TheWorld and its exit to the base class and mirrors that state into areaSand.theWorld.
 */
using UnityEngine;

public class Sand : Environment
{
    [SerializeField]
    AreaSand areaSand;

    public override void TheWorld()
    {
        base.TheWorld();
        areaSand.theWorld = true;
    }

    public override void TheWorldExit()
    {
        base.TheWorldExit();
        areaSand.theWorld = false;
    }
}
