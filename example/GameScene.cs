// Builds the game's scene 0 in code, as Unity would load it from the scene file, and registers it
// with the engine stand-in so that SceneManager.LoadScene(0) builds it again. Art and sounds are
// blank placeholders with names; child order follows what the scripts read by index.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

/// <summary>
/// Build creates every object of the scene in one pass: the camera, sound manager, movement
/// routines, arrow pivot and GameController, then the prefabs, sprite lists and UI whose parts are
/// stored in the controller's fields. Make is the one place objects are created and placed, and
/// Add, Label and Hidden wrap it to attach a component, set a text or switch a part off. Hidden
/// returns what it gets, so switching a part off and storing it in a field is one expression. The
/// two prefab builders make ordinary scene objects and hand them to Host.Prefab before returning
/// them.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Sizes the arrow sprites, the skin sounds and the shop slots alike, so those three stay the
    /// same length.
    /// </summary>
    public const int SkinCount = 6;
    /// <summary>
    /// The Spare names keep this list at ten, so the first skin sound lands on index 10.
    /// </summary>
    static readonly string[] soundNames = { "Woosh", "ArrowStack", "BossIntro", "BossDefeat", "Highscore", "WheelBreak", "PrecisionShot", "Spare7", "Spare8", "Spare9" };
    /// <summary>
    /// Its length sets how many boss sprites are built, boss0 to boss5, one per name in order.
    /// </summary>
    static readonly string[] bossNames = { "Rusty Gear", "Iron Eye", "Red Baron", "Old Oak", "Stormcloud", "Tin Crown" };

    public static void Register() => Host.RegisterScene(0, Build);

    static void Build()
    {
        GameObject camera = Make("Main Camera", null, 0, 0);
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);

        // Indexes 0-9 for the named sounds, then one per skin: the code plays skin + 10.
        Make("SoundMananger").AddComponent<SoundMananger>().sounds = soundNames
            .Concat(Enumerable.Range(0, SkinCount).Select(i => "Skin" + i))
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n } }).ToArray();

        MovementRotines rotines = Make("MovementRotines").AddComponent<MovementRotines>();
        rotines.isRelative = true;
        // Each entry comes from Rotine as a level range and (amount, duration, delay) steps; the
        // second turns 120 over 1 second, then -60 over 1 second after 0.3.
        rotines.rotines = new[]
        {
            Rotine(-1, -1, (360, 4f, 0f)),
            Rotine(-1, 3, (120, 1f, 0f), (-60, 1f, 0.3f)),
            Rotine(4, -1, (240, 1.5f, 0f), (-120, 0.8f, 0.2f)),
        };

        GameObject pivot = Make("ArrowPivot", null, 0, 1);

        GameController game = Make("GameController").AddComponent<GameController>();
        game.arrowPivot = pivot;
        game.wheelPrefab = WheelPrefab();
        game.greenArrowPrefab = ArrowPrefab();
        // Arts gives face0 to face8, win0 and win1, arrow0 to arrow5 and boss0 to boss5.
        game.emojiSprites = Arts("face", 9);
        game.winSprites = Arts("win", 2);
        game.arrowSprites = Arts("arrow", SkinCount);
        game.bossesSprites = Arts("boss", bossNames.Length);
        game.bossNames = bossNames.ToList();

        Transform canvas = Make("Canvas").transform;
        GameObject levels = Make("LevelUI", canvas);
        // For i from 0 to 3 this makes Level1 to Level4, and i 4 makes LevelBoss, all at 0.4
        // alpha.
        for (int i = 0; i < 5; i++)
        {
            Add<Image>(i == 4 ? "LevelBoss" : "Level" + (i + 1), levels.transform).color = new Color(1, 1, 1, 0.4f);
        }
        game.levelUI = levels;
        game.currentWorldUI = Label("World", canvas);
        game.scoreText = Label("Score", canvas);
        game.highscoreText = Label("Best", canvas);
        game.goldText = Label("Gold", canvas);
        // Hidden returns the Image, so the field gets the component, not its object.
        game.flashBlink = Hidden(Add<Image>("Flash", canvas).gameObject);
        game.tutorial = Make("Tutorial", canvas);
        Label("TutorialText", game.tutorial.transform, "Tap to throw an arrow");
        // The label is added first, and as a child it is inactive along with the tutorial.
        Hidden(game.tutorial);

        // The animation sits on an Image object, so its transform is the parent of the title, name
        // and picture built next.
        BossIntroAnim intro = Add<Image>("BossIntro", canvas).gameObject.AddComponent<BossIntroAnim>();
        intro.titleText = Label("IntroTitle", intro.transform, "Boss fight!");
        intro.bossNameText = Label("IntroName", intro.transform);
        intro.bossImage = Add<Image>("IntroImage", intro.transform);
        game.bossIntroAnim = Hidden(intro);

        BossDefeatedAnim defeated = Add<Image>("BossDefeated", canvas).gameObject.AddComponent<BossDefeatedAnim>();
        defeated.titleText = Label("DefeatedTitle", defeated.transform, "Boss");
        defeated.bossNameText = Label("DefeatedName", defeated.transform);
        defeated.bossImage = Add<Image>("DefeatedImage", defeated.transform);
        defeated.defeatedText = Label("DefeatedText", defeated.transform, "Defeated!");
        game.bossDefeatedAnim = Hidden(defeated);

        // The end screen is switched off only after all its parts exist.
        game.endGameUI = Hidden(EndScreen(canvas));
    }

    static GameObject EndScreen(Transform canvas)
    {
        Transform end = Make("EndGame", canvas).transform;
        Add<Image>("Backdrop", end).color = new Color(0, 0, 0, 0);
        Transform scores = Make("Scores", end).transform;
        Label("BestScore", scores);
        Label("FinalScore", scores);
        Button restart = Add<Button>("Restart", end);
        restart.gameObject.AddComponent<StartButton>().startButton = restart;
        Hidden(Label("NewBest", end, "New best!"));
        // The end screen sets these back to half size when it stops their pulse.
        Add<Button>("SkinsButton", end).transform.localScale = new Vector3(0.5f, 0.5f, 1);
        Add<Button>("BossesButton", end).transform.localScale = new Vector3(0.5f, 0.5f, 1);

        BlackListInterface bosses = Add<Image>("BossList", end).gameObject.AddComponent<BlackListInterface>();
        bosses.fullSprite = Art("slotFull");
        bosses.emptySprite = Art("slotEmpty");
        Label("BossListTitle", bosses.transform, "Black list");
        Label("BossListHint", bosses.transform, "Beat three bosses");
        Label("BossListReward", bosses.transform, "for a new arrow");
        Add<Button>("CloseBossList", bosses.transform);
        Add<Button>("Gift", bosses.transform);
        Transform bossSlots = Make("BossSlots", bosses.transform).transform;
        // Three slots, each holding its image, name and a hidden Cut in that order.
        for (int i = 0; i < 3; i++)
        {
            Transform slot = Add<Image>("BossSlot" + i, bossSlots).transform;
            Add<Image>("BossImage" + i, slot);
            Label("BossName" + i, slot);
            Hidden(Make("Cut" + i, slot));
        }
        Hidden(bosses);

        SkinsInterface skins = Make("Skins", end).AddComponent<SkinsInterface>();
        skins.rectFull = Art("rectFull");
        skins.rectEmpty = Art("rectEmpty");
        Add<Button>("CloseSkins", skins.transform);
        Add<Button>("BuySkin", skins.transform);
        Label("SkinsTitle", skins.transform, "Arrows");
        Transform skinSlots = Make("SkinSlots", skins.transform).transform;
        // One SkinSlot per skin, each holding its SkinImage as its only child.
        for (int i = 0; i < SkinCount; i++)
        {
            Add<Image>("SkinImage" + i, Add<Image>("SkinSlot" + i, skinSlots).transform);
        }
        skins.goldText = Label("SkinsGold", skins.transform);
        Hidden(skins);
        return end.gameObject;
    }

    /// <summary>The plain face with its rim, and on child 0 the anchors and gold it may show.</summary>
    static GameObject WheelPrefab()
    {
        GameObject wheel = Make("Wheel");
        wheel.AddComponent<SpriteRenderer>().sprite = Art("wheel");
        wheel.AddComponent<CircleCollider2D>().radius = 1.5f;
        // Items must stay the wheel's first child and the root must stay named Wheel: Arrow reacts
        // only to colliders whose parent is child 0 of an object named Wheel, and it parents stuck
        // arrows there.
        Transform items = Make("Items", wheel.transform).transform;
        // Even i gives anchors at radius 1.8 and odd i gives gold at 2.2, both outside the rim's
        // 1.5; i 0 lands at (0, -1.8) and i 1 at about (1.56, -1.56).
        for (int i = 0; i < 8; i++)
        {
            bool gold = i % 2 == 1;
            float angle = i * MathF.PI / 4, radius = gold ? 2.2f : 1.8f;
            // Arrow compares the name with "gold"; any other item it hits ends the run.
            GameObject item = Make(gold ? "gold" : "anchor", items, radius * MathF.Sin(angle), -radius * MathF.Cos(angle));
            item.AddComponent<SpriteRenderer>().sprite = Art(item.name);
            item.AddComponent<CircleCollider2D>().radius = gold ? 0.25f : 0.3f;
        }
        Host.Prefab(wheel);
        return wheel;
    }

    /// <summary>The collider sits at the tip; the prefab's y is the bottom of the stack.</summary>
    static GameObject ArrowPrefab()
    {
        GameObject arrow = Make("Arrow", null, 0, -4);
        arrow.AddComponent<Arrow>();
        // Radius 0.3 at offset 0.4 covers y 0.1 to 0.7 above the arrow's origin.
        CircleCollider2D tip = arrow.AddComponent<CircleCollider2D>();
        tip.radius = 0.3f;
        tip.offset = new Vector2(0, 0.4f);
        // HitEffect is switched off before its particle children are added, and it stays child 0,
        // ahead of Sprite.
        Transform hit = Hidden(Make("HitEffect", arrow.transform)).transform;
        Add<ParticleSystem>("Sparks", hit);
        Add<ParticleSystem>("Splinters", hit);
        Add<SpriteRenderer>("Sprite", arrow.transform);
        Host.Prefab(arrow);
        return arrow;
    }

    /// <summary>
    /// Turns each tuple into a Movement in the same order.
    /// </summary>
    static MovementRotine Rotine(int minLevel, int maxLevel, params (int amount, float duration, float delay)[] steps) => new MovementRotine
    {
        minLevel = minLevel,
        maxLevel = maxLevel,
        movements = steps.Select(s => new Movement { amount = s.amount, duration = s.duration, delay = s.delay }).ToArray(),
    };

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the next line's x and y are relative to the parent, or to
        // the world when parent is null; z is always 0.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent).AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Switches off the component's GameObject, or the GameObject itself; a null part, or an Object
    /// that is neither, throws a NullReferenceException.
    /// </summary>
    static T Hidden<T>(T part) where T : UnityEngine.Object
    {
        ((part as Component)?.gameObject ?? part as GameObject).SetActive(false);
        return part;
    }

    /// <summary>
    /// A blank sprite that carries only its name, which Program prints for the wheel.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Names run prefix plus index, so Arts("win", 2) gives win0 and win1.
    /// </summary>
    static List<Sprite> Arts(string prefix, int count) => Enumerable.Range(0, count).Select(i => Art(prefix + i)).ToList();
}
