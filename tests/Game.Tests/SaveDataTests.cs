/*
 * Checks the save layer against real files in the per-test folder from Play.Fresh. Options, stage
 * results and achievements are each read, written and read back through their SL helpers, and the
 * data writer is checked against Resources.Load.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void OptionsAreWrittenWithDefaultsThenSavedAndReadBack()
    {
        string dir = Play.Fresh();
        Play.Add<ReadAllText>();

        // The first read finds no file, writes Options.json with defaults (BGM 5, dialogue box on)
        // and returns them.
        Options first = OptionsSL.ReadOptions();
        Assert.True(File.Exists(dir + "/SaveData/Options.json"));
        Assert.Equal(5, first.BgmVolume);
        Assert.True(first.DialogueBox);

        // The first, second, third and last arguments come back as BgmVolume, SfxVolume,
        // DialogueBox and ControlSlider1.
        OptionsSL.SaveCurrentOptions(2, 7, false, true, false, false, 30, -20);
        Options read = OptionsSL.ReadOptions();
        Assert.Equal(2, read.BgmVolume);
        Assert.Equal(7, read.SfxVolume);
        Assert.False(read.DialogueBox);
        Assert.Equal(-20, read.ControlSlider1);
        // Two calls return the same Options instance, so ReadAllText keeps and hands back one
        // object.
        Assert.Same(ReadAllText.Instance.Options(), ReadAllText.Instance.Options());
    }

    [Fact]
    public void StageResultsStartWithFortyUnclearedSlotsAndKeepAClear()
    {
        Play.Fresh();
        Play.Add<ReadAllText>();

        StageResults fresh = StageResultSL.ReadStageResults();
        Assert.Equal(40, fresh.stageResults.Length);
        // A new file holds -1, the uncleared mark, in every slot, and a clear of stage 18 changes
        // only slot 18.
        Assert.All(fresh.stageResults, r => Assert.Equal(-1, r.ClearTime));

        StageResultSL.StageCleard(18, new StageResult(95, true));
        StageResults read = StageResultSL.ReadStageResults();
        Assert.Equal(95, read.stageResults[18].ClearTime);
        Assert.Equal(-1, read.stageResults[17].ClearTime);
    }

    [Fact]
    public void NewAchievementsCarryOverClearsOfStagesZeroToTwoAndEighteen()
    {
        Play.Fresh();
        Play.Add<ReadAllText>();
        StageResultSL.StageCleard(1, new StageResult(60, false));
        StageResultSL.StageCleard(18, new StageResult(80, false));

        Achievements achievements = AchievementSL.Achievements();
        Assert.Equal(20, achievements.Unlocks.Length);
        // Unlocks 0 to 3 carry over clears of stages 0, 1, 2 and 18. Only stages 1 and 18 were
        // cleared, giving 0, 1, 0, 1.
        Assert.Equal(new[] { 0, 1, 0, 1 }, achievements.Unlocks[0..4]);

        achievements.Unlocks[7] = 1;
        AchievementSL.SaveAchievement(achievements);
        Assert.Equal(1, AchievementSL.Achievements().Unlocks[7]);
    }

    [Fact]
    public void DataWriterPutsAJsonFileWhereResourcesLoadReadsIt()
    {
        Play.Fresh();
        var stage = new StageResults { stageResults = new[] { new StageResult(42, true) } };
        // The file goes under Application.dataPath, and Resources.Load names it relative to
        // Resources without the extension. The finally block deletes it whatever the asserts do.
        CreateText.LocalDataCreateText(stage, "/Resources/Data/WriterTest.json");
        try
        {
            StageResults read = JsonUtility.FromJson<StageResults>(Resources.Load<TextAsset>("Data/WriterTest").ToString());
            Assert.Equal(42, read.stageResults[0].ClearTime);
            Assert.True(read.stageResults[0].NoDamage);
        }
        finally { File.Delete(Application.dataPath + "/Resources/Data/WriterTest.json"); }
    }
}
