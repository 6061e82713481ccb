using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// End-to-end runs driven through the host clock, taps and clicks, with saves kept in PlayerPrefs
/// between launches.
/// </summary>
public class RunTests : Play
{
    [Fact]
    public void FirstLaunchShowsLevelOneGoldAndTheTutorialHoldingTheRotation()
    {
        // A fresh launch shows the first level with seven arrows in the holder and the tutorial
        // up.
        Launch();
        Assert.Equal("Level 1", Text("World"));
        Assert.Equal("$150", Text("Gold"));
        Assert.True(Shown("Tutorial"));
        Assert.Equal(7, Host.Scene(true).Count(g => g.name == "Arrow(Clone)"));
        // The tutorial holds the pivot still: after a full second its angle is still 0.
        Host.Run(1);
        Assert.Equal(0, Game.arrowPivot.transform.eulerAngles.z);
    }

    [Fact]
    public void SavedProgressComesBackAndTestFlagsOverrideIt()
    {
        PlayerPrefs.SetInt("Highscore", 12);
        PlayerPrefs.SetInt("BossIdx", 2);
        PlayerPrefs.SetInt("Skin3", 1);
        PlayerPrefs.SetInt("currentSelectedSkin", 3);
        PlayerPrefs.SetInt("NeedTutorial", 1);
        PlayerPrefs.SetInt("currentGold", 300);
        Launch();
        Assert.Equal("12", Text("Best"));
        Assert.Equal("$300", Text("Gold"));
        Assert.Equal(2, Game.currentBossIdx);
        // Six skins, keyed 0 to 5: skin 0 is unlocked without any save, and skin 3 comes from
        // "Skin3".
        Assert.Equal(new[] { true, false, false, true, false, false }, Game.getUnlockedSkins().OrderBy(p => p.Key).Select(p => p.Value));
        Assert.Equal(3, Game.getCurrentSelectedSkin());
        // With "NeedTutorial" at 1 the tutorial still stays hidden here.
        Assert.False(Shown("Tutorial"));

        // testMoney changes only the gold shown; the saved "currentGold" stays 300.
        Launch(game => game.testMoney = 999);
        Assert.Equal("$999", Text("Gold"));
        Assert.Equal(300, PlayerPrefs.GetInt("currentGold"));

        // deleteSaveData wipes the saves, so the first-launch values come back.
        Launch(game => game.deleteSaveData = true);
        Assert.Equal("0", Text("Best"));
        Assert.Equal("$150", Text("Gold"));
        Assert.True(Shown("Tutorial"));
    }

    [Fact]
    public void TapThrowsTheArrowThatSticksScoresAndLoadsTheNext()
    {
        Launch();
        // The first throw ends the tutorial and starts the pivot turning, as the check on its
        // angle shows.
        Throw();
        Assert.Equal("1", Text("Score"));
        Assert.Equal(1, PlayerPrefs.GetInt("Highscore"));
        Assert.False(Shown("Tutorial"));
        Assert.Single(Wheel.transform.GetChild(0).GetComponentsInChildren<Arrow>());
        Assert.True(SoundMananger.instance.sounds[10].source.isPlaying);
        Transform next = Game.arrowPivot.transform.GetChild(0);
        // The next arrow waits at local y -3.4 under the pivot.
        Assert.Equal(-3.4f, next.localPosition.y, 3);
        Assert.NotEqual(0, Game.arrowPivot.transform.eulerAngles.z);

        // A slow arrow and the next one land within the wheel's 0.12 s pulse: it ends at its own size.
        next.GetComponent<Arrow>().speed = 3;
        Throw(0.38f);
        Throw(0.5f);
        Assert.Equal(1f, Wheel.transform.localScale.x, 3);
    }

