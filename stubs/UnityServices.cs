// Stand-in for the Unity engine's services and built-in components (UnityEngine,
// UnityEngine.SceneManagement, UnityEngine.Audio): time, input set by the host, screen, resources,
// PlayerPrefs kept in a file, scene loading, camera, 2D colliders, animator, particles and audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>
    /// One pointer and the keys, set by the host between frames.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;
        static bool held, down, up;
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// The button number is ignored, so every button reads the one host pointer; Unity keeps
        /// separate state for each button.
        /// </summary>
        public static bool GetMouseButton(int button) => held;
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButtonUp(int button) => up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void Press(Vector3 position)
        {
            mousePosition = position;
            held = down = true;
        }

        public static void Release()
        {
            held = false;
            up = true;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            down = up = false;
            keysDown.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;

        /// <summary>
        /// The size changes at once and fullscreen is ignored; Unity applies a resolution change
        /// when the frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool quitRequested;

        /// <summary>
        /// Only a flag is set and the program keeps running; Unity's Quit closes the built player.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class TextAsset : Object
    {
        public string text;

        public override string ToString() => this.text;
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
    }

    /// <summary>
    /// Text files under the Resources folder beside the program, art as blank placeholders, and
    /// the prefabs that the host registers by path.
    /// </summary>
    public static class Resources
    {
        public static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out Func<GameObject> factory))
            {
                return new GameObject(Path.GetFileName(path), factory);
            }
            string file = new[] { ".json", ".txt" }.Select(ext => Path.Combine(AppContext.BaseDirectory, "Resources", path + ext)).FirstOrDefault(File.Exists);
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }

        public static T Load<T>(string path) where T : Object
        {
            // Any Sprite path gives a new blank Sprite, even one with no asset behind it; Unity
            // returns null for a missing asset.
            return typeof(T) == typeof(Sprite) ? new Sprite { name = Path.GetFileName(path) } as T : Load(path) as T;
        }
    }

    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.json";
        static Dictionary<string, string> data;

        /// <summary>
        /// The file that holds the saved values; setting it drops what was read from the last one.
        /// </summary>
        public static string path
        {
            get => file;
            set
            {
                file = value;
                data = null;
            }
        }

        static Dictionary<string, string> Data => data ??= File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            Data[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(Data));
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;
        public bool allowSceneActivation = true;
        public bool isDone;
        public float progress;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Returns whichever Camera FindObjectOfType gives, with no check of the MainCamera tag
        /// that Unity's Camera.main requires.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>
        /// Orthographic: the screen's height spans twice orthographicSize around the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = this.orthographicSize * 2f / Screen.height;
            Vector3 c = this.transform.position;
            return new Vector3(c.x + (position.x - Screen.width / 2f) * unit, c.y + (position.y - Screen.height / 2f) * unit, c.z + position.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// Rotation is ignored, so the box stays axis-aligned; Unity's BoxCollider2D turns with its
        /// transform.
        /// </summary>
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 scale = this.transform.lossyScale;
            Vector3 center = this.transform.position + Vector3.Scale(scale, this.offset);
            return Mathf.Abs(point.x - center.x) <= Mathf.Abs(this.size.x * scale.x) / 2 && Mathf.Abs(point.y - center.y) <= Mathf.Abs(this.size.y * scale.y) / 2;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// The collider under the point; of overlapping ones, the one made last.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return GameObject.all.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider2D>()).LastOrDefault(c => c.enabled && c.OverlapPoint(point));
        }
    }

    /// <summary>
    /// Plays named states; the host may give it clip events (state, time, method, argument) that
    /// it calls on its object's scripts as the state's time passes them.
    /// </summary>
    public class Animator : Behaviour
    {
        public List<(string state, float time, string method, object argument)> events = new List<(string, float, string, object)>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state;
        float stateTime;

        public void Play(string stateName)
        {
            this.state = stateName;
            this.stateTime = 0;
        }

        public void SetBool(string name, bool value)
        {
            // The value is only stored and nothing here reads it; in Unity, bools drive the
            // controller's transitions.
            this.bools[name] = value;
        }

        void Update()
        {
            float last = this.stateTime;
            string playing = this.state;
            this.stateTime += Time.deltaTime;
            foreach (var e in this.events.Where(e => e.state == playing && e.time >= last && e.time < this.stateTime).ToArray())
            {
                if (this.state == playing)
                {
                    this.gameObject.SendMessage(e.method, e.argument);
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in withChildren ? this.GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                p.isPlaying = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in withChildren ? this.GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
            {
                p.isPlaying = false;
            }
        }

        /// <summary>
        /// No particles are simulated here, so there are none to clear.
        /// </summary>
        public void Clear(bool withChildren = true)
        {
        }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            this.floats[name] = value;
        }

        public float GetFloat(string name) => this.floats.TryGetValue(name, out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float time;
        public bool isPlaying;
        public AudioMixerGroup outputAudioMixerGroup;
        float delay;

        public void PlayDelayed(float delay)
        {
            this.delay = delay;
            this.time = 0;
            this.isPlaying = true;
        }

        void Update()
        {
            if (!this.isPlaying || (this.delay -= Time.deltaTime) > 0)
            {
                return;
            }
            this.time += Time.deltaTime;
            if (this.clip == null || this.time >= this.clip.length)
            {
                this.time = 0;
                this.isPlaying = this.loop;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted and true returned; Unity returns false for a parameter the mixer
        /// does not expose.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            this.values[name] = value;
            return true;
        }

        /// <summary>
        /// A parameter reads false until SetFloat has stored it; Unity reads the current value of
        /// any exposed parameter.
        /// </summary>
        public bool GetFloat(string name, out float value) => this.values.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The host gives the builder of each scene index, as the build's scene files would be.
    /// </summary>
    public static class SceneManager
    {
        public static Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        static List<AsyncOperation> loads = new List<AsyncOperation>();

        public static void LoadScene(int sceneBuildIndex)
        {
            loads.Add(new AsyncOperation { sceneIndex = sceneBuildIndex });
        }

        /// <summary>
        /// Loading stops at 0.9 until allowSceneActivation is set, as in Unity.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation op = new AsyncOperation { sceneIndex = sceneBuildIndex, progress = 0.9f };
            loads.Add(op);
            return op;
        }

        internal static void LoadPending()
        {
            AsyncOperation op = loads.FirstOrDefault(o => o.allowSceneActivation);
            if (op == null)
            {
                return;
            }
            loads.Clear();
            foreach (GameObject go in GameObject.all.Where(go => go.transform.parent == null).ToArray())
            {
                go.DestroyNow();
            }
            Host.Build(() =>
            {
                sceneBuilders[op.sceneIndex]();
                return null;
            });
            op.progress = 1f;
            op.isDone = true;
        }
    }
}
