/*
 * Checks single game parts on their own: sounds, timed panels, level-picked rotation routines,
 * exploded fragments, polygon and segment measures, and single-instance components. Each test gets
 * a fresh host and save file from the Play base, and only the first two load scene 0 through
 * Launch. Time moves only through Host.Run and Host.Frame, and the waits add up, so each assert
 * sits at a fixed point on the timeline. Part and Rotine build the bare objects and one-step
 * routines that the later tests wire by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Delaunay.Geo;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class PartsTests : Play
{
    [Fact]
    public void SoundsPlayByNameAndIndexAndLoop()
    {
        Launch();
        SoundMananger sounds = SoundMananger.instance;
        Host.Run(2);
        sounds.Play("Woosh", 1.5f);
        sounds.Play("ArrowStack", 0.5f, true);
        sounds.Play(12);
        Sound loop = sounds.PlayLoop("WheelBreak", 2f);
        // Indexes 0 and 1 are expected to be Woosh and ArrowStack. The first pitch is read from
        // the playing source, the second from the Sound entry itself.
        Assert.Equal((true, 1.5f, true, 0.5f), (sounds.sounds[0].source.isPlaying, sounds.sounds[0].source.pitch, sounds.sounds[1].source.isPlaying, sounds.sounds[1].pitch));
        Assert.True(sounds.sounds[12].source.isPlaying);
        // PlayLoop returns the entry it started, expected at index 5.
        Assert.Same(sounds.sounds[5], loop);
        Host.Run(2);
        // At 4 s the looped sound still plays at its pitch, while Woosh has stopped.
        Assert.Equal((true, 2f, false), (loop.source.isPlaying, loop.source.pitch, sounds.sounds[0].source.isPlaying));
    }

    [Fact]
    public void PanelsShowThenHideAtTheEndOfTheirTimeline()
    {
        Launch();
        Game.bossIntroAnim.play();
        Game.bossDefeatedAnim.play();
        GameObject panel = new GameObject("Precision");
        panel.AddComponent<Image>();
        PrecisionShotsAnimation shot = panel.AddComponent<PrecisionShotsAnimation>();
        (shot.greenArrow, shot.redArrow, shot.text) = (Part<Image>("Green"), Part<Image>("Red"), Part<Text>("Shot"));
        shot.openSprite = new Sprite();
        shot.fitSpot = Part<Transform>("Spot");
        shot.fitSpot.position = new Vector3(4, 0);
        shot.play();
        // At 1.2 s both boss panels show the boss name and their parts. The green arrow has taken
        // openSprite, and the red arrow has reached fitSpot's x of 4, within three decimals.
        Host.Run(1.2f);
        Assert.Equal(("Rusty Gear", "Rusty Gear"), (Text("IntroName"), Text("DefeatedName")));
        Assert.True(Shown("IntroImage") && Shown("DefeatedText"));
        Assert.Same(shot.openSprite, shot.greenArrow.sprite);
        Assert.Equal(4, shot.redArrow.transform.position.x, 3);
        // By 1.7 s the precision panel and its green arrow are off, yet both boss panels still
        // show; by 2.7 s they are gone too.
        Host.Run(0.5f);
        Assert.False(panel.activeSelf || shot.greenArrow.gameObject.activeSelf);
        Assert.True(Shown("BossIntro") && Shown("BossDefeated"));
        Host.Run(1);
        Assert.False(Shown("BossIntro") || Shown("BossDefeated"));
    }

    [Fact]
    public void RoutinesKeepToTheirLevelsAndAddToTheAngle()
    {
        MovementRotines routines = new GameObject("Routines").AddComponent<MovementRotines>();
        routines.isRelative = true;
        // With these bounds the asserts expect level 7 to pick the first routine and level 1 the
        // second.
        routines.rotines = new[] { Rotine(5, -1, 180), Rotine(-1, 2, 90) };
        Transform pivot = Part<Transform>("Pivot");
        pivot.rotation = Quaternion.Euler(0, 0, 30);
        routines.initAnimations(pivot);
        Assert.Same(routines.animations[0], routines.getAnimation(7));
        Assert.Same(routines.animations[1], routines.getAnimation(1));
        // Killing the first tween leaves only the 90° routine turning the pivot from its 30°
        // start.
        routines.animations[0].Kill();
        Host.Run(1);
        // Halfway through the 2 s movement: 30 + 45 = 75.
        Assert.Equal(75, pivot.eulerAngles.z, 1);
        Host.Run(2);
        // At 3 s the movement has run once and is halfway through again, each pass adding to the
        // angle: 30 + 90 + 45 = 165.
        Assert.Equal(165, pivot.eulerAngles.z, 1);
        // A set testRoutine overrides the level, so level 1 now gets routine 0; Launch sets it the
        // same way.
        routines.testRoutine = 0;
        Assert.Same(routines.animations[0], routines.getAnimation(1));
    }

    [Fact]
    public void ExplodedPiecesAreAllKept()
    {
        ExplodableAddon addon = new GameObject("Explodable").AddComponent<RemoveExplodedPieces>();
        var pieces = new List<GameObject> { new GameObject("a"), new GameObject("b") };
        addon.OnFragmentsGenerated(pieces);
        // allFragments is static and may hold pieces from earlier tests, so only the last two are
        // compared, in order.
        Assert.Equal(pieces, RemoveExplodedPieces.allFragments.TakeLast(2));
    }

    [Fact]
    public void PolygonsAndSegmentsMeasure()
    {
        var square = new List<Vector2> { new Vector2(0, 0), new Vector2(2, 0), new Vector2(2, 2), new Vector2(0, 2) };
        // The 2×2 square listed counterclockwise has area 4; reversed, the winding flips but the
        // area stays positive.
        Assert.Equal((4f, Winding.COUNTERCLOCKWISE), (new Polygon(square).Area(), new Polygon(square).Winding()));
        square.Reverse();
        Assert.Equal((4f, Winding.CLOCKWISE), (new Polygon(square).Area(), new Polygon(square).Winding()));
        Assert.Equal(Winding.NONE, new Polygon(new List<Vector2>()).Winding());

        var shorter = new LineSegment(new Vector2(0, 0), new Vector2(1, 0));
        var longer = new LineSegment(new Vector2(0, 0), new Vector2(0, 3));
        var segments = new List<LineSegment> { longer, shorter };
        // With lengths 1 and 3, CompareLengths sorts shortest first and CompareLengths_MAX longest
        // first; equal lengths compare as 0.
        segments.Sort(LineSegment.CompareLengths);
        Assert.Equal(new[] { shorter, longer }, segments);
        segments.Sort(LineSegment.CompareLengths_MAX);
        Assert.Equal(new[] { longer, shorter }, segments);
        Assert.Equal(0, LineSegment.CompareLengths(shorter, shorter));
    }

    [Fact]
    public void ASecondInstanceDestroysItsObject()
    {
        foreach (Type type in new[] { typeof(BlockTypes), typeof(GameDataManager), typeof(MovementRotines) })
        {
            Component first = new GameObject("First").AddComponent(type);
            GameObject second = new GameObject("Second");
            second.AddComponent(type);
            // After one frame the second copy has destroyed its object, and Unity's == reports it
            // as null. The static instance field, read by reflection, still holds the first.
            Host.Frame(Host.FrameTime);
            Assert.Same(first, type.GetField("instance").GetValue(null));
            Assert.True(second == null);
        }
    }

    /// <summary>
    /// Returns the existing Transform that every new object has, or else a freshly added T.
    /// </summary>
    static T Part<T>(string name) where T : Component
    {
        var part = new GameObject(name);
        return part.GetComponent<T>() ?? part.AddComponent<T>();
    }

    /// <summary>
    /// A single movement lasting 2 s, which sets the timing checked in the routine test.
    /// </summary>
    static MovementRotine Rotine(int minLevel, int maxLevel, int amount) => new MovementRotine
    {
        minLevel = minLevel,
        maxLevel = maxLevel,
        movements = new[] { new Movement { amount = amount, duration = 2 } },
    };
}
