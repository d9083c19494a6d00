// Stand-in for the Unity engine, not Unity itself: the frame, time, input, camera, scenes and the
// components the scripts use. Sound and rendering are not rebuilt: AudioSource records what it was
// asked to play and ParticleSystem whether it emits, so the host can show both.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // the player loop: the host runs one frame at a time
    public static class PlayerLoop
    {
        internal static List<GameObject> toDestroy = new List<GameObject>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Start for what has not started, then the host's input events (buttons), the 2D triggers,
        // Update, and last the frame's Destroys
        public static void Frame(float dt, Action events = null)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Send("Start", null);
                }
            }
            if (events != null)
            {
                Call(events);
            }
            Triggers();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    b.Send("Update", null);
                }
            }
            foreach (GameObject g in toDestroy.ToArray())
            {
                g.DestroyNow();
            }
            toDestroy.Clear();
        }

        // each overlapping pair of enabled colliders gets OnTriggerStay2D on both objects, and a pair
        // that no longer overlaps gets OnTriggerExit2D once
        static void Triggers()
        {
            List<Collider2D> colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                    {
                        now.Add((colliders[i], colliders[j]));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in now)
            {
                a.gameObject.Send("OnTriggerStay2D", b);
                b.gameObject.Send("OnTriggerStay2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in touching.Where(pair => !now.Contains(pair)))
            {
                if (!a.gameObject.destroyed)
                {
                    a.gameObject.Send("OnTriggerExit2D", b);
                }
                if (!b.gameObject.destroyed)
                {
                    b.gameObject.Send("OnTriggerExit2D", a);
                }
            }
            touching = now;
        }

        // an exception in a script is logged and the game goes on, as in Unity
        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e.InnerException ?? e);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public enum KeyCode { A, D }

    // the host sets the held keys and the pointer
    public static class Input
    {
        public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return keysHeld.Contains(key);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    // an orthographic camera on a 1920 x 1080 screen
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public int pixelWidth => 1920;

        public int pixelHeight => 1080;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize / (pixelHeight / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - pixelWidth / 2f) * unit, c.y + (p.y - pixelHeight / 2f) * unit, c.z + p.z);
        }
    }

    // an axis-aligned box of size times the world scale, at the object's world position
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            Vector3 sa = transform.lossyScale, sb = other.transform.lossyScale;
            return Math.Abs(a.x - b.x) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(other.size.x * sb.x)
                && Math.Abs(a.y - b.y) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(other.size.y * sb.y);
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            played.Add(clip);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isEmitting;

        public void Play()
        {
            isEmitting = true;
        }

        public void Stop()
        {
            isEmitting = false;
        }
    }

    // placeholders: nothing is drawn or animated
    public class Animator : Behaviour
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
        public float maxValue = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // the scenes in the build, registered by the host
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        // destroys every object of the current scene and builds the one under that index
        public static void LoadScene(int index)
        {
            foreach (GameObject g in GameObject.all.Where(g => g.transform.parent == null).ToList())
            {
                g.DestroyNow();
            }
            scenes[index]();
        }
    }
}
