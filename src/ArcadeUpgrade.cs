/*
 * Serializable data rows for arcade upgrades, plus a wrapper that holds an upgrade count and the
 * array of upgrades for JsonUtility.
 */
using System;

[Serializable]
public class ArcadeUpgrade
{
    public int ID;
    public string Name;
    public string Description;
    public float Data;

    public ArcadeUpgrade(int id, string name, string description, float data)
    {
        ID = id;
        Name = name;
        Description = description;
        Data = data;
    }
}

[Serializable]
public class AllArcadeUpgrade 
{
    public int upgradeNum;
    public ArcadeUpgrade[] arcadeUpgrades;
}
