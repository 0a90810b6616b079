// Stand-in for the Unity engine (UnityEngine): the members that the game's scripts call, plus the
// frame loop (Engine) that a host drives. No rendering and no real sound: objects, components,
// messages, coroutines, invokes, time, input, PlayerPrefs and Resources work on live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o)
        {
            return (object) o != null && !o.destroyed;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public static void Destroy(Object obj, float t)
        {
            // When due, Frame marks the target destroyed but takes only a GameObject out of the
            // scene. A destroyed component stays in its object's list, so GetComponent still
            // returns it, unlike Unity.
            Engine.destroys.Add((obj, Time.time + t));
        }

        /// <summary>
        /// This is empty because LoadLevel here destroys no object, so every object survives
        /// already; in Unity, objects not passed here are destroyed when a level loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            AddComponent(typeof(Transform));
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name);
        }

        public Component AddComponent(Type type)
        {
            // Unity calls Awake inside AddComponent, but here Awake and Start wait for the next
            // Engine.Frame, so fields set right after AddComponent are in place before Awake reads
            // them.
            Component component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToList())
            {
                received |= Engine.Message(c, methodName);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }

        public Transform transform { get { return (Transform) GetComponent(typeof(Transform)); } }
        public Renderer renderer { get { return (Renderer) GetComponent(typeof(Renderer)); } }
        public Animation animation { get { return (Animation) GetComponent(typeof(Animation)); } }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public AudioSource audio { get { return (AudioSource) gameObject.GetComponent(typeof(AudioSource)); } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        public void StartCoroutine_Auto(IEnumerator routine)
        {
            Engine.Step(new Engine.Routine { owner = this, body = routine });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    /// <summary>The host's side of the engine: a fresh start, one frame, a key held for one frame.</summary>
    public static class Engine
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object target, float due)> destroys = new List<(Object, float)>();
        internal static List<Routine> routines = new List<Routine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static HashSet<string> keys = new HashSet<string>();
        internal static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float rate;
        }

        public static void Reset(string level)
        {
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            invokes.Clear();
            keys.Clear();
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            QualitySettings.level = 0;
            SystemInfo.deviceModel = "Stand-in device";
            SystemInfo.supportsShadows = true;
            Application.loadedLevelName = level;
            PlayerPrefs.values.Clear();
            Advertisement.availableCount = 0;
            ChartboostAndroid.Reset();
            AmazonIAP.Reset();
            PlayGameServices.Reset();
        }

        public static void Press(string key)
        {
            keys.Add(key.ToLower());
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += 1 / 60f;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.awake))
            {
                b.awake = true;
                foreach (FieldInfo field in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (field.FieldType.IsArray && field.GetValue(b) == null)
                    {
                        field.SetValue(b, System.Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    }
                }
                Message(b, "Awake");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started && b.enabled && b))
            {
                b.started = true;
                Message(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b.started && b.enabled && b))
            {
                Message(b, "Update");
            }
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                i.due += i.rate;
                Message(i.owner, i.method);
            }
            foreach (Routine r in routines.Where(r => r.frame < frame && r.resumeAt <= Time.time).ToList())
            {
                routines.Remove(r);
                Step(r);
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                d.target.destroyed = true;
                objects.Remove(d.target as GameObject);
            }
            keys.Clear();
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        }

        /// <summary>Calls a message that a component may or may not have, as the engine does; true when it had it.</summary>
        internal static bool Message(Component target, string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethods(Any).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method != null && method.Invoke(target, args) is IEnumerator routine && target is MonoBehaviour owner)
            {
                owner.StartCoroutine_Auto(routine);
            }
            return method != null;
        }

        internal static void Step(Routine r)
        {
            if (!r.owner || !r.body.MoveNext())
            {
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            // Anything yielded other than WaitForSeconds, a nested IEnumerator included, waits
            // just one frame, whereas Unity runs a yielded IEnumerator to its end before resuming.
            r.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
            r.frame = frame;
            routines.Add(r);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
    }

    public struct Vector3
    {
        public float x, y, z;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material
    {
        public Texture2D mainTexture;
    }

    public class Texture2D : Object
    {
    }

    public class Animation : Component
    {
        private string playing;

        public void CrossFade(string animation, float fadeLength)
        {
            // The switch is instant and IsPlaying stays true until another CrossFade, whereas in
            // Unity it turns false when a clip that does not loop ends.
            playing = animation;
        }

        public bool IsPlaying(string animation)
        {
            return playing == animation;
        }
    }

    public enum RenderingPath { VertexLit, Forward }

    public class Camera : Behaviour
    {
        public RenderingPath renderingPath = RenderingPath.Forward;
        /// <summary>
        /// This returns the first Camera found, whatever its tag; Unity's Camera.main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return (Camera) FindObjectOfType(typeof(Camera)); } }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying;

        public void Play()
        {
            // No clip is needed and isPlaying stays true until Stop, while Unity clears it when
            // the clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool isEditor;
        public static string loadedLevelName { get; internal set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OPEN URL: " + url);
        }

        /// <summary>No scene files here: the objects stay, and every level counts as index 0.</summary>
        public static void LoadLevel(string level)
        {
            // The level changes at once and OnLevelWasLoaded runs inside this call, so code after
            // LoadLevel already sees the new level; Unity loads it in the next frame.
            loadedLevelName = level;
            foreach (MonoBehaviour b in Engine.Behaviours())
            {
                Engine.Message(b, "OnLevelWasLoaded", 0);
            }
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "Stand-in device";
        public static bool supportsShadows = true;
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
        public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720 } };

        /// <summary>
        /// fullscreen is ignored.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    /// <summary>Kept in memory; a host saves them to a file and reads them back, as a phone keeps them.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values = new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Unity's Save takes no path and writes to the platform's store, but here values reach a
        /// tab-separated file only when the host calls Save and Load.
        /// </summary>
        public static void Save(string path)
        {
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static void Load(string path)
        {
            if (File.Exists(path))
            {
                foreach (string[] p in File.ReadAllLines(path).Select(l => l.Split('\t', 2)))
                {
                    values[p[0]] = p[1];
                }
            }
        }
    }

    /// <summary>Time moves only with the host's frames, at 60 a second.</summary>
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float realtimeSinceStartup;
        public static float timeScale = 1;
    }

    /// <summary>Finds name.png (a Texture2D) or name.wav (an AudioClip) in Resources/ beside the program.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance = null)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            Object found = null;
            if (File.Exists(Path.Combine(folder, path + ".png")))
            {
                found = new Texture2D();
            }
            else if (File.Exists(Path.Combine(folder, path + ".wav")))
            {
                // The canonical WAV header holds the byte rate at 28 and the data size at 40.
                byte[] wav = File.ReadAllBytes(Path.Combine(folder, path + ".wav"));
                found = new AudioClip { length = BitConverter.ToInt32(wav, 40) / (float) BitConverter.ToInt32(wav, 28) };
            }
            if (found == null || (systemTypeInstance != null && !systemTypeInstance.IsInstanceOfType(found)))
            {
                return null;
            }
            found.name = path;
            return found;
        }
    }

    public enum KeyCode { Pause, JoystickButton1, JoystickButton6, JoystickButton7 }

    public static class Input
    {
        /// <summary>
        /// An unknown name simply gives false here, whereas Unity throws an ArgumentException for a
        /// key name it does not know.
        /// </summary>
        public static bool GetKeyDown(string name)
        {
            return Engine.keys.Contains(name);
        }

        /// <summary>Key codes read as Unity's key names: JoystickButton7 is "joystick button 7".</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(Regex.Replace(key.ToString(), "(?<=.)([A-Z]|(?<![0-9])[0-9])", " $1").ToLower());
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return MathF.Round(f);
        }

        public static float Clamp(float value, float min, float max)
        {
            // Math.Clamp throws ArgumentException when min exceeds max, whereas Unity's
            // Mathf.Clamp never throws.
            return Math.Clamp(value, min, max);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>Game Center's sign-in stand-in: signs in at once and reports each call.</summary>
    public static class Social
    {
        public static LocalUser localUser = new LocalUser();

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Game Center: leaderboards shown");
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Game Center: " + achievementID + " at " + progress + "%");
            callback(true);
        }
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("Game Center: signed in");
            callback(true);
        }
    }
}
