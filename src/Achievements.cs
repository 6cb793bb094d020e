/// <summary>
/// Unlock flags indexed by achievement ID; nonzero means unlocked.
/// </summary>
[System.Serializable]
public class Achievements
{
    public int[] Unlocks;
}
