/*
 * Base for objects that subclasses can freeze and unfreeze through a shared theWorld flag.
 */
using UnityEngine;

public class Environment : MonoBehaviour
{
    protected bool theWorld;
    public virtual void TheWorld()
    {
        theWorld = true;
    }
    public virtual void TheWorldExit()
    {
        theWorld = false;
    }
}
