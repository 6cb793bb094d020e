/*
 * Caches game data behind lazy getters on a persistent singleton. Options and StageResults come
 * from their save helpers on first request. The stage, skill and arcade upgrade tables are parsed
 * once from JSON text assets under Resources/Data. ReOptions and ReStageResults replace the cached
 * objects, so later getters return the new ones instead of reading again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
//将数据读出
public class ReadAllText : PersistentSingleton<ReadAllText>
{
    Options options;
    StageResults stageResults;

    AllStageInfo allStageInfo;
    AllSkillInfo allSkillInfo;
    AllArcadeUpgrade allArcadeUpgrade;

    /// <summary>
    /// OptionsSL
    /// </summary>
    public Options Options()
    {
        // A null field means the data is not loaded yet; if the loader returns null, the next call
        // tries again.
        if (options == null)
        {
            options = OptionsSL.ReadOptions();
        }
        return options;
    }

    /// <summary>
    /// 重置数据
    /// </summary>
    /// <param name="newOptions"></param>
    public void ReOptions(Options newOptions)
    {
        options = newOptions;
    }

    /// <summary>
    /// StageResultsSL
    /// </summary>
    public StageResults StageResults()
    {
        if(stageResults == null)
        {
            stageResults = StageResultSL.ReadStageResults();
        }
        return stageResults;
    }

    public void ReStageResults(StageResults newStageResults)
    {
        stageResults = newStageResults;
    }

    /// <summary>
    /// 读取AllStageInfo
    /// </summary>
    public AllStageInfo AllStageInfo()
    {
        if (allStageInfo == null)
        {
            // This is parsed only once, and every caller then shares the same object, so changes
            // one caller makes are seen by all.
            string jsonString = Resources.Load<TextAsset>("Data/AllStageInfo").ToString();
            allStageInfo = JsonUtility.FromJson<AllStageInfo>(jsonString);
        }

        return allStageInfo;
    }

    public AllSkillInfo AllSkillInfo()
    {
        if (allSkillInfo == null)
        {
            string jsonString = Resources.Load<TextAsset>("Data/AllSkillInfo").ToString();
            allSkillInfo = JsonUtility.FromJson<AllSkillInfo>(jsonString);
        }

        return allSkillInfo;
    }

    public AllArcadeUpgrade AllArcadeUpgrade()
    {
        if (allArcadeUpgrade == null)
        {
            string jsonString = Resources.Load<TextAsset>("Data/AllArcadeUpgrade").ToString();

            allArcadeUpgrade = JsonUtility.FromJson<AllArcadeUpgrade>(jsonString);
        }

        return allArcadeUpgrade;
    }
}