    [Fact]
    public void StickingEveryArrowClearsTheLevelAndPansToTheNextWheel()
    {
        Launch();
        // The first level has seven arrows to stick.
        for (int i = 0; i < 7; i++)
        {
            // The sixth, slow, is still in the air when the last is thrown: the level clears once.
            if (i == 5)
            {
                Game.arrowPivot.transform.GetChild(0).GetComponent<Arrow>().speed = 3;
            }
            Throw(i == 5 ? 0.38f : 0.6f);
        }
        Assert.Equal("Level 2", Text("World"));
        // The level banner is fully opaque at the moment the level changes.
        Assert.Equal(1f, GameObject.Find("Level2").GetComponent<Image>().color.a, 3);
        // After 3 s the camera and the wheel have moved 10 units along x, and the next level holds
        // eight arrows.
        Host.Run(3);
        Assert.Equal(10, Camera.main.transform.position.x, 3);
        Assert.Equal(10, Wheel.transform.position.x, 3);
        Assert.Equal(8, Host.Scene(true).Count(g => g.name == "Arrow(Clone)"));
        Assert.Equal(0, PlayerPrefs.GetInt("NeedTutorial"));
    }

    [Fact]
    public void BeatingTheBossWrapsAndSavesTheBossIndexAndTheWorldRecord()
    {
        PlayerPrefs.SetInt("BossIdx", 5);
        // autoBoss makes this level a boss and autoWin lets one arrow beat it.
        Launch(game => { game.autoBoss = true; game.autoWin = true; });
        Assert.Equal("Boss:\nTin Crown", Text("World"));
        Assert.Equal("boss5", Face);
        Assert.Equal(1, PlayerPrefs.GetInt("NeedTutorial"));
        Host.Run(1);
        Assert.Equal("Tin Crown", Text("IntroName"));
        Host.Run(2);
        Throw(2);
        Assert.Equal("Level 6", Text("World"));
        Assert.Equal("Tin Crown", Text("DefeatedName"));
        // Boss index 5 wraps back to 0 once it is beaten.
        Assert.Equal(0, PlayerPrefs.GetInt("BossIdx", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("WorldRecord"));
    }

    [Fact]
    public void ArrowIntoAStuckArrowEndsTheRunAndShowsTheEndScreen()
    {
        PlayerPrefs.SetInt("FirstTimeplay", 1);
        var log = new StringWriter();
        // The analytics score is written to standard error, so it is read back from this writer.
        Console.SetError(log);
        Launch();
        // Two arrows thrown 0.1 s apart: the second hits the first.
        Throw(0.1f);
        Assert.True(SoundMananger.instance.sounds[4].source.isPlaying);
        Throw(0.1f);
        Assert.Equal("face6", Face);
        Assert.True(Shown("Flash"));
        Host.Run(1.9f);
        Assert.Equal("face7", Face);
        Assert.Equal(("1", "1"), (Text("BestScore"), Text("FinalScore")));
        Assert.True(Shown("NewBest"));
        Assert.Contains("Analytics Score: 1", log.ToString());
        // A tap on the end screen throws nothing: the waiting arrow stays at -3.4 and the score
        // stays 1.
        Throw();
        Assert.Equal(-3.4f, Game.arrowPivot.transform.GetChild(0).localPosition.y, 3);
        Assert.Equal("1", Text("Score"));
    }

    [Fact]
    public void ArrowThroughGoldAddsGoldAndFliesOn()
    {
        Launch();
        Transform gold = Wheel.transform.GetChild(0).GetChild(1);
        // The pickup is moved to y -2.2, onto the arrow's path, and shown.
        gold.localPosition = new Vector3(0, -2.2f);
        gold.gameObject.SetActive(true);
        Throw(0.15f);
        // The leading "$" is cut off before parsing.
        int gained = int.Parse(Text("Gold")[1..]) - 150;
        Assert.InRange(gained, Game.minGold, Game.maxGold);
        Assert.Equal("$" + (150 + gained), Text("Gold"));
        Assert.Equal(150 + gained, PlayerPrefs.GetInt("currentGold"));
        Assert.Equal("face8", Face);
        // The arrow takes the gold, hides it, and still sticks and scores.
        Assert.False(gold.gameObject.activeSelf);
        Assert.Equal("1", Text("Score"));
    }
}

public class EndScreenTests : Play
{
    [Fact]
    public void SkinsAreBoughtFor200GoldSelectedAndRefusedWhenGoldRunsShort()
    {
        Launch(game => game.testMoney = 450);
        Die();
        Transform skinsButton = GameObject.Find("SkinsButton").transform;
        float widest = 0;
        // Over 90 frames the skins button grows past 0.55 scale at least once.
        for (int i = 0; i < 90; i++)
        {
            Host.Frame(Host.FrameTime);
            widest = System.Math.Max(widest, skinsButton.localScale.x);
        }
        Assert.True(widest > 0.55f);
        Click("SkinsButton");
        Assert.Equal("$450", Text("SkinsGold"));
        Assert.True(Click("BuySkin"));
        int skin = Game.getCurrentSelectedSkin();
        Assert.NotEqual(0, skin);
        // One skin costs 200: 450 becomes 250, and the new skin is saved and selected.
        Assert.Equal((250, "$250", 1, skin), (int.Parse(Text("Gold")[1..]), Text("SkinsGold"), PlayerPrefs.GetInt("Skin" + skin), PlayerPrefs.GetInt("currentSelectedSkin")));
        Assert.Equal(Color.white, GameObject.Find("SkinImage" + skin).GetComponent<Image>().color);
        Assert.Equal("rectFull", GameObject.Find("SkinSlot" + skin).GetComponent<Image>().sprite.name);

        Assert.True(Click("SkinSlot0"));
        Assert.Equal((0, 0), (Game.getCurrentSelectedSkin(), PlayerPrefs.GetInt("currentSelectedSkin")));
        Assert.True(SoundMananger.instance.sounds[10].source.isPlaying);
        int locked = Enumerable.Range(1, 5).First(i => !Game.getUnlockedSkins()[i]);
        Assert.Equal(Color.black, GameObject.Find("SkinImage" + locked).GetComponent<Image>().color);
        // A locked skin is drawn black and its slot has no button, so it cannot be picked.
        Assert.Null(GameObject.Find("SkinSlot" + locked).GetComponent<Button>());

        Assert.True(Click("BuySkin"));
        // 250 - 200 leaves 50, less than the 200 price, so the third purchase is refused.
        Assert.False(Click("BuySkin"));
        Assert.Equal(50, int.Parse(Text("Gold")[1..]));
        // Skin 0 plus the two bought ones.
        Assert.Equal(3, Game.getUnlockedSkins().Count(p => p.Value));
    }

