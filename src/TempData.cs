/*
 * Static wrappers around Unity PlayerPrefs that keep session and progress values: selection, stage
 * and checkpoint, avatars, skill unlocks, arcade upgrades and boss difficulty. Every getter
 * returns PlayerPrefs' default of 0 when its key is unset. Unity flushes these writes to disk on
 * quit or on PlayerPrefs.Save. InitLevel is the one combined setup step; it reads stage data from
 * the ReadAllText singleton.
 */
using UnityEngine;

public static class TempData
{
    public static void SetSelectCell(int id)
    {
        PlayerPrefs.SetInt("selectCell", id);
    }

    public static int GetSelectCell()
    {
        return PlayerPrefs.GetInt("selectCell");
    }

    public static void SetLevelType(int i)
    {
        PlayerPrefs.SetInt("levelType", i);
    }

    public static int GetLevelType()
    {
        return PlayerPrefs.GetInt("levelType");
    }

    /// <summary>
    /// stageID must index an existing entry in ReadAllText's stage list, or the lookup throws.
    /// </summary>
    public static void InitLevel(int stageID)
    {
        SetStageID(stageID);
        AllStageInfo allStageInfo = PersistentSingleton<ReadAllText>.Instance.AllStageInfo();
        SetTilemapID(allStageInfo.stageInfos[stageID].TilemapID);
        // The order matters: the checkpoint resets to 0 and the spawn point to the stage's start
        // position, overwriting any checkpoint left from a previous run.
        SetCheckPointID(0);
        SetCheckPointV2(allStageInfo.stageInfos[stageID].InitPointX, allStageInfo.stageInfos[stageID].InitPointY);
        // The clear-time counter restarts for the new attempt.
        SetTempClearTime(0f);
    }

    public static void Set3rdVL(int v)
    {
        PlayerPrefs.SetInt("3rdVL", v);
    }

    public static int Get3rdVL()
    {
        return PlayerPrefs.GetInt("3rdVL");
    }

    public static void SetArcBossHP(int i)
    {
        PlayerPrefs.SetInt("arcBossHP", i);
    }

    public static int GetArcBossHP()
    {
        return PlayerPrefs.GetInt("arcBossHP");
    }

    public static void SetArcBossAtk(int i)
    {
        PlayerPrefs.SetInt("arcBossAtk", i);
    }

    public static int GetArcBossAtk()
    {
        return PlayerPrefs.GetInt("arcBossAtk");
    }

    /// <summary>
    /// Each call reads and rewrites the counter, so it counts purchases; the first call on an unset
    /// key gives 1.
    /// </summary>
    public static void SetArcUpgrade(int id)
    {
        PlayerPrefs.SetInt("arcUpgrade" + id, GetArcUpgrade(id) + 1);
    }

    public static int GetArcUpgrade(int id)
    {
        return PlayerPrefs.GetInt("arcUpgrade" + id);
    }

    public static void SetArcUpgradeNone()
    {
        // Resets ids 0 through 10 inclusive, 11 keys in all; counters for higher ids are left as
        // they are.
        for (int i = 0; i <= 10; i++)
        {
            PlayerPrefs.SetInt("arcUpgrade" + i, 0);
        }
    }

    /// <summary>
    /// Private, so the stage ID is set only through InitLevel.
    /// </summary>
    static void SetStageID(int id)
    {
        PlayerPrefs.SetInt("stageID", id);
    }

    public static int GetStageID()
    {
        return PlayerPrefs.GetInt("stageID");
    }

    public static void SetStageCompleteness(int n)
    {
        PlayerPrefs.SetInt("stageCompleteness", n);
    }

    public static int GetStageCompleteness()
    {
        return PlayerPrefs.GetInt("stageCompleteness");
    }

    public static void SetTilemapID(int id)
    {
        PlayerPrefs.SetInt("tilemapID", id);
    }

    public static int GetTilemapID()
    {
        return PlayerPrefs.GetInt("tilemapID");
    }

    public static void SetTempClearTime(float time)
    {
        PlayerPrefs.SetFloat("tempClearTime", time);
    }

    public static float GetTempClearTime()
    {
        return PlayerPrefs.GetFloat("tempClearTime");
    }

    /// <summary>
    /// Records the checkpoint, the tilemap it belongs to and the respawn point in one call.
    /// </summary>
    public static void CheckPoint(int checkPointID, int tilemapID, float x, float y)
    {
        SetCheckPointID(checkPointID);
        SetTilemapID(tilemapID);
        SetCheckPointV2(x, y);
    }

    public static void SetCheckPointID(int i)
    {
        PlayerPrefs.SetInt("checkPointID", i);
    }

    public static int GetCheckPointID()
    {
        return PlayerPrefs.GetInt("checkPointID");
    }

    public static void SetCheckPointV2(float x, float y)
    {
        PlayerPrefs.SetFloat("checkPointV2x", x);
        PlayerPrefs.SetFloat("checkPointV2y", y);
    }

    /// <summary>
    /// Returns (0, 0) when no checkpoint has been stored yet.
    /// </summary>
    public static Vector2 GetCheckPointV2()
    {
        float x = PlayerPrefs.GetFloat("checkPointV2x");
        float y = PlayerPrefs.GetFloat("checkPointV2y");
        return new Vector2(x, y);
    }

