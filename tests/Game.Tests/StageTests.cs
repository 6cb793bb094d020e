using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The stage pieces in the host's level, placed as `spawn` places them and reached by walking
/// right (Jotaro starts at x 4 on the floor, y 4).
/// </summary>
public class StageTests
{
    static void Walk(bool right)
    {
        Input.SetAxis("Horizontal", right ? 1f : 0f);
        Input.SetButton("Horizontal", right);
    }

    [Fact]
    public void AHitHurtsKnocksBackAndStuns()
    {
        PlayerControl pc = Play.Level(3, 0).GetComponent<PlayerControl>();
        Spawn<Damager>(8f, 4f);
        Walk(true);
        Play.Wait(0.3f);
        Assert.Equal(90, pc.CurrentHP);
        Assert.NotNull(Object.FindObjectOfType<FloatNumber>());
        float hitX = pc.transform.position.x;

        // thrown back left though Right is held, and still without control after the knockback's 0.5 s
        Play.Wait(0.6f);
        Assert.True(pc.transform.position.x < hitX - 2f);
        Assert.False((bool)Build.Get(pc, "control"));
        Play.Wait(0.5f);
        Assert.True((bool)Build.Get(pc, "control"));
    }

    [Fact]
    public void ACheckpointIsSavedAndTheNextStartUsesIt()
    {
        Play.Level(3, 0);
        Spawn<CheckPoint>(10f, 4f);
        Walk(true);
        Play.Wait(1f);
        Walk(false);
        Assert.Equal(1, TempData.GetCheckPointID());
        Assert.Equal(new Vector2(10f, 4f), TempData.GetCheckPointV2());

        // the pause menu's restart loads the level again
        LoadScene.Named("Level");
        Play.Wait(1.5f);
        Assert.Equal(10f, GameObject.FindGameObjectWithTag("Player").transform.position.x, 1);
    }

    [Fact]
    public void CoinsPickedAreTheStagesPointsResult()
    {
        Play.Level(19, 0);
        Spawn<CoinTrigger>(5f, 4f);                 // 5 coins at x 7..15
        Spawn<Coin>(20f, 4f);
        Walk(true);
        Play.Wait(2f);
        Walk(false);

        Singleton<LevelManager>.Instance.OnVictory();   // what the countdown's end calls
        Assert.Equal(6, StageResultSL.ReadStageResults().stageResults[19].ClearTime);
    }

    [Fact]
    public void AWaterRuneHeals()
    {
        PlayerControl pc = Play.Level(3, 0).GetComponent<PlayerControl>();
        pc.UpdataHP(-50);
        Spawn<WaterRunes>(8f, 4f);
        Walk(true);
        Play.Wait(0.5f);
        Assert.Equal(100, pc.CurrentHP);
        Assert.Null(Object.FindObjectOfType<WaterRunes>());
    }

    [Fact]
    public void APitRescuesWhileRescuesAreLeftThenKills()
    {
        PlayerControl pc = Play.Level(3, 0).GetComponent<PlayerControl>();
        Play.Set(Singleton<AbysmManager>.Instance, "times", 1);
        Spawn<Abysm>(12f, 4f);
        Walk(true);
        Play.Wait(1.2f);
        // being pulled back to the start point 5 left of the pit, alive
        Assert.Equal(0, Singleton<AbysmManager>.Instance.GetAbysmTimes());
        Assert.Equal(100, pc.CurrentHP);
        Assert.True(pc.transform.position.x < 10f);

        // Right still held: back into the pit with no rescue left
        Play.Wait(1.5f);
        Assert.Equal(0, pc.CurrentHP);
    }

    [Fact]
    public void ACutsceneStartsTheBoss()
    {
        Play.Level(0, 0);
        AI boss = Spawn<AIAvdol>(20f, 4f);
        Spawn<TTCutscene>(10f, 4f);
        Walk(true);
        Play.Wait(1f);
        Assert.Equal("Intro", boss.GetComponent<Animator>().LastTrigger);
        Assert.True(boss.sleep);
        Play.Wait(3f);
        Assert.False(boss.sleep);
    }
}
