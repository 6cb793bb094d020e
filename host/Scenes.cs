// Host: a console stand-in for Unity's player, which builds the scenes and runs the game (not game code).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's scenes in Unity's build order, each builder making what that scene file would hold:
/// the objects the scripts look up, their serialized references filled, blank placeholders for art
/// and sound named after the field and index. Level (2) is built in LevelScene.cs.
/// </summary>
public static partial class Scenes
{
    /// <summary>The characters on the character screen (ids 0..7).</summary>
    public const int Characters = 8;

    public static void Register()
    {
        SceneManager.RegisterScene(0, "Start", Start);
        SceneManager.RegisterScene(1, "StageSelect", StageSelect);
        SceneManager.RegisterScene(2, "Level", () => Level());
        SceneManager.RegisterScene(3, "Arcade", Arcade);
    }

    // ---------- 0 Start ----------

    /// <summary>The title screen, and the persistent singletons the first time.</summary>
    public static void Start()
    {
        Persistent();
        Build.Camera();

        GameObject canvas = Build.Root("Canvas");
        // the title's Exit animation plays on the canvas
        Animator animator = canvas.AddComponent<Animator>();
        StartScene start = canvas.AddComponent<StartScene>();
        Build.Set(start, "animator", animator);
        Build.Button(canvas, "BtnGameStart");
        // the address was set in the inspector; the scene file is not here
        OpenURL url = Build.Button(canvas, "BtnWebsite").gameObject.AddComponent<OpenURL>();
        url.websiteAddress = "https://example.com/";
        canvas.SetActive(true);
    }

    /// <summary>
    /// SoundManager, ReadAllText and AchievementManager (DontDestroyOnLoad), made only if not there
    /// yet. Start() calls it; a test that loads a later scene first calls it itself.
    /// </summary>
    public static void Persistent()
    {
        if (Object.FindObjectOfType<ReadAllText>() == null)
        {
            GameObject go = Build.Root("ReadAllText");
            go.AddComponent<ReadAllText>();
            go.SetActive(true);
        }

        if (Object.FindObjectOfType<SoundManager>() == null)
        {
            GameObject go = Build.Root("SoundManager");
            SoundManager sound = go.AddComponent<SoundManager>();
            foreach (string source in new[] { "AudioSourceBGM", "AudioSourceSE", "AudioSourcePlayer", "AudioSourceBoss" })
                Build.Set(sound, source, Build.Child(go, source).AddComponent<AudioSource>());
            // as long as SoundManager indexes them
            sound.systemSE = Build.Placeholders<AudioClip>("systemSE", 4);
            sound.menuBgm = Build.Placeholders<AudioClip>("menuBgm", 3);
            sound.jojoBgm = Build.Placeholders<AudioClip>("jojoBgm", 34);
            Build.Set(sound, "gameBgm", Build.Placeholders<AudioClip>("gameBgm", 4));
            // one per character id and 8 for the mini-game stages
            sound.victory = Build.Placeholders<AudioClip>("victory", 9);
            sound.lose = Build.Placeholders<AudioClip>("lose", 9);
            go.SetActive(true);
        }

        if (Object.FindObjectOfType<AchievementManager>() == null)
        {
            GameObject go = Build.Root("AchievementManager");
            AchievementManager achievements = go.AddComponent<AchievementManager>();
            Build.Set(achievements, "achievementText", Build.Text(go, "AchievementText"));
            Build.Set(achievements, "animator", go.AddComponent<Animator>());
            Build.Set(achievements, "se", Build.Placeholder<AudioClip>("se"));
            go.SetActive(true);
        }
    }

    // ---------- 1 StageSelect ----------

