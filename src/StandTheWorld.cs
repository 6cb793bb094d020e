/*
 * The stand used by Dio. An animation event clears the ignore list of each attack damager, and the
 * index-3 unlock sets lifesteal to 15 percent.
 */
using UnityEngine;
public class StandTheWorld : PlayerStand
{
    [SerializeField]
    private Damager[] damager;
    [SerializeField]
    private DamagerLifesteal damagerLifesteal;

    /// <summary>
    /// Animation Event
    /// </summary>
    public void AnimListClear()
    {
        for (int a = 0; a < damager.Length; a++)
        {
            damager[a].ClearIgnoreList();
        }
    }

    public void MoveAttackUp()
    {
        damagerLifesteal.SetLifesteal(.15f);
    }
}
