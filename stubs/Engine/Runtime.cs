// Stand-in for the engine's (UnityEngine) services and built-in components: time, input, screen,
// application, resources, physics queries, camera, blank animation, sound, particles and WWW.
// Nothing is drawn, heard or simulated: clips end as soon as they start and bodies never move.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape, Home, F, H, L, S, V }
    public enum PlayMode { StopSameLayer, StopAll }
    public enum AnimationPlayMode { Stop, Queue, Mix }
    public enum AudioRolloffMode { Logarithmic, Linear }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime => EngineHost.FrameTime;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Touch[] touchList = new Touch[0];
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;

        public static Touch[] touches => touchList.ToArray();
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        /// <summary>
        /// GetKeyDown reads the same set as GetKey, so it stays true for as long as the key is in
        /// the set. In Unity it is true only in the frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 is ever reported down. Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1024 by 768. Unity reports the real window size.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Linux stand-in";
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability =>
            EngineHost.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static void LoadLevel(int index) { EngineHost.RequestLevel(index); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    public class Shader : Object
    {
        /// <summary>
        /// Every name gives a new shader here. Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
    }

    public class Renderer : Component
    {
        Material m_Material;
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material { name = name }); }
            set { m_Material = value; }
        }
        public bool enabled = true;
    }

    public class Collider : Component
    {
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public float mass = 1, drag, angularDrag = 0.05f, sleepVelocity;

        public void Sleep() { velocity = Vector3.zero; }

        // Gravity and forces move nothing: the host moves bodies (its `move` command).
        public void AddForce(Vector3 force) { }
    }

    public class ParticleEmitter : Component
    {
        public void Emit() { }
    }

    // Blank animation: every clip ends as soon as it starts.
    public class Animation : Behaviour
    {
        public bool isPlaying => false;
        /// <summary>
        /// Play always reports success here. Unity returns false when the named clip is missing.
        /// </summary>
        public bool Play(string animation) => true;
        public bool Play(string animation, PlayMode mode) => true;
        public bool Play(string animation, AnimationPlayMode mode) => true;
        public void Stop() { }
    }

    // Silent sound: a clip ends as soon as it starts.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public AudioRolloffMode rolloffMode;
        public bool isPlaying => false;
        public void Play() { }
        public void Stop() { }
    }

    public class AudioListener : Behaviour
    {
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        // Every active object with a Collider or a Rigidbody is a sphere of radius 0.5.
        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in EngineHost.Objects())
            {
                if (!go.activeInHierarchy || (go.Find(typeof(Collider)) == null && go.Find(typeof(Rigidbody)) == null)) continue;
                Vector3 toCentre = go.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float off = (toCentre - ray.direction * along).magnitude;
                if (off > 0.5f) continue;
                float d = along - (float)Math.Sqrt(0.25 - off * off);
                if (d < 0 || d > distance) continue;
                hits.Add(new RaycastHit { transform = go.transform, point = ray.origin + ray.direction * d, distance = d });
            }
            // Hits come sorted nearest first. Unity's RaycastAll gives them in no guaranteed
            // order.
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    // Orthographic: the screen centre is the camera's position, orthographicSize world units from
    // the centre to the top.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Transform t = transform;
            return t.position + t.right * ((p.x - Screen.width / 2f) * unit) + t.up * ((p.y - Screen.height / 2f) * unit) + t.forward * p.z;
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    // Real HTTP: the answer is waited for in the constructor; text is empty on a failure.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; private set; } = string.Empty;
        public string error { get; private set; }
        public bool isDone => true;

        public WWW(string url) { Send(() => client.GetAsync(url)); }

        public WWW(string url, WWWForm form)
        {
            Send(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields)));
        }

        void Send(Func<System.Threading.Tasks.Task<HttpResponseMessage>> request)
        {
            try
            {
                HttpResponseMessage response = request().GetAwaiter().GetResult();
                text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode) error = response.StatusCode.ToString();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Prefabs.Load(path);
    }
}