    /// <summary>
    /// One canvas whose animator moves between the panels (stage select, progress, options,
    /// character with skins and skill tree, loading); all panels are there from the start.
    /// </summary>
    public static void StageSelect()
    {
        Build.Camera();
        int stages = StageCount();

        GameObject canvas = Build.Root("Canvas");
        Animator canvasAnim = canvas.AddComponent<Animator>();

        StageSelectUI select = Build.Panel<StageSelectUI>(canvas, "StageSelect");
        Build.Set(select, "canvasAnim", canvasAnim);
        Build.Set(select, "bossAnswer", Build.Placeholders<AudioClip>("bossAnswer", stages));
        Build.Set(select, "optionsUI", OptionsPanel(canvas, canvasAnim));

        StageInfoPanel(canvas, canvasAnim, stages);
        CharacterPanel(canvas, canvasAnim, false, null);
        LoadingPanel(canvas, canvasAnim, stages);

        canvas.SetActive(true);
    }

    public static OptionsUI OptionsPanel(GameObject canvas, Animator canvasAnim)
    {
        OptionsUI options = Build.Panel<OptionsUI>(canvas, "Options");
        GameObject go = options.gameObject;
        Build.Set(options, "canvasAnim", canvasAnim);
        Build.Set(options, "bgmSlider", Build.Slider(go, "BgmSlider", "OptionsUI BgmVolumeChanged"));
        Build.Set(options, "sfxSlider", Build.Slider(go, "SfxSlider", "OptionsUI SfxVolumeChanged"));
        Build.Set(options, "floatImg", Build.Toggle(go, "FloatImg", "OptionsUI PlaySE"));
        Build.Set(options, "freeJump", Build.Toggle(go, "FreeJump", "OptionsUI PlaySE"));
        Build.Set(options, "freeJumpInfo", Build.Ui(go, "FreeJumpInfo", false));
        Build.Set(options, "levelTimerOn", Build.Toggle(go, "LevelTimerOn", "OptionsUI PlaySE"));
        Build.Set(options, "DialogueBox", Build.Toggle(go, "DialogueBox", "OptionsUI PlaySE"));

        // second page: the touch-control layout
        GameObject options1 = Build.Ui(go, "Options1");
        Build.Set(options, "animOptions1", options1.AddComponent<Animator>());
        GameObject control = Build.Ui(options1, "ControlLayout", false);
        Build.Set(options, "control", control);
        // left pair 0/1, right pair 2/3; the sliders move 0 and 2 (1 and 3) towards each other
        Vector2[] at = { new Vector2(-400f, -200f), new Vector2(-250f, -200f), new Vector2(400f, -200f), new Vector2(250f, -200f) };
        Build.Set(options, "controlBtn", Build.Many(4, i =>
        {
            var rt = (RectTransform)Build.Image(control, "ControlBtn" + i).transform;
            rt.anchoredPosition = at[i];
            return rt;
        }));
        Build.Set(options, "controlSliders", Build.Many(2, i => Build.Slider(options1, "ControlSlider" + i, "OptionsUI ControlBtnSlider " + i)));

        // third: boss HP and ATK difficulty
        Build.Set(options, "thirdSliders", Build.Many(2, i => Build.Slider(go, "ThirdSlider" + i, "OptionsUI ThirdSlider " + i)));
        GameObject thirdInfo = Build.Ui(go, "ThirdInfo", false);
        Build.Set(options, "thirdInfo", thirdInfo);
        Build.Set(options, "thirdText", Build.Text(thirdInfo, "ThirdText"));
        return options;
    }

    /// <summary>The progress screen: one name and one result text per stage.</summary>
    public static StageInfoUI StageInfoPanel(GameObject canvas, Animator canvasAnim, int stages)
    {
        StageInfoUI info = Build.Panel<StageInfoUI>(canvas, "StageInfo");
        GameObject go = info.gameObject;
        Build.Set(info, "canvasAnim", canvasAnim);
        Build.Set(info, "main", Build.Texts(go, "Main", 2));
        Build.Set(info, "btnPhoto", Build.Button(go, "BtnPhoto").gameObject);
        GameObject list = Build.Ui(go, "StageList");
        Build.Set(info, "stageName", Build.Texts(list, "StageName", stages));
        Build.Set(info, "clearTime", Build.Texts(list, "ClearTime", stages));
        return info;
    }