    public static void SetCharacterID(int id)
    {
        PlayerPrefs.SetInt("characterID", id);
    }

    public static int GetCharacterID()
    {
        return PlayerPrefs.GetInt("characterID");
    }

    public static void SetAvatarTan(int id)
    {
        PlayerPrefs.SetInt("avatarTan", id);
    }

    public static int GetAvatarTan()
    {
        return PlayerPrefs.GetInt("avatarTan");
    }

    public static void SetAvatarJot(int id)
    {
        PlayerPrefs.SetInt("avatarJot", id);
    }

    public static int GetAvatarJot()
    {
        return PlayerPrefs.GetInt("avatarJot");
    }

    public static void SetAvatarKak(int id)
    {
        PlayerPrefs.SetInt("avatarKak", id);
    }

    public static int GetAvatarKak()
    {
        return PlayerPrefs.GetInt("avatarKak");
    }

    public static void SetAvatarDio(int id)
    {
        PlayerPrefs.SetInt("avatarDio", id);
    }

    public static int GetAvatarDio()
    {
        return PlayerPrefs.GetInt("avatarDio");
    }

    /// <summary>
    /// The key is the prefix followed by the id, e.g. jotSkillUnlocked3. The value is stored as an
    /// int, not a bool.
    /// </summary>
    public static void SetJotSkillUnlocked(int id, int unlocked)
    {
        PlayerPrefs.SetInt("jotSkillUnlocked" + id, unlocked);
    }

    public static int GetJotSkillUnlocked(int id)
    {
        return PlayerPrefs.GetInt("jotSkillUnlocked" + id);
    }

    public static void SetKakSkillUnlocked(int id, int unlocked)
    {
        PlayerPrefs.SetInt("kakSkillUnlocked" + id, unlocked);
    }

    public static int GetKakSkillUnlocked(int id)
    {
        return PlayerPrefs.GetInt("kakSkillUnlocked" + id);
    }

    public static void SetPolSkillUnlocked(int id, int unlocked)
    {
        PlayerPrefs.SetInt("polSkillUnlocked" + id, unlocked);
    }

    public static int GetPolSkillUnlocked(int id)
    {
        return PlayerPrefs.GetInt("polSkillUnlocked" + id);
    }

    public static void SetAvdSkillUnlocked(int id, int unlocked)
    {
        PlayerPrefs.SetInt("avdSkillUnlocked" + id, unlocked);
    }

    public static int GetAvdSkillUnlocked(int id)
    {
        return PlayerPrefs.GetInt("avdSkillUnlocked" + id);
    }

    public static void SetDioSkillUnlocked(int id, int unlocked)
    {
        PlayerPrefs.SetInt("dioSkillUnlocked" + id, unlocked);
    }

    public static int GetDioSkillUnlocked(int id)
    {
        return PlayerPrefs.GetInt("dioSkillUnlocked" + id);
    }

    /// <summary>
    /// The value is a difficulty index from 0 to 4 that GetBossHPMultiply turns into a multiplier.
    /// </summary>
    public static void SetBossHP(int hp)
    {
        PlayerPrefs.SetInt("bossHP3", hp);
    }

    public static int GetBossHP()
    {
        return PlayerPrefs.GetInt("bossHP3");
    }

    /// <summary>
    /// 0.8, 1.0, 1.3, 1.6, 2.0 五項, 讀取入門: 0, 中階: 1, 地獄: 2, 惡夢: 3, 夢境: 4
    /// </summary>
    /// <returns></returns>
    public static float GetBossHPMultiply()
    {
        // An unset key reads as 0 and gives 0.8. Example: index 2 returns 1.3.
        switch (GetBossHP())
        {
            case 0:
                return 0.8f;
            case 1:
                return 1.0f;
            case 2:
                return 1.3f;
            case 3:
                return 1.6f;
            case 4:
                return 2.0f;
            default:
                // Any index outside 0 to 4 falls back to 1.0.
                return 1.0f;
        }
    }

    /// <summary>
    /// Same indexing scheme as SetBossHP, mapped by GetBossAtkMultiply.
    /// </summary>
    public static void SetBossAtk(int atk)
    {
        PlayerPrefs.SetInt("bossAtk3", atk);
    }

    public static int GetBossAtk()
    {
        return PlayerPrefs.GetInt("bossAtk3");
    }

    /// <summary>
    /// 0.8, 1.0, 1.3, 1.6, 2.0 五項, 讀取 入門: 0, 中階: 1, 地獄: 2, 惡夢: 3, 夢境: 4
    /// </summary>
    /// <returns></returns>
    public static float GetBossAtkMultiply()
    {
        switch (GetBossAtk())
        {
            case 0:
                return 0.8f;
            case 1:
                return 1.0f;
            case 2:
                return 1.3f;
            case 3:
                return 1.6f;
            case 4:
                return 2.0f;
            default:
                // Any index outside 0 to 4 falls back to 1.0.
                return 1.0f;
        }
    }
}
