// Stand-in for the Unity engine's player loop, time, touch input, screen and quality settings.
// Engine is the host's: it plays the engine's part, one frame per Step. Not Unity.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<(MonoBehaviour script, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>One frame: Start, FixedUpdate, triggers, Update, due Invokes, then Destroy and scene loads.</summary>
        public static void Step(float deltaTime)
        {
            // Every Step calls FixedUpdate once with this deltaTime. Unity instead runs
            // FixedUpdate on its own fixed step, zero or more times per frame, and there
            // Time.deltaTime reads that fixed step.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour script in Scripts())
            {
                // Step never sends Awake or OnEnable, which Unity calls before Start, so here
                // Start is the only set-up message a script gets.
                if (!script.started && script.enabled && script.gameObject.active)
                {
                    script.started = true;
                    Call(script, "Start", null);
                }
            }
            foreach (MonoBehaviour script in Scripts()) Send(script, "FixedUpdate", null);
            Triggers();
            foreach (MonoBehaviour script in Scripts()) Send(script, "Update", null);
            foreach (var invoke in invokes.ToArray())
            {
                if (Time.time < invoke.at || !invokes.Remove(invoke)) continue;
                if (!invoke.script.gameObject.destroyed) Call(invoke.script, invoke.method, null);
            }
            foreach (GameObject gameObj in toDestroy.ToArray()) Remove(gameObj);
            toDestroy.Clear();
            if (SceneManager.toLoad != null)
            {
                foreach (GameObject gameObj in objects.ToArray()) Remove(gameObj);
                invokes.Clear();
                touching.Clear();
                SceneManager.Loaded();
            }
        }

        /// <summary>Host, for tests: empties the scene, sets time, touches and the active scene back, and drops the sceneLoaded handlers.</summary>
        public static void Reset()
        {
            objects.Clear();
            toDestroy.Clear();
            invokes.Clear();
            touching.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Input.SetTouches();
            SceneManager.Reset();
        }

        private static List<MonoBehaviour> Scripts()
        {
            var scripts = new List<MonoBehaviour>();
            foreach (GameObject obj in objects)
                foreach (Component component in obj.components)
                    if (component is MonoBehaviour script) scripts.Add(script);
            return scripts;
        }

        private static void Call(MonoBehaviour script, string method, object argument)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null) info.Invoke(script, info.GetParameters().Length == 0 ? null : new[] { argument });
        }

        /// <summary>A message reaches a started, enabled behaviour of an active object.</summary>
        private static void Send(MonoBehaviour script, string method, object argument)
        {
            if (script.started && script.enabled && script.gameObject.active) Call(script, method, argument);
        }

        private static void Send(GameObject obj, string method, Collider other)
        {
            foreach (Component component in obj.components.ToArray())
                if (component is MonoBehaviour script) Send(script, method, other);
        }

        private static void Remove(GameObject obj)
        {
            if (obj.destroyed) return;
            Send(obj, "OnDestroy", null);
            foreach (Transform child in obj.transform.children.ToArray()) Remove(child.gameObject);
            obj.destroyed = true;
            objects.Remove(obj);
            obj.transform.parent?.children.Remove(obj.transform);
        }

        /// <summary>
        /// The stub's Collider has no isTrigger, so every overlapping pair with a Rigidbody on at
        /// least one side gets OnTrigger messages. Unity sends these only when one of the two
        /// colliders is a trigger, and sends OnCollision messages otherwise.
        /// </summary>
        private static void Triggers()
        {
            var colliders = new List<Collider>();
            foreach (GameObject obj in objects)
                foreach (Component component in obj.components)
                    if (component is Collider collider && collider.enabled && obj.active) colliders.Add(collider);
            var now = new HashSet<(Collider, Collider)>();
            foreach (Collider a in colliders)
            {
                if (a.GetComponent<Rigidbody>() == null) continue;
                foreach (Collider b in colliders)
                    if (b.gameObject != a.gameObject && Overlap(a, b)) now.Add(a.id < b.id ? (a, b) : (b, a));
            }
            foreach (var pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(pair.Item1.gameObject, message, pair.Item2);
                Send(pair.Item2.gameObject, message, pair.Item1);
            }
            foreach (var pair in touching)
            {
                if (now.Contains(pair)) continue;
                Send(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
                Send(pair.Item2.gameObject, "OnTriggerExit", pair.Item1);
            }
            touching = now;
        }

        private static bool Overlap(Collider a, Collider b)
        {
            a.Box(out Vector3 aMin, out Vector3 aMax);
            b.Box(out Vector3 bMin, out Vector3 bMax);
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        private static Vector2[] touches = new Vector2[0];

        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index)
        {
            return new Touch { position = touches[index] };
        }

        /// <summary>A phone has no keyboard, so every axis is 0.</summary>
        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        /// <summary>Host: the fingers on the screen, until set again.</summary>
        public static void SetTouches(params Vector2[] screenPoints)
        {
            touches = screenPoints;
        }
    }

    public enum ShadowQuality { Disable, All }

    public static class QualitySettings
    {
        public static ShadowQuality shadows = ShadowQuality.All;
    }
}