    /// <summary>
    /// The character screen with its skins (AvatarUI) and skill tree (SkillMenu). level and menuUI
    /// are set where the pause menu opens it in the Level scene.
    /// </summary>
    public static CharacterUI CharacterPanel(GameObject canvas, Animator canvasAnim, bool level, Animator menuUI)
    {
        // The skins' object comes first in the scene, so AvatarUI reads the saved skins (Start)
        // before CharacterUI's Start shows them, as the project's script order has it.
        AvatarUI avatar = Build.Panel<AvatarUI>(canvas, "Avatar");
        CharacterUI character = Build.Panel<CharacterUI>(canvas, "Character");
        GameObject go = character.gameObject;
        Animator animator = go.AddComponent<Animator>();
        Build.Set(character, "level", level);
        Build.Set(character, "charAnswer", Build.Placeholders<AudioClip>("charAnswer", Characters));
        Build.Set(character, "animator", animator);
        Build.Set(character, "canvasAnim", canvasAnim);
        Build.Set(character, "menuUI", menuUI);
        Build.Set(character, "imgT0", Build.Image(go, "ImgT0"));
        Build.Set(character, "imgT0s", Build.Placeholders<Sprite>("imgT0s", Characters));
        Build.Set(character, "imgT1", Build.Image(go, "ImgT1"));
        Build.Set(character, "imgT1s", Build.Placeholders<Sprite>("imgT1s", Characters));
        Build.Set(character, "btnUpgrade", Build.Button(go, "BtnUpgrade").gameObject);
        // locks over the characters that achievements 0..3 unlock
        Build.Set(character, "lockChar", Build.Images(go, "LockChar", 4));

        // skins
        GameObject av = avatar.gameObject;
        av.transform.SetParent(go.transform, false);
        Build.Set(character, "avatarUI", avatar);
        Build.Set(avatar, "imgChar", Build.Images(av, "ImgChar", 2));
        GameObject skinUI = Build.Ui(av, "SkinUI");
        Build.Set(avatar, "skinUI", skinUI);
        Build.Set(avatar, "btnSkin", Build.Many(2, i =>
        {
            GameObject b = Build.Button(skinUI, "BtnSkin" + i).gameObject;
            ((RectTransform)b.transform).anchoredPosition = new Vector2(-60f + 120f * i, -300f);
            return b;
        }));
        Build.Set(avatar, "checkmark", (RectTransform)Build.Image(skinUI, "Checkmark").transform);
        Build.Set(avatar, "imgChars", Build.Placeholders<Sprite>("imgChars", Characters));
        // second skins of characters 5, 0, 1, 4, and two icons for each of them
        Build.Set(avatar, "avatars", Build.Placeholders<Sprite>("avatars", 4));
        Build.Set(avatar, "avatarIcon", Build.Placeholders<Sprite>("avatarIcon", 8));

        // skill tree: eight nodes for characters 0..4
        SkillMenu skills = Build.Panel<SkillMenu>(go, "SkillMenu");
        GameObject sk = skills.gameObject;
        Build.Set(skills, "animCharacterUI", animator);
        Build.Set(skills, "skillPointCount", Build.Text(sk, "SkillPointCount"));
        Build.Set(skills, "skillNodes", Build.Many(8, i => SkillNodeObject(sk, i)));
        foreach (string icons in new[] { "charJotIcons", "charKakIcons", "charPolIcons", "charAvdIcons", "charDioIcons" })
            Build.Set(skills, icons, Build.Placeholders<Sprite>(icons, 8));
        return character;
    }

    static SkillNode SkillNodeObject(GameObject parent, int i)
    {
        SkillNode node = Build.Panel<SkillNode>(parent, "SkillNode" + i);
        GameObject go = node.gameObject;
        Build.Set(node, "nodeIcon", Build.Image(go, "NodeIcon" + i));
        GameObject bgCost = Build.Ui(go, "BgCost" + i);
        Build.Set(node, "bgCost", bgCost);
        Build.Set(node, "nodeCost", Build.Text(bgCost, "NodeCost" + i));
        Build.Set(node, "nodeDescription", Build.Text(go, "NodeDescription" + i));
        Build.Set(node, "purchase", Build.Button(go, "Purchase" + i, onClick: "SkillMenu BtnPurchase " + i));
        Build.Set(node, "unlock", Build.Ui(go, "Unlock" + i, false));
        return node;
    }

