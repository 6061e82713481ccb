// Stand-in for the Unity engine, not the engine: the components and services the game calls. It
// renders nothing and nothing is heard; the log goes to standard error, saves to a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>An orthographic camera; the main one is the first enabled camera of the scene.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 9f / 16, nearClipPlane = 0.3f;

        public static Camera main => Host.Scene(true).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (2 * p.x - 1) * orthographicSize * aspect, at.y + (2 * p.y - 1) * orthographicSize, at.z + p.z);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        readonly TextureSheetAnimationModule sheet = new TextureSheetAnimationModule();
        public TextureSheetAnimationModule textureSheetAnimation => sheet;

        public class TextureSheetAnimationModule
        {
            readonly Dictionary<int, Sprite> sprites = new Dictionary<int, Sprite>();
            public void SetSprite(int index, Sprite sprite) => sprites[index] = sprite;
            public Sprite GetSprite(int index) => sprites.GetValueOrDefault(index);
        }
    }

    /// <summary>A blank clip of one second.</summary>
    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Keeps what a source would play and for how long; nothing is heard.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        float playingUntil = float.NegativeInfinity;

        public bool isPlaying => Time.time < playingUntil;
        public void Play() => playingUntil = loop ? float.PositiveInfinity : Time.time + (clip?.length ?? 0);
        public void PlayOneShot(AudioClip oneShot) => playingUntil = MathF.Max(playingUntil, Time.time + oneShot.length);
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Input
    {
        internal static bool tapped, down;

        /// <summary>True for the one frame after a tap.</summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
    }

    /// <summary>Kept in a file of key=value lines, read on first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        internal static string file = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "Game", "prefs");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        internal static void Use(string path)
        {
            file = path;
            values = null;
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
