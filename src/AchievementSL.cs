/*
 * Saves and loads achievement unlock flags as JSON in the persistent data folder. Achievements()
 * creates the file on first use, seeding 20 flags from stage clear results. It then parses the
 * file on every call.
 */
using System.IO;
using UnityEngine;

public static class AchievementSL
{
    public static void SaveNewAchievements()
    {
        Achievements achievements = new Achievements
        {
            Unlocks = new int[20]
        };

        for (int i = 0; i < 20; i++)
        {
            achievements.Unlocks[i] = 0;
        }

        StageResults stageResults = PersistentSingleton<ReadAllText>.Instance.StageResults();

        // ClearTime -1 marks a stage never cleared; slot 3 follows stage 18, the same mapping
        // StageCleard uses.
        achievements.Unlocks[0] = stageResults.stageResults[0].ClearTime == -1 ? 0 : 1;
        achievements.Unlocks[1] = stageResults.stageResults[1].ClearTime == -1 ? 0 : 1;
        achievements.Unlocks[2] = stageResults.stageResults[2].ClearTime == -1 ? 0 : 1;
        achievements.Unlocks[3] = stageResults.stageResults[18].ClearTime == -1 ? 0 : 1;

        SaveAchievement(achievements);
    }

    public static void SaveAchievement(Achievements achievements)
    {
        // This relative path must match the one Achievements() reads.
        CreateText.PlayerDataCreateText(achievements, "/SaveData/Achievements.json");
    }

    // 加载玩家的成就信息 每次加载都是读取Achievements.json然后将其转换为一个类的形式
    public static Achievements Achievements()
    {
        string loadPath = Application.persistentDataPath + "/SaveData/Achievements.json";

        if (!new FileInfo(loadPath).Exists)
        {
            SaveNewAchievements();
        }

        Achievements achievements = JsonUtility.FromJson<Achievements>(File.ReadAllText(loadPath));
        return achievements;
    }
}
