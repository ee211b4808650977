// Stand-in for the Unity engine's services (UnityEngine, UnityEngine.XR): time, input, application,
// player prefs, cameras, ray casts against box colliders, renderers, textures decoded with
// StbImageSharp, JSON, HTTP downloads and the XR settings and head tracking.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using StbImageSharp;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Each frame of the host lasts 1/60 s.</summary>
        public static float deltaTime => 1f / 60;
    }

    /// <summary>Holds a coroutine until this many seconds of frames have run.</summary>
    public sealed class WaitForSeconds : System.Collections.IEnumerator
    {
        float left;

        public WaitForSeconds(float seconds)
        {
            left = seconds;
        }

        public object Current => null;
        public bool MoveNext() => (left -= Time.deltaTime) > 0;
        public void Reset() { }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int tapCount;
        public TouchPhase phase;
    }

    /// <summary>The input of one frame; the host sets it before the frame, and the frame clears it.</summary>
    public static class Input
    {
        public static bool fire;
        public static KeyCode key;
        public static int tapCount;

        public static bool GetButtonDown(string button) => fire && button == "Fire1";
        public static bool GetMouseButtonDown(int button) => fire && button == 0;
        public static bool GetKeyDown(KeyCode k) => key != KeyCode.None && key == k;
        public static int touchCount => tapCount > 0 ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch { tapCount = tapCount, phase = TouchPhase.Began };

        internal static void Clear()
        {
            fire = false;
            key = KeyCode.None;
            tapCount = 0;
        }
    }

    public static class Application
    {
        static string dataPath;
        public static int targetFrameRate;
        public static event Action quitting;

        /// <summary>A per-user folder unless the host sets another; it is made once, when set or first asked for.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "VR360Videos");
                return dataPath;
            }
            set
            {
                dataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        public static void Quit() => quitting?.Invoke();
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>Ints kept in PlayerPrefs.txt under persistentDataPath, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (path != file)
                {
                    file = path;
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save()
        {
            Dictionary<string, int> current = Values;
            File.WriteAllLines(file, current.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);

        /// <summary>The nearest active box collider, a box of its size turned with its object, on the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            foreach (GameObject g in Engine.all)
            {
                BoxCollider box = g.GetComponent<BoxCollider>();
                if (box == null || !g.activeInHierarchy) continue;
                Quaternion inverse = Quaternion.Inverse(g.transform.rotation);
                Vector3 o = inverse * (origin - g.transform.position), d = inverse * direction.normalized;
                float near = 0, far = best;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float half = box.size[i] / 2;
                    if (Math.Abs(d[i]) < 1e-6f)
                    {
                        if (Math.Abs(o[i]) > half) far = -1;
                        continue;
                    }
                    float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near > far) continue;
                best = near;
                hit = new RaycastHit { transform = g.transform };
            }
            return hit.transform != null;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Engine.all.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>The viewport here is always square, so there is no aspect to reset.</summary>
        public void ResetAspect() { }

        public Ray ViewportPointToRay(Vector3 point)
        {
            float k = (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Ray(transform.position, transform.rotation * new Vector3((point.x - 0.5f) * 2 * k, (point.y - 0.5f) * 2 * k, 1));
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial = new Material();
        Material instance;

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get => instance ??= sharedMaterial = new Material { color = sharedMaterial.color, mainTexture = sharedMaterial.mainTexture };
            set => instance = sharedMaterial = value;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Decodes a PNG or JPEG image and takes its size; false when the bytes are no image.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public static class JsonUtility
    {
        /// <summary>Null or empty text gives the default value.</summary>
        public static T FromJson<T>(string json) => string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>
    /// An HTTP download through HttpClient, so HttpClient.DefaultProxy applies; done when made. A failure
    /// or an error status leaves no bytes and sets error.
    /// </summary>
    public class WWW : IDisposable
    {
        public readonly byte[] bytes;
        public readonly string error;

        public WWW(string url)
        {
            try
            {
                using var client = new HttpClient();
                bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e.Message;
            }
        }

        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>Each download's client is released when it ends, so nothing is left to free.</summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.XR
{
    public enum XRNode { LeftEye, RightEye, CenterEye, Head }

    public static class XRSettings
    {
        public static bool enabled = true;
    }

    public static class InputTracking
    {
        public static Quaternion GetLocalRotation(XRNode node) => Engine.HeadPose;
    }
}