    [Fact]
    public void BossListMarksBeatenBossesAndGiftsASkinForAFinishedGroup()
    {
        // Index 4 means bosses 0 to 3 are beaten, which completes the first group of three.
        PlayerPrefs.SetInt("BossIdx", 4);
        Launch();
        Die();
        Click("BossesButton");
        Host.Run(2);
        Assert.Equal(new[] { "Rusty Gear", "Iron Eye", "Red Baron" }, Enumerable.Range(0, 3).Select(i => Text("BossName" + i)));
        Assert.All(Enumerable.Range(0, 3), i => Assert.True(Shown("Cut" + i)));
        Assert.True(Click("Gift"));
        Assert.True(Shown("Skins"));
        Assert.Equal(2, Game.getUnlockedSkins().Count(p => p.Value));
        Assert.Equal(1, PlayerPrefs.GetInt("lastSessionGift"));

        Click("CloseSkins");
        Assert.Equal("???", Text("BossName1"));
        Host.Run(2);
        // The second group: boss 3 is beaten, boss 4 is named but not yet beaten, and boss 5 is
        // unknown.
        Assert.Equal(new[] { "Old Oak", "Stormcloud", "???" }, Enumerable.Range(0, 3).Select(i => Text("BossName" + i)));
        Assert.Equal(new[] { true, false, false }, Enumerable.Range(0, 3).Select(i => Shown("Cut" + i)));
        // This group is not finished, so it has no gift to give.
        Assert.False(Click("Gift"));
    }

    [Fact]
    public void RestartBuildsTheSceneAgainKeepingTheSaves()
    {
        PlayerPrefs.SetInt("Highscore", 5);
        Launch();
        GameController first = Game;
        Die();
        Click("Restart");
        Host.Run(1);
        // Unity's overloaded == reports a destroyed object as null; Assert.Null would see a live
        // reference.
        Assert.True(first == null);
        Assert.NotSame(first, Game);
        Assert.Equal(("0", "5"), (Text("Score"), Text("Best")));
        // Restarting keeps the saved best score and shows the tutorial again.
        Assert.True(Shown("Tutorial"));
        Assert.False(Shown("EndGame"));
    }
}
