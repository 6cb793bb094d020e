/*
 * Serializable skill rows and a wrapper with five arrays, one per skill group, shaped for
 * JsonUtility.
 */
using System;

[Serializable]
public class SkillInfo
{
    public string Name;
    public string Description;
    public int Requirements;
    public string NotUsed;
    public int Cost;

    public SkillInfo(string name, string description, int requirements, string notUsed, int cost)
    {
        Name = name;
        Description = description;
        Requirements = requirements;
        NotUsed = notUsed;
        Cost = cost;
    }

}

[Serializable]
public class AllSkillInfo
{
    /// <summary>
    /// The group prefixes match the skill-unlock key prefixes in TempData.
    /// </summary>
    public SkillInfo[] jotSkillInfo;
    public SkillInfo[] kakSkillInfo;
    public SkillInfo[] polSkillInfo;
    public SkillInfo[] avdSkillInfo;
    public SkillInfo[] dioSkillInfo;
}
