// Stand-in for the rest of the Unity engine that the scripts call: Time, Input, PlayerPrefs (in
// memory), Resources, Debug, Application, SceneManager, Camera, AudioSource, Animator, TextMesh,
// Sprite, TextAsset and Canvas.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>0 freezes time and deltaTime; Update still runs.</summary>
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        internal static bool wasHeld;
        public static bool GetMouseButton(int button) { return Host.mouseButton; }
        public static bool GetMouseButtonDown(int button) { return Host.mouseButton && !wasHeld; }
        public static Vector3 acceleration { get { return Host.acceleration; } }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out var v) ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out var v) ? (string)v : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public static class Resources
    {
        /// <summary>What the host registered under path; a TextAsset may also be a file Resources/path.txt beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            Host.resources.TryGetValue(path, out var o);
            if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent<T>();
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!o && typeof(T) == typeof(TextAsset) && File.Exists(file)) o = new TextAsset { text = File.ReadAllText(file) };
            return o as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the ray in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a host flag here; Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() { Host.quit = true; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only flips isPlaying in this stub and produces no sound, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        /// <summary>Plays the clip from a new object at position, removed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var source = new GameObject("Clip").AddComponent<AudioSource>();
            source.transform.position = position;
            source.clip = clip;
            source.Play();
            Destroy(source.gameObject, clip.length);
        }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public GameObject[] GetRootGameObjects() { return Host.objects.Where(g => !g.transform.parent).ToArray(); }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Always 1 in this stub, whereas Unity reports how many scenes are loaded.
        /// </summary>
        public static int sceneCount { get { return 1; } }
        public static Scene GetSceneAt(int index) { return new Scene(); }
    }
}
