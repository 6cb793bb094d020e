/*
 * Drives the host's menu scenes through their button handlers and host commands, then checks scene
 * changes, music, TempData values, the saved JSON and UI fields read with Build.Get. Each test
 * starts from Play.Start on the title scene, or from Play.Fresh plus scene registration, so
 * nothing carries over between tests. Stage results are written with StageResultSL before stage
 * select loads, and its screens show them once it has. Transition timing is bracketed with
 * Play.Wait in 1/60 s frames.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>The title, stage select, options, progress, character, skill and loading screens of the host's scenes.</summary>
public class MenuTests
{
    /// <summary>
    /// Scene index 1 is stage select; one 1/60 s step follows the load, as in Play.Start, before
    /// anything on it is looked up.
    /// </summary>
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

        // The scene is still Start at 0.5 s and is StageSelect by 1.5 s, so the change waits for
        // the exit animation, which ends inside that window; the music then moves from menuBgm[0]
        // to menuBgm[1].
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

        // Stage 3 fills TempData for the level: stage and tilemap ID 3 and a start checkpoint of
        // (4, 4). It then fires the canvas trigger toward the character screen rather than loading
        // a scene.
        select.SetStage(3);
        select.BtnOK();
        Assert.Equal(3, TempData.GetStageID());
        Assert.Equal(3, TempData.GetTilemapID());
        Assert.Equal(new Vector2(4, 4), TempData.GetCheckPointV2());
        Assert.Equal("toCharacter", ((Animator)Build.Get(select, "canvasAnim")).LastTrigger);

        // Stage 22 skips the character screen and reaches the Arcade scene within 0.1 s.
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
        // Worked case: stages 0 and 18 are timed, and 125 s + 100 s = 225 s shows as 3:45, with
        // stage 0 alone as 2:05. Stage 19's 40 shows as 40g and stays out of the total, yet all
        // three clears count toward 3/37 and a completeness of 3.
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

        // the player moves the controls; the scene's wiring hands each change to OptionsUI
        Do("set BgmSlider 3", "set DialogueBox false", "set ThirdSlider0 2");
        // BGM slider value 3 sets the music source volume to 0.3 (3/10). Third slider value 2
        // gives the 130% enemy HP and 80% enemy damage text.
        Assert.Equal(0.3f, ((AudioSource)Build.Get(SoundManager.Instance, "AudioSourceBGM")).volume, 3);
        Assert.Equal("130%敌人生命值\n80%敌人伤害", ((Text)Build.Get(options, "thirdText")).text);
        var buttons = (Transform[])Build.Get(options, "controlBtn");
        float x0 = buttons[0].localPosition.x;
        Do("set ControlSlider0 3");
        // Control slider value 3 moves the first control button 12 units right of where it stood
        // before.
        Assert.Equal(x0 + 12f, buttons[0].localPosition.x, 3);

        // Done writes SaveData/Options.json under the persistent path from Play.Fresh and puts the
        // third slider's level into TempData as boss HP 2.
        Do("click OptionsUI BtnDone");
        Options saved = JsonUtility.FromJson<Options>(File.ReadAllText(dir + "/SaveData/Options.json"));
        Assert.Equal(3, saved.BgmVolume);
        Assert.False(saved.DialogueBox);
        Assert.Equal(3, saved.ControlSlider0);
        Assert.Equal(2, TempData.GetBossHP());
        StageSelect();                                   // the next visit reads them back
        On<StageSelectUI>().BtnOptions();
        Assert.Equal(3f, ((Slider)Build.Get(On<OptionsUI>(), "bgmSlider")).value);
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
        // The locks follow achievements, and the stage 0 clear leaves lock 0 hidden while lock 1
        // stays shown.
        Assert.False(locks[0].gameObject.activeSelf);
        Assert.True(locks[1].gameObject.activeSelf);

        // Picking character 2 stores its ID and swaps the portrait to imgT0s[2]. The skin step
        // below picks character 0 first.
        character.BtnChar(2);
        Assert.Equal(2, TempData.GetCharacterID());
        Assert.Equal("imgT0s[2]", ((Image)Build.Get(character, "imgT0")).sprite.name);

        character.BtnChar(0);
        On<AvatarUI>().BtnSkin(1);
        Assert.Equal(1, TempData.GetAvatarJot());

        // On reload the checkmark sits on skin button 1, so the skin saved through TempData is
        // restored.
        StageSelect();                                   // the next visit shows the saved skin
        Engine.Step(1f / 60f);
        var avatar = On<AvatarUI>();
        Assert.Equal(((GameObject[])Build.Get(avatar, "btnSkin"))[1].transform.localPosition, ((RectTransform)Build.Get(avatar, "checkmark")).localPosition);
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

        // Two clears give two points. Buying node 0 leaves one point, records the unlock in
        // TempData and shows the node's unlock marker. Node 3 stays unpurchasable even with a
        // point left.
        menu.BtnPurchase(0);
        Assert.Equal("1", count.text);
        Assert.Equal(1, TempData.GetJotSkillUnlocked(0));
        Assert.True(((GameObject)Build.Get(nodes[0], "unlock")).activeSelf);
        Assert.False(((Button)Build.Get(nodes[3], "purchase")).interactable);
        Do("click SkillMenu BtnPurchase 3");              // refused: the button is not interactable
        Assert.Equal("1", count.text);
        Assert.Equal(0, TempData.GetJotSkillUnlocked(3));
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
        // With stage 0 picked, the first and sixth rank texts read B and D, and the first radar
        // point's height is 100 × 4 / 6 ≈ 66.67, checked to two decimals.
        Assert.Equal(100f * 4 / 6, points[0].anchoredPosition.y, 2);

        // The scene is still StageSelect at 1.5 s and is Level by 2.5 s, so the level loads only
        // after the panel has shown for at least 1.5 s.
        Play.Wait(1.5f);
        Assert.Equal("StageSelect", SceneManager.ActiveSceneName);
        Play.Wait(1f);
        Assert.Equal("Level", SceneManager.ActiveSceneName);
    }
}
