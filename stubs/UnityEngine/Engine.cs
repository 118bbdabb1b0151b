// Plain stand-in for the Unity engine: the scene, the frame with its physics step, input, time and log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        // Pairs of colliders that overlapped at the last physics step.
        static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        // One frame: Start of the behaviours enabled for the first time, FixedUpdate, the physics
        // step, then Update.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = Time.fixedDeltaTime = deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour m in Behaviours())
                if (!m.started && m.enabled)
                {
                    m.started = true;
                    Call(m, "Start");
                }
            foreach (MonoBehaviour m in Behaviours().Where(m => m.started && m.enabled))
                Call(m, "FixedUpdate");
            Physics();
            foreach (MonoBehaviour m in Behaviours().Where(m => m.started && m.enabled))
                Call(m, "Update");
        }

        static MonoBehaviour[] Behaviours() => SceneManager.objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void Call(MonoBehaviour m, string method, params object[] args)
        {
            m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(m, args);
        }

        // Bodies move by velocity; circles that begin to overlap get OnTriggerEnter2D when either is a
        // trigger, else OnCollisionEnter2D with the normal from the other's centre to this one's.
        static void Physics()
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.fixedDeltaTime);
                if (body.moveTo != null)
                    body.rotation = body.moveTo.Value;
            }
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (overlapping.Contains((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, "OnTriggerEnter2D", b);
                        Send(b, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Collision2D surA = Hit(a, b), surB = Hit(b, a);
                        Send(a, "OnCollisionEnter2D", surA);
                        Send(b, "OnCollisionEnter2D", surB);
                    }
                }
            overlapping = now;
        }

        static Collision2D Hit(Collider2D self, Collider2D other)
        {
            Vector2 normal = ((Vector2)self.transform.position - other.transform.position).normalized;
            return new Collision2D { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
        }

        static void Send(Collider2D to, string message, object arg)
        {
            foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>())
                Call(m, message, arg);
        }
    }

    // Fed by the host as a keyboard would be: an axis holds its value, a pressed button is down for
    // the next frame only.
    public static class Input
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();

        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void Press(string button) { pressed.Add(button); }
        public static float GetAxis(string name) => axes.GetValueOrDefault(name);
        public static bool GetButtonDown(string name) => down.Contains(name);

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<string>();
        }
    }

    public static class Time
    {
        public static float deltaTime, fixedDeltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene builders that the host registers, by scene name.
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static string sceneName;
        internal static List<GameObject> objects = new List<GameObject>();

        public static void LoadScene(string sceneName)
        {
            objects.Clear();
            SceneManager.sceneName = sceneName;
            builders[sceneName]();
        }
    }
}
