// The host's part of Unity: builds the scene "2_Game" and its prefabs in code (art and sound are blank
// placeholders with a name and a length), and carries out the player's commands on it. The tests build
// and drive the very same scene through this class.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Everything here is static: Register puts Build into Engine's scene table, and Wait, Touch, Look
/// and Click act on whatever scene Engine has loaded.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// One frame's length in seconds. Wait steps the engine by exactly this much each frame, so
    /// Time.deltaTime is 1/60 unless Time.timeScale changes it.
    /// </summary>
    public const float Frame = 1f / 60f;
    /// <summary>
    /// One drop slot per tag, in this order. Monster gives every monster an inactive item object
    /// for each entry, named and tagged with it, and Trampoline.OnTriggerEnter2D tests these same
    /// tags when one lands.
    /// </summary>
    static readonly string[] ItemTags =
        { "Gold", "GoldBar", "Magnetic", "DoubleGage", "DoubleScore", "HeroBarrier", "FloorBarrier", "Energy", "SkillLevel", "Soldier" };

    /// <summary>
    /// Must run before Engine.Load("2_Game"), which looks the builder up in Engine.scenes. Layer 8
    /// is the number Monster gives every item and the one Trampoline gets back from
    /// LayerMask.NameToLayer("Item").
    /// </summary>
    public static void Register()
    {
        Engine.layers["Item"] = 8;
        Engine.scenes["2_Game"] = Build;
    }

    /// <summary>Runs S seconds of frames, 60 a second, unless the game quits.</summary>
    public static void Wait(float seconds)
    {
        // The frame count is seconds × 60, rounded to the nearest whole number with ties to even.
        // So wait 0.5 runs 30 frames, wait 0.01 runs 1 (0.6 rounds up) and wait 0.005 runs none.
        // Engine.quit is checked again before each frame, so a quit ends the wait early.
        for (int i = 0; i < Math.Round(seconds * 60f) && !Engine.quit; i++) Engine.Step(Frame);
    }

    /// <summary>Presses (or moves) the pointer at world x.</summary>
    public static void Touch(float x) => Input.Touch(Camera.main.WorldToScreenPoint(new Vector3(x, 0f)));

    /// <summary>Prints where the things the player sees move are, in world units; runs no frame.</summary>
    public static void Look()
    {
        // Formats with two decimals in the invariant culture, so the printout doesn't depend on
        // the machine's locale. y is left out when the caller passes false, as Look does for the
        // trampoline and the king.
        string At(GameObject go, bool y = true) => "x " + go.transform.position.x.ToString("F2", CultureInfo.InvariantCulture) +
            (y ? " y " + go.transform.position.y.ToString("F2", CultureInfo.InvariantCulture) : "");
        // GameManager.Instance() is null until its Awake has run, and heroClone is empty before a
        // hero exists; either case prints no hero line.
        GameObject hero = GameManager.Instance()?.heroClone;
        if (hero != null && hero.activeInHierarchy)
            Engine.Out.WriteLine("hero: " + At(hero) + " heading " + hero.transform.eulerAngles.z.ToString("F0", CultureInfo.InvariantCulture));
        // Only objects active in the hierarchy are listed, in the order their components were
        // added. Prefab trees left Engine.Components when they were marked, so templates never
        // print.
        foreach (Component c in Engine.Components.Where(c => c.gameObject.activeInHierarchy))
        {
            if (c is Trampoline || c is King) Engine.Out.WriteLine(c.name.ToLowerInvariant() + ": " + At(c.gameObject, false));
            else if (c is Monster || c is Cannon || c is Soldier) Engine.Out.WriteLine(c.name + ": " + At(c.gameObject));
            else if (c is Item) Engine.Out.WriteLine("item " + c.gameObject.tag + ": " + At(c.gameObject));
        }
    }

    /// <summary>What the UI button wired to that method does: the public parameterless method of that name on the scene's scripts.</summary>
    public static bool Click(string method)
    {
        // Picks the first active component whose own type declares a public instance method of
        // that name with no parameters; DeclaredOnly keeps inherited members out. Engine.Send then
        // calls it. The result is false when nothing matches, which Program answers with its "?"
        // line.
        Component target = Engine.Components.FirstOrDefault(c => c.gameObject.activeInHierarchy &&
            c.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) != null);
        return target != null && Engine.Send(target, method);
    }

    /// <summary>
    /// Builds one GameObject. The tag is set only when given, the position is local to the parent,
    /// a Collider2D of w × h is added only when w is positive, and the active flag is applied last.
    /// During Build, Engine is loading, so nothing added here wakes until Build returns.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float w = 0f, float h = 0f, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y);
        if (w > 0f) go.AddComponent<Collider2D>().size = new Vector2(w, h);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets a fresh object of its own, made by Obj and so with no collider.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active: active).AddComponent<T>();

    /// <summary>
    /// Every sound is a half-second clip known only by its name.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip(name, 0.5f);

    /// <summary>
    /// Adds one Animation whose named clips all share the given length. Calling it twice on one
    /// object would add a second Animation, so Monster adds its second clip through GetComponent
    /// instead.
    /// </summary>
    static Animation Anim(GameObject go, float length, params string[] clips)
    {
        Animation animation = go.AddComponent<Animation>();
        foreach (string clip in clips) animation.clips[clip] = length;
        return animation;
    }

    // Fills every still empty UILabel field of a script with a new label named after the field.
    static void Labels(object script, Func<FieldInfo, GameObject> parent)
    {
        // GetFields returns public fields only, and fields already set are skipped. That is how
        // fields assigned earlier, such as ScoreManager.resultTotalGoldLabel, keep the shared
        // total gold label. The new object's name drops leading underscores and the word Label, so
        // a field named _goldLabel would give an object named gold.
        foreach (FieldInfo f in script.GetType().GetFields().Where(f => f.FieldType == typeof(UILabel) && f.GetValue(script) == null))
            f.SetValue(script, Add<UILabel>(f.Name.TrimStart('_').Replace("Label", ""), parent(f)));
    }

    static Score ScoreDisplay(string name, GameObject parent)
    {
        Score score = Add<Score>(name, parent);
        // The digits are named after the display, e.g. ScoreBonus.digit0 to ScoreBonus.digit3, and
        // the dot and multiplication sign below start hidden.
        score.count = Enumerable.Range(0, 4).Select(i => Digit(name + ".digit" + i, score.gameObject)).ToArray();
        score.dot = Obj(name + ".dot", score.gameObject, active: false);
        score.multipication = Obj(name + ".x", score.gameObject, active: false);
        return score;
    }

    static GameObject Digit(string name, GameObject parent)
    {
        Count count = Add<Count>(name, parent);
        count.gameObject.AddComponent<SpriteRenderer>();
        // Sprite n of the array is named after digit n, so index and digit agree: number[7] is the
        // sprite "7".
        count.number = Enumerable.Range(0, 10).Select(n => new Sprite(n.ToString())).ToArray();
        return count.gameObject;
    }

    static GameObject Particle(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, active: false);
        go.AddComponent<Renderer>();
        ParticleSystem particle = go.AddComponent<ParticleSystem>();
        // Duration and start lifetime are both half a second, and the effect object starts
        // inactive.
        particle.duration = particle.startLifetime = 0.5f;
        go.AddComponent<ParticleDestroies>();
        return go;
    }

    // A panel that plays "Achievement" and shows "+ gold" in its label.
    static GameObject GoldPanel(string name)
    {
        GameObject panel = Obj(name);
        Anim(panel, 1f, "Achievement");
        Add<UILabel>(name + " label", panel);
        // Marking the panel as a prefab takes it and its label out of the scene, so it serves only
        // as a template to copy.
        return Engine.Prefab(panel);
    }

    /// <summary>
    /// Runs inside Engine.Load, which holds back Awake until this returns and then wakes all
    /// components in the order they were added here. So the order of the Add calls below is also
    /// the order of Awake, Start and Update.
    /// </summary>
    static void Build()
    {
        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        // With an orthographic size of 3.2 the view is 6.4 world units high, centred on y 0
        // because the camera stays at the origin.
        camera.orthographicSize = 3.2f;

        // Prefabs
        GameObject arrow = Obj("Arrow");
        // The arrow template starts tilted 20 degrees about z. At launch, Trampoline copies the
        // arrow clone's angles onto the hero.
        arrow.transform.eulerAngles = new Vector3(0f, 0f, 20f);
        Engine.Prefab(arrow);
        // The hero tree is stored under its resource path and also handed to GameManager.hero
        // below.
        Engine.prefabs["Prefabs/2_Game/Hero_01"] = Engine.Prefab(Hero());
        for (int i = 1; i <= 5; i++)
        {
            GameObject cloud = Obj("Cloud_0" + i);
            cloud.AddComponent<CloudMove>();
            // Scale grows by 0.1 per cloud: Cloud_01 is 0.5 and Cloud_05 is 0.9.
            cloud.transform.localScale = new Vector3(0.4f + 0.1f * i, 0.4f + 0.1f * i, 1f);
            Engine.prefabs["Prefabs/2_Game/Cloud_0" + i] = Engine.Prefab(cloud);
        }
        GameObject achievePanel = GoldPanel("AchievePanel"), adGold = GoldPanel("AdGold");

        // In-game screen
        GameObject hud = Obj("HUD");
        // These HUD panels start hidden; of the pause controls, only BtnPause is shown.
        GameObject castleIN = Obj("CastleIN", hud, active: false), tutorialStart = Obj("TutorialStart", hud, active: false);
        GameObject btnPause = Obj("BtnPause", hud), btnPlay = Obj("BtnPlay", hud, active: false), textPause = Obj("TextPause", hud, active: false);
        GameObject soundPanel = Obj("SoundPanel", hud, active: false);
        GameObject exitPanel = Obj("ExitPanel", hud, active: false), waitAFewSeconds = Obj("WaitAFewSeconds", hud, active: false);
        // GameManager gets these two displays' objects as _score and _skillGage, and Trampoline
        // gets their Score components, so both act on the same two displays.
        Score scoreDisplay = ScoreDisplay("ScoreBonus", hud), gageDisplay = ScoreDisplay("GageBonus", hud);
        Energy energy = Add<Energy>("Energy", hud);
        energy.count = Enumerable.Range(0, 3).Select(i => Digit("Energy.digit" + i, energy.gameObject)).ToArray();
        energy.energy = Obj("Energy.icon", energy.gameObject, active: false);
        energy.plus = Obj("Energy.plus", energy.gameObject, active: false);
        // Registers EnergyReset as the event of the half-second Energy_Effect clip on the energy
        // display.
        Anim(energy.gameObject, 0.5f, "Energy_Effect").events["Energy_Effect"] = "EnergyReset";

        // Result screen: one label is the total gold everywhere it is named
        GameObject result = Obj("Result", active: false);
        GameObject resultScore = Obj("ResultScore", result), resultButtonScore = Obj("ResultButtonScore", result);
        GameObject resultUpgrade = Obj("ResultUpgrade", result, active: false), resultUpgradeItem = Obj("ResultUpgradeItem", result, active: false);
        GameObject resultUpgradePanel = Obj("ResultUpgradePanel", result, active: false), resultLoading = Obj("ResultLoading", result, active: false);
        // This one label is handed to ScoreManager, AchieveManager, AdManager, ResultSystem (as
        // _myGold) and every SkillItem, so they all read and write the same total gold text.
        UILabel totalGold = Add<UILabel>("TotalGold", result);
        GameObject newRanking = Obj("NewRanking", resultScore, active: false), newAchievement = Obj("NewAchievement", resultScore, active: false);
        GameObject present = Obj("Present", resultScore), presentClick = Obj("PresentClick", resultScore), presentUI = Obj("PresentUI", resultScore, active: false);
        Add<UILabel>("PresentUI label", presentUI);

        AudioMain audioMain = Add<AudioMain>("AudioMain");
        audioMain.gameObject.AddComponent<AudioSource>().volume = 0.5f;
        audioMain._buttonSound = Clip("button");
        audioMain._castle = Clip("castle");
        audioMain._music = Clip("music");
        audioMain._bgmOn = Obj("BgmOn", soundPanel);
        audioMain._bgmOff = Obj("BgmOff", soundPanel, active: false);
        audioMain._bgmOnResult = Obj("BgmOnResult", resultScore);
        audioMain._bgmOffResult = Obj("BgmOffResult", resultScore, active: false);

        AudioManager audioManager = Add<AudioManager>("AudioManager");
        audioManager.gameObject.AddComponent<AudioSource>().volume = 0.9f;
        audioManager._buttonSound = Clip("button");
        audioManager._soundOn = Obj("SoundOn", soundPanel);
        audioManager._soundOff = Obj("SoundOff", soundPanel, active: false);
        audioManager._soundOnResult = Obj("SoundOnResult", resultScore);
        audioManager._soundOffResult = Obj("SoundOffResult", resultScore, active: false);

        GameData gameData = Add<GameData>("GameData");
        gameData._buttonSound = Clip("button");
        gameData._newRanking = newRanking;
        gameData._newAchievement = newAchievement;

        // The trampoline starts inactive at y -2.2 with a 1.2 × 0.1 box. The side walls' inner
        // faces sit at x ±2.40 (2.45 less half of 0.1), so keeping its half-width of 0.6 inside
        // them gives Trampoline's move limit of 1.8.
        GameObject trampoline = Obj("Trampoline", null, 0f, -2.2f, 1.2f, 0.1f, "Trampoline", false);
        // The king has no collider, so Engine never includes it in trigger checks.
        GameObject king = Obj("King", null, -1.6f, -2.3f);
        GameObject kingWand = Obj("KingWand", king, active: false);

        GameManager gameManager = Add<GameManager>("GameManager");
        gameManager.kingAngryClip = Clip("kingAngry");
        gameManager.castleIN = castleIN;
        gameManager.trampoline = trampoline;
        gameManager.kingWand = kingWand;
        gameManager.tutorialStart = tutorialStart;
        gameManager.hero = Engine.prefabs["Prefabs/2_Game/Hero_01"];
        gameManager.arrow = arrow;
        gameManager._waitAFewSeconds = waitAFewSeconds;
        gameManager._resultUpgradePanel = resultUpgradePanel;
        gameManager._exitPanel = exitPanel;
        gameManager._soundPanel = soundPanel;
        gameManager._btnPause = btnPause;
        gameManager._btnPlay = btnPlay;
        gameManager._textPause = textPause;
        gameManager._score = scoreDisplay.gameObject;
        gameManager._skillGage = gageDisplay.gameObject;

        ScoreManager scoreManager = Add<ScoreManager>("ScoreManager");
        scoreManager.resultTotalGoldLabel = totalGold;
        // ScoreManager's still empty label fields go under the result screen when their name
        // starts with "result" and under the HUD otherwise. resultTotalGoldLabel was set just
        // above and is left alone.
        Labels(scoreManager, f => f.Name.StartsWith("result") ? resultScore : hud);

        SkillManager skillManager = Add<SkillManager>("SkillManager");
        skillManager.skillGage = Obj("SkillGage", hud);
        skillManager.skillGageLabel = Obj("SkillGageFull", hud, active: false);
        skillManager.skillLevel = Obj("SkillLevelTitle", hud);
        skillManager.skillLevelNumber = Obj("SkillLevelNumber", hud);
        // Created inactive. Its four effect children also start hidden, and each gets one
        // half-second clip.
        SkillEffect skillEffect = Add<SkillEffect>("SkillEffect", hud, false);
        skillManager.skillEffect = skillEffect.gameObject;
        skillEffect.skillEffect1 = Obj("SkillEffect1", skillEffect.gameObject, active: false);
        skillEffect.skillEffect2 = Obj("SkillEffect2", skillEffect.gameObject, active: false);
        skillEffect.skillEffect3 = Obj("SkillEffect3", skillEffect.gameObject, active: false);
        skillEffect.skillEffect4 = Obj("SkillEffect4", skillEffect.gameObject, active: false);
        Anim(skillEffect.skillEffect1, 0.5f, "SkillEffect_Start");
        Anim(skillEffect.skillEffect2, 0.5f, "SkillEffect_Char");
        Anim(skillEffect.skillEffect3, 0.5f, "SkillEffect_Patching");
        Anim(skillEffect.skillEffect4, 0.5f, "SkillEffect_BG");
        skillEffect.skillEffect2.AddComponent<SpriteRenderer>();
        skillManager._killerMoveClip = Clip("killerMove");
        skillManager.hero_01 = new Sprite("hero_01");
        skillManager.hero_02 = new Sprite("hero_02");

        StageManager stageManager = Add<StageManager>("StageManager");
        stageManager._resultAnchor = result;

        AchieveManager achieveManager = Add<AchieveManager>("AchieveManager");
        achieveManager._resultAnchor = result;
        achieveManager._achievePanel = achievePanel;
        achieveManager._newAchievement = newAchievement;
        achieveManager._resultTotalGoldLabel = totalGold;

        AdManager adManager = Add<AdManager>("AdManager");
        adManager._resultTotalGoldLabel = totalGold;
        adManager._resultAnchor = result;
        adManager._resultGold = adGold;
        adManager._present = present;
        adManager._presentClick = presentClick;
        adManager._presentUI = presentUI;

        FacebookManager facebookManager = Add<FacebookManager>("FacebookManager");
        facebookManager._postingButton1 = Obj("PostingButton1", resultScore);
        facebookManager._postingButton2 = Obj("PostingButton2", resultScore, active: false);
        facebookManager._buttonSound = Clip("button");

        // The cannon pool's prefab: wheels, launcher and its soldier
        GameObject cannonPrefab = Obj("Cannon", active: false);
        Cannon cannon = cannonPrefab.AddComponent<Cannon>();
        cannon._wheel = new[] { Obj("Wheel1", cannonPrefab), Obj("Wheel2", cannonPrefab) };
        cannon._launcher = Obj("Launcher", cannonPrefab);
        cannon._soldier = Obj("Soldier", cannon._launcher, 0f, 0f, 0.15f, 0.15f);
        cannon._soldier.AddComponent<Animator>();
        // A gravity scale of 0 keeps Engine.Step from pulling the soldier down; it moves only by
        // its velocity.
        cannon._soldier.AddComponent<Rigidbody2D>().gravityScale = 0f;
        cannon._soldier.AddComponent<Soldier>()._cannonClip = Clip("cannon");
        CannonManager cannonManager = Add<CannonManager>("CannonManager");
        cannonManager._cannons = Obj("Cannons");
        cannonManager._cannon = Engine.Prefab(cannonPrefab);

        CloudSystem clouds = Add<CloudSystem>("Clouds");
        clouds.cloudObject = clouds.gameObject;
        SmokesParticle smokes = Add<SmokesParticle>("Smokes");
        smokes.smokes = new[] { Obj("Smoke1", smokes.gameObject, active: false), Obj("Smoke2", smokes.gameObject, active: false) };

        // Field: walls, zones, the dropped items' parent and the monsters
        Obj("WallLeft", null, -2.45f, 0.3f, 0.1f, 5.2f, "WallVertical");
        Obj("WallRight", null, 2.45f, 0.3f, 0.1f, 5.2f, "WallVertical");
        Obj("WallTop", null, 0f, 2.85f, 5f, 0.1f, "WallHorizontal");
        Obj("DeathZone", null, 0f, -1.2f, 4.8f, 0.1f, "DeathZone");
        Obj("DroppedItems", tag: "Items");
        // The five damage clips and the stage end clip are made once and shared by all twenty
        // monsters.
        AudioClip[] damageClips = Enumerable.Range(1, 5).Select(i => Clip("damage" + i)).ToArray();
        AudioClip stageEnd = Clip("stageEnd");
        GameObject monsters = Obj("Monsters");
        // A 4 × 5 grid named Monster plus row and column, Monster00 to Monster34. x runs from -1.6
        // to 1.6 in steps of 0.8, and y from 1.3 to 2.2 in steps of 0.3. The 0.6 × 0.25 boxes are
        // smaller than those steps, so no two monsters overlap and Engine never sends them
        // triggers against each other.
        for (int row = 0; row < 4; row++)
            for (int column = 0; column < 5; column++)
                Monster(monsters, "Monster" + row + column, -1.6f + 0.8f * column, 1.3f + 0.3f * row, damageClips, stageEnd);

        trampoline.AddComponent<Barrier_Floor>();
        Trampoline trampolineClass = trampoline.AddComponent<Trampoline>();
        // The 4.8 × 3 magnet area is the trampoline's child. Engine never pairs a collider with
        // one on an ancestor, so it never triggers against the trampoline's own box. Its ring
        // object starts hidden.
        GameObject magnet = Obj("Magnet", trampoline, 0f, 0f, 4.8f, 3f, "ItemCheck");
        magnet.AddComponent<ItemCheck>()._itemCheckImage = Add<ItemCheckImage>("MagnetRing", magnet, false).gameObject;
        ItemEffects itemEffects = Add<ItemEffects>("ItemEffect", trampoline);
        itemEffects.gameObject.AddComponent<SpriteRenderer>();
        // Registers ItemReset as the event of the Item_Effect clip.
        Anim(itemEffects.gameObject, 0.5f, "Item_Effect").events["Item_Effect"] = "ItemReset";
        itemEffects.levelUP = new Sprite("levelUP");
        itemEffects.gold = new Sprite("gold");
        itemEffects.goldBar = new Sprite("goldBar");
        trampolineClass.itemEffects = itemEffects;
        trampolineClass.score = scoreDisplay;
        trampolineClass.skillGage = gageDisplay;
        trampolineClass.energy = energy;
        // Not a child of the trampoline: it stays at x 0, y -2.3 with a 4.8-wide box.
        // Trampoline.Update switches it on and off every frame from GameManager's floor barrier
        // flag.
        trampolineClass.floorBarrier = Obj("Barrier_Floor", null, 0f, -2.3f, 4.8f, 0.1f, active: false);
        trampolineClass.floorBarrier.AddComponent<Barrier_Floor>();

        king.AddComponent<Animator>();
        king.AddComponent<King>()._kingWand = kingWand;
        kingWand.AddComponent<KingStaff>().trampoline = trampoline;

        // The DestroyZone's box spans y -2.85 to -2.35 and the trampoline's -2.25 to -2.15, so the
        // two never overlap. ResultSystem sits on this zone and receives its triggers.
        ResultSystem resultSystem = Obj("DestroyZone", null, 0f, -2.6f, 6f, 0.5f, "DestroyZone").AddComponent<ResultSystem>();
        resultSystem._resultButtonScore = resultButtonScore;
        resultSystem._resultScore = resultScore;
        resultSystem._resultUpgrade = resultUpgrade;
        resultSystem._resultUpgradeItem = resultUpgradeItem;
        resultSystem._resultUpgradePanel = resultUpgradePanel;
        resultSystem._resultLoading = resultLoading;
        resultSystem._buttonPlay = Clip("buttonPlay");
        resultSystem._button = Clip("button");
        resultSystem._stageEnd = stageEnd;
        resultSystem._upgradeSuccess = Clip("upgradeSuccess");
        resultSystem._upgradeFail = Clip("upgradeFail");
        resultSystem._myGold = totalGold;
        // Fills ResultSystem's empty label fields, the cost labels among them, under the upgrade
        // screen. The loop below reads those labels, so this must come first or every _itemCost
        // would be null.
        Labels(resultSystem, f => resultUpgrade);
        // The nine upgrades' buy buttons, each comparing the total gold with its cost label
        foreach (FieldInfo f in typeof(ResultSystem).GetFields().Where(f => f.Name.EndsWith("Cost")))
        {
            // One buy button per public ResultSystem field whose name ends in Cost, named "Item"
            // plus that field's name.
            SkillItem item = Add<SkillItem>("Item" + f.Name, resultUpgradeItem);
            item._upgrade = Obj(f.Name.TrimStart('_') + " buy", item.gameObject, active: false);
            item._upgradeFail = Obj(f.Name.TrimStart('_') + " too dear", item.gameObject, active: false);
            item._totalGold = totalGold;
            item._itemCost = (UILabel)f.GetValue(resultSystem);
        }
    }

    // Root HeroN with its barrier ball; a child tagged Hero that bounces; a larger child that swings the sword.
    static GameObject Hero()
    {
        GameObject root = Obj("Hero_01");
        // The root is scaled to 0.3, but Engine's overlap test uses collider sizes as given. So
        // the body's box is 0.3 × 0.3 and the sword's 0.4 × 0.4 in world units.
        root.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
        root.AddComponent<HeroN>()._heroBall = Obj("HeroBall", root, active: false);
        // Only this body object carries the Hero tag, the one StageManager searches for when the
        // stage ends.
        GameObject body = Obj("Hero", root, 0f, 0f, 0.3f, 0.3f, "Hero");
        body.AddComponent<Animator>();
        body.AddComponent<HeroAngleBoundary>();
        HeroAniBoundary sword = Obj("HeroSword", root, 0f, 0f, 0.4f, 0.4f).AddComponent<HeroAniBoundary>();
        sword.heroSwordClip = Enumerable.Range(1, 3).Select(i => Clip("sword" + i)).ToArray();
        // Refers to the body object in the same tree, so Engine.Clone points each copy's sword at
        // that copy's own body.
        sword.heroAngleBoundary = body;
        return root;
    }

    static void Monster(GameObject parent, string name, float x, float y, AudioClip[] damageClips, AudioClip stageEnd)
    {
        GameObject go = Obj(name, parent, x, y, 0.6f, 0.25f, "MonsterN");
        Anim(go, 0.2f, "Monster_Damage");
        // Adds the second clip to the Animation that Anim just created, rather than calling Anim
        // again, which would add a second Animation component.
        go.GetComponent<Animation>().clips["Monster_Dead"] = 0.5f;
        Monster monster = go.AddComponent<Monster>();
        monster.monster = go;
        monster.monsterEye = Obj(name + ".eye", go);
        Anim(monster.monsterEye, 0.2f, "Monster_Eye");
        monster.damageOne = Obj(name + ".damageOne", go, active: false);
        monster.damageParticle = Particle(name + ".hit", go);
        monster.skillDamageParticle = new[] { Particle(name + ".skillHit", go) };
        // Three damage parts: StageManager.Start sets each monster's health with Random.Range(1,
        // damageImage.Length + 2), which here is Random.Range(1, 5).
        monster.damageImage = Enumerable.Range(1, 3).Select(i => Obj(name + ".part" + i, go, active: false)).ToArray();
        foreach (GameObject part in monster.damageImage) Anim(part, 0.2f, "Monster_PartsDamage");
        monster.damageClip = damageClips;
        monster.stageEndClip = stageEnd;
        Items items = Add<Items>(name + ".items", go);
        // One inactive drop per ItemTags entry, tagged with it and carrying a 0.15 × 0.15 box, all
        // under the monster's Items object.
        items.dropItems = ItemTags.Select(tag => Obj(tag, items.gameObject, 0f, 0f, 0.15f, 0.15f, tag, false)).ToArray();
        foreach (GameObject item in items.dropItems)
        {
            // Layer 8 is the "Item" layer registered in Register; Trampoline ignores anything that
            // touches it on another layer.
            item.layer = 8;
            // The Rigidbody2D lets Engine.Step move a drop by its velocity and gravity once the
            // drop is active.
            item.AddComponent<Rigidbody2D>();
            item.AddComponent<Item>();
        }
    }
}
