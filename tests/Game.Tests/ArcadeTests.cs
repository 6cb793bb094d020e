using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The arcade run, the two mini-game stages and the web page button, through the host's scenes.</summary>
public class ArcadeTests
{
    static bool Shown(ArcadeUI arcade, string panel)
    {
        return ((GameObject)Build.Get(arcade, panel)).activeSelf;
    }

    [Fact]
    public void ArcadeRunWinBringsCardsAndTheNextStepLossEndsIt()
    {
        Play.Start();
        SceneManager.LoadScene(1);
        Engine.Step(1f / 60f);
        On<StageSelectUI>().SetStage(22);
        On<StageSelectUI>().BtnOK();
        Engine.Step(1f / 60f);
        Assert.Equal("Arcade", SceneManager.ActiveSceneName);
        ArcadeUI arcade = On<ArcadeUI>();
        Assert.True(Shown(arcade, "charUI"));

        // step 1: the arcade character against the first boss, its HP set for the step
        arcade.BtnSelectChar();
        Assert.Equal("关卡1/4", ((Text)Build.Get(arcade, "stepInfo")).text);
        arcade.BtnOK();
        Play.Wait(1.5f);
        Assert.Equal(33, TempData.GetStageID());
        Assert.NotNull(On<Jolyne>());
        var boss = (AICrucibleKnight)Build.Spawn(typeof(AICrucibleKnight), new Vector3(20f, 4f, 0f));
        Assert.Equal((int)(0.8f * 500), boss.MaximumHP);

        // the win: back to the arcade with three upgrade cards and step 2 (Cell, HP 600, atk 6)
        boss.UpdataHPdeath();
        Play.Wait(1f);
        On<VictoryUI>().BtnVictoryButton();
        Engine.Step(1f / 60f);
        arcade = On<ArcadeUI>();
        Assert.True(Shown(arcade, "selectCardUI"));
        Assert.Equal("关卡2/4", ((Text)Build.Get(arcade, "stepInfo")).text);
        Assert.Equal(600, TempData.GetArcBossHP());
        Assert.Equal(6, TempData.GetArcBossAtk());
        int card = ((int[])Build.Get(arcade, "upgradeID"))[0];
        Assert.Equal(ReadAllText.Instance.AllArcadeUpgrade().arcadeUpgrades[card].Name, ((Text[])Build.Get(arcade, "cardName"))[0].text);
        arcade.BtnCardUpgrade(0);
        Assert.Equal(1, TempData.GetArcUpgrade(card));

        // step 2 lost: the run ends on the defeat panel and starts again at the character pick
        arcade.BtnOK();
        Play.Wait(1.5f);
        Assert.Equal(35, TempData.GetStageID());
        On<Jolyne>().UpdataHPdeath();
        Play.Wait(1f);
        On<LoseUI>().BtnLoseButton();
        Engine.Step(1f / 60f);
        Assert.True(Shown(On<ArcadeUI>(), "panelDefeat"));
        On<ArcadeUI>().BtnQuit();
        Engine.Step(1f / 60f);
        Assert.Equal("StageSelect", SceneManager.ActiveSceneName);
        SceneManager.LoadScene(3);
        Engine.Step(1f / 60f);
        Assert.True(Shown(On<ArcadeUI>(), "charUI"));
    }

    [Fact]
    public void CardsAfterAWinAreDrawnOnlyFromUpgradesNotOwned()
    {
        Play.Start();
        for (int id = 0; id < 8; id++) TempData.SetArcUpgrade(id);
        // a run under way whose step 1 was just won
        PlayerPrefs.SetInt("arcing", 1);
        PlayerPrefs.SetInt("arcStep", 1);
        TempData.Set3rdVL(1);
        SceneManager.LoadScene(3);
        Engine.Step(1f / 60f);

        var cards = (int[])Build.Get(On<ArcadeUI>(), "upgradeID");
        Assert.Equal(new[] { 8, 9, 10 }, cards.OrderBy(id => id));
        Assert.Equal(0, TempData.Get3rdVL());
    }

    [Fact]
    public void BoomerangArenaSendsEnemiesAndTheBoomerangHitsUntilTheCountdownEnds()
    {
        GameObject player = Play.Level(20, 0);
        Assert.NotNull(player.GetComponent<BoomerangPlayer>());
        Play.Wait(1f);
        // a pair every 2 s, one from each edge, walking in
        var enemies = UnityEngine.Object.FindObjectsOfType<AIBoomerangEnemy>();
        Assert.True(enemies.Length >= 4);
        Assert.Contains(enemies, e => e.transform.position.x > -2f && e.transform.position.x < 27f);

        Input.SetButton("B", true);
        Engine.Step(1f / 60f);
        Input.SetButton("B", false);
        Commands.Run("send BoomerangPlayer AnimFire", TextWriter.Null);
        Commands.Run("state BoomerangPlayer Idle", TextWriter.Null);
        Assert.NotNull(On<BoomerangBullet>());
        Play.Wait(0.4f);
        // it hits what it passes: the enemy walking in or the hopping box
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AI>(), e => e.CurrentHP < e.MaximumHP);
        Play.Wait(1f);
        Assert.Null(On<BoomerangBullet>());   // back in the hand

        Play.Wait(5f);
        Assert.InRange(player.GetComponent<Unit>().CurrentHP, 1, 99);   // the enemies hurt whom they touch
        Build.Set(GameTimer.Instance, "timeStart", 0.05f);               // the countdown ends while the player stands
        Play.Wait(0.1f);
        Assert.Equal("toOn", On<VictoryUI>().GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void SnowRunSnowsOnTheRunnerUntilTheCountdownEnds()
    {
        GameObject player = Play.Level(21, 0);
        Assert.NotNull(player.GetComponent<SnowGoPlayer>());
        Play.Wait(5f);
        // the flakes fall from y 15 and melt on the ground, so the pools hand them out again
        var flakes = UnityEngine.Object.FindObjectsOfType<BulletVelocity>().Where(b => b.name.StartsWith("Snowflake")).ToList();
        Assert.NotEmpty(flakes);
        Assert.All(flakes, f => Assert.True(f.transform.position.y > 2f && f.transform.position.y <= 15f));
        Assert.True(player.transform.position.x > 30f);

        Play.Wait(40f);
        Assert.Equal("toOn", On<VictoryUI>().GetComponent<Animator>().CurrentState);
    }

    [Fact]
    public void WebsiteButtonPrintsItsAddress()
    {
        Play.Start();
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            On<OpenURL>().OpenURLOnClick();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("OpenURL: " + On<OpenURL>().websiteAddress, output.ToString().Trim());
    }
}