    /// <summary>The loading screen: the stage's picture and its stat panel (radar and A-E ranks) or the other panel.</summary>
    public static LoadingUI LoadingPanel(GameObject canvas, Animator canvasAnim, int stages)
    {
        LoadingUI loading = Build.Panel<LoadingUI>(canvas, "Loading");
        GameObject go = loading.gameObject;
        Build.Set(loading, "canvasAnim", canvasAnim);
        Build.Set(loading, "animator", go.AddComponent<Animator>());
        Build.Set(loading, "loadingSE", Build.Placeholder<AudioClip>("loadingSE"));
        Build.Set(loading, "dsChar", Build.Image(go, "DsChar"));
        Build.Set(loading, "dsChar3", Build.Image(go, "DsChar3"));
        Build.Set(loading, "dsChars", Build.Placeholders<Sprite>("dsChars", stages));
        GameObject statPanel = Build.Ui(go, "StatPanel");
        GameObject otherPanel = Build.Ui(go, "OtherPanel");
        Build.Set(loading, "rbGo", new[] { statPanel, otherPanel });
        Radar radar = Build.Panel<Radar>(statPanel, "Radar");
        Build.Set(radar, "points", Build.Many(6, i => (RectTransform)Build.Image(radar.gameObject, "Point" + i).transform));
        Build.Set(loading, "radar", radar);
        Build.Set(loading, "panelText", Build.Texts(statPanel, "PanelText", 6));
        return loading;
    }

    /// <summary>Stages in Data/AllStageInfo (the arrays indexed by stage id are this long).</summary>
    public static int StageCount()
    {
        TextAsset data = Resources.Load<TextAsset>("Data/AllStageInfo");
        if (data == null) return 40;
        AllStageInfo all = JsonUtility.FromJson<AllStageInfo>(data.ToString());
        int count = all.stageInfos == null ? 0 : all.stageInfos.Length;
        return Mathf.Max(count, all.stageNum);
    }

    // ---------- 3 Arcade ----------

    public static void Arcade()
    {
        Build.Camera();
        GameObject canvas = Build.Root("Canvas");
        ArcadeUI arcade = Build.Panel<ArcadeUI>(canvas, "Arcade");
        GameObject go = arcade.gameObject;
        // panels that ArcadeUI shows when their time comes
        GameObject charUI = Build.Ui(go, "CharUI", false);
        Build.Text(charUI, "CharUIText", "选择角色");
        Build.Set(arcade, "charUI", charUI);
        Build.Set(arcade, "stepInfo", Build.Text(go, "StepInfo"));
        Build.Set(arcade, "bossInfo", Build.Image(go, "BossInfo"));
        GameObject cards = Build.Ui(go, "SelectCardUI", false);
        Build.Set(arcade, "selectCardUI", cards);
        Build.Set(arcade, "cardIcon", Build.Many(3, i => Build.Image(cards, "CardIcon" + i)));
        Build.Set(arcade, "cardName", Build.Texts(cards, "CardName", 3));
        Build.Set(arcade, "cardDes", Build.Texts(cards, "CardDes", 3));
        GameObject panelVictory = Build.Ui(go, "PanelVictory", false);
        Build.Text(panelVictory, "PanelVictoryText", "胜利");
        Build.Set(arcade, "panelVictory", panelVictory);
        GameObject panelDefeat = Build.Ui(go, "PanelDefeat", false);
        Build.Text(panelDefeat, "PanelDefeatText", "失败");
        Build.Set(arcade, "panelDefeat", panelDefeat);
        canvas.SetActive(true);
    }
}
