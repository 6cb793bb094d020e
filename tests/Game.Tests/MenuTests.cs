using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The title, stage select, options, progress, character, skill and loading screens of the host's scenes.</summary>
public class MenuTests
{
    static void StageSelect()
    {
        SceneManager.LoadScene(1);
        Engine.Step(1f / 60f);
    }

    [Fact]
    public void TitleGoesToStageSelectOnlyAfterTheExitAnimation()
    {
        Play.Start();
        Assert.Equal("menuBgm[0]", Bgm());

        On<StartScene>().BtnGameStart();
        Play.Wait(0.5f);
        Assert.Equal("Start", SceneManager.ActiveSceneName);
        Play.Wait(1f);
        Assert.Equal("StageSelect", SceneManager.ActiveSceneName);
        Assert.Equal("menuBgm[1]", Bgm());
    }

    [Fact]
    public void StageOkSetsUpTheLevelFromStageDataAndStage22GoesToArcade()
    {
        Play.Start();
        StageSelect();
        var select = On<StageSelectUI>();

        select.SetStage(3);
        select.BtnOK();
        Assert.Equal(3, TempData.GetStageID());
        Assert.Equal(3, TempData.GetTilemapID());
        Assert.Equal(new Vector2(4, 4), TempData.GetCheckPointV2());
        Assert.Equal("toCharacter", ((Animator)Build.Get(select, "canvasAnim")).LastTrigger);

        select.SetStage(22);
        select.BtnOK();
        Play.Wait(0.1f);
        Assert.Equal("Arcade", SceneManager.ActiveSceneName);
    }

    [Fact]
    public void ProgressScreenCountsClearsAndAddsOnlyTimedStages()
    {
        Play.Fresh();
        Scenes.Register();
        Scenes.Persistent();
        StageResultSL.StageCleard(0, new StageResult(125, false));
        StageResultSL.StageCleard(18, new StageResult(100, false));
        StageResultSL.StageCleard(19, new StageResult(40, false));
        StageSelect();
        Engine.Step(1f / 60f);

        var info = On<StageInfoUI>();
        var main = (Text[])Build.Get(info, "main");
        var clearTime = (Text[])Build.Get(info, "clearTime");
        Assert.Equal("关卡进度    3/37", main[0].text);
        Assert.Equal("通关时长    3:45", main[1].text);
        Assert.Equal("2:05", clearTime[0].text);
        Assert.Equal("未通关", clearTime[1].text);
        Assert.Equal("40g", clearTime[19].text);
        Assert.Equal(3, TempData.GetStageCompleteness());
        Assert.True(((GameObject)Build.Get(info, "btnPhoto")).activeSelf);
    }

    [Fact]
    public void OptionsShowSavedValuesAndDoneSavesTheControls()
    {
        string dir = Play.Fresh();
        Scenes.Register();
        Scenes.Persistent();
        StageSelect();
        On<StageSelectUI>().BtnOptions();
        var options = On<OptionsUI>();
        var bgm = (Slider)Build.Get(options, "bgmSlider");
        Assert.Equal(5f, bgm.value);

        bgm.value = 3;
        options.BgmVolumeChanged();
        Assert.Equal(0.3f, ((AudioSource)Build.Get(SoundManager.Instance, "AudioSourceBGM")).volume, 3);
        ((Toggle)Build.Get(options, "DialogueBox")).isOn = false;
        ((Slider[])Build.Get(options, "thirdSliders"))[0].value = 2;
        options.ThirdSlider(0);
        Assert.Equal("130%敌人生命值\n80%敌人伤害", ((Text)Build.Get(options, "thirdText")).text);
        var controls = (Slider[])Build.Get(options, "controlSliders");
        var buttons = (Transform[])Build.Get(options, "controlBtn");
        float x0 = buttons[0].localPosition.x;
        controls[0].value = 3;
        options.ControlBtnSlider(0);
        Assert.Equal(x0 + 12f, buttons[0].localPosition.x, 3);

        options.BtnDone();
        Options saved = JsonUtility.FromJson<Options>(File.ReadAllText(dir + "/SaveData/Options.json"));
        Assert.Equal(3, saved.BgmVolume);
        Assert.False(saved.DialogueBox);
        Assert.Equal(3, saved.ControlSlider0);
        Assert.Equal(2, TempData.GetBossHP());
    }

    [Fact]
    public void CharacterPickShowsLocksFromAchievementsAndSavesTheSkin()
    {
        Play.Fresh();
        Scenes.Register();
        Scenes.Persistent();
        StageResultSL.StageCleard(0, new StageResult(60, false));
        StageSelect();
        Engine.Step(1f / 60f);

        var character = On<CharacterUI>();
        var locks = (Image[])Build.Get(character, "lockChar");
        Assert.False(locks[0].gameObject.activeSelf);
        Assert.True(locks[1].gameObject.activeSelf);

        character.BtnChar(2);
        Assert.Equal(2, TempData.GetCharacterID());
        Assert.Equal("imgT0s[2]", ((Image)Build.Get(character, "imgT0")).sprite.name);

        character.BtnChar(0);
        On<AvatarUI>().BtnSkin(1);
        Assert.Equal(1, TempData.GetAvatarJot());
    }

    [Fact]
    public void SkillPurchaseSpendsPointsFromCompletenessAndUnlocksTheNode()
    {
        Play.Fresh();
        Scenes.Register();
        Scenes.Persistent();
        StageResultSL.StageCleard(0, new StageResult(60, false));
        StageResultSL.StageCleard(1, new StageResult(60, false));
        StageSelect();
        Engine.Step(1f / 60f);
        var character = On<CharacterUI>();
        character.BtnChar(0);
        character.BtnUpgrade();

        var menu = SkillMenu.Instance;
        var count = (Text)Build.Get(menu, "skillPointCount");
        var nodes = (SkillNode[])Build.Get(menu, "skillNodes");
        Assert.Equal("2", count.text);
        Assert.True(((Button)Build.Get(nodes[0], "purchase")).interactable);
        Assert.False(((Button)Build.Get(nodes[7], "purchase")).interactable);

        menu.BtnPurchase(0);
        Assert.Equal("1", count.text);
        Assert.Equal(1, TempData.GetJotSkillUnlocked(0));
        Assert.True(((GameObject)Build.Get(nodes[0], "unlock")).activeSelf);
        Assert.False(((Button)Build.Get(nodes[3], "purchase")).interactable);
    }

    [Fact]
    public void LoadingPanelShowsTheStageRanksAndRadarThenLoadsTheLevel()
    {
        Play.Start();
        StageSelect();
        var select = On<StageSelectUI>();
        select.SetStage(0);
        select.BtnOK();
        On<CharacterUI>().BtnToLevel();

        var loading = LoadingUI.Instance;
        var panelText = (Text[])Build.Get(loading, "panelText");
        Assert.Equal("B", panelText[0].text);
        Assert.Equal("D", panelText[5].text);
        var points = (RectTransform[])Build.Get(Build.Get(loading, "radar"), "points");
        Assert.Equal(100f * 4 / 6, points[0].anchoredPosition.y, 2);

        Play.Wait(1.5f);
        Assert.Equal("StageSelect", SceneManager.ActiveSceneName);
        Play.Wait(1f);
        Assert.Equal("Level", SceneManager.ActiveSceneName);
    }
}
