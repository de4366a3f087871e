// Stand-in for the Unity engine's player loop: scenes, messages, the frame loop, Invoke, plain
// physics and navigation. Written from what the game's scripts and the start call; it is not the
// engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 60;
        /// <summary>Every object of the open scene, each parent before its children.</summary>
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static bool building;
        internal static int? nextScene;
        /// <summary>Set by Application.Quit; the frame loop stops.</summary>
        public static bool quit;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        /// <summary>Keeps a built hierarchy out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static GameObject AsPrefab(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.inScene = false;
                objects.Remove(go);
            }
            return root;
        }

        /// <summary>Calls a message method by its name, as Unity does, if the script has one.</summary>
        internal static void Send(MonoBehaviour target, string message, object argument = null)
        {
            Type type = target.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method != null && !target.destroyed)
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled) Send(b, "OnEnable");
        }

        /// <summary>Sends Awake and OnEnable, or OnDisable, to the hierarchy whose activity changed.</summary>
        internal static void Activated(GameObject root, bool on)
        {
            if (building || !root.inScene) return;
            foreach (GameObject go in Tree(root).Where(go => go.activeInHierarchy == on).ToList())
            {
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (on) Wake(b);
                    else if (b.awoken && b.enabled) Send(b, "OnDisable");
                }
            }
        }

        /// <summary>Replaces the open scene with the one that SceneManager's builder makes.</summary>
        public static void OpenScene(int index)
        {
            objects.Where(go => go.transform.parent is null).ToList().ForEach(Object.Destroy);
            invokes.Clear();
            touching.Clear();
            nextScene = null;
            Time.timeSinceLevelLoad = 0;
            building = true;
            SceneManager.sceneBuilders[index]();
            building = false;
            objects.Where(go => go.transform.parent is null).ToList().ForEach(root => Activated(root, true));
        }

        static bool Running(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static List<T> Active<T>() => objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();

        /// <summary>One frame: Start, FixedUpdate and physics, Update, due invokes, then a pending scene switch.</summary>
        public static void Frame()
        {
            Input.StartFrame();
            // Each frame advances time by a fixed timeScale/60 seconds, so a frozen timeScale
            // gives zero deltaTime; unlike Unity, real elapsed time never enters.
            Time.deltaTime = Time.timeScale / FramesPerSecond;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            List<MonoBehaviour> scripts = Active<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour b in scripts.Where(b => !b.started).ToList())
            {
                if (!Running(b)) continue;
                b.started = true;
                Send(b, "Start");
            }
            // FixedUpdate runs exactly once per frame, and only while deltaTime is above zero,
            // unlike Unity, which runs it on its own fixed timestep zero or more times a frame.
            if (Time.deltaTime > 0)
            {
                scripts.Where(b => b.started && Running(b)).ToList().ForEach(b => Send(b, "FixedUpdate"));
                Physics();
            }
            scripts.Where(b => b.started && Running(b)).ToList().ForEach(b => Send(b, "Update"));
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target) Send(call.target, call.method);
            }
            if (nextScene is int scene) OpenScene(scene);
        }

        /// <summary>Runs the frames of that many seconds, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * FramesPerSecond) && !quit; i++) Frame();
        }

        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody rb in Active<Rigidbody>().Where(rb => !rb.isKinematic))
            {
                rb.velocity += new Vector3(0, -9.81f, 0) * dt;
                rb.transform.position += rb.velocity * dt;
            }
            foreach (NavMeshAgent agent in Active<NavMeshAgent>().Where(a => a.enabled))
            {
                Transform t = agent.transform;
                if (agent.hasDestination)
                {
                    Vector3 gap = agent.destination - t.position;
                    gap.y = 0;
                    // The agent heads straight at the destination with no navmesh path, unlike
                    // Unity's NavMeshAgent, which steers around obstacles along its path.
                    agent.velocity = Vector3.MoveTowards(agent.velocity, gap.normalized * agent.speed, agent.acceleration * dt);
                }
                t.position += agent.velocity * dt;
                Vector3 heading = new Vector3(agent.velocity.x, 0, agent.velocity.z);
                if (agent.updateRotation && heading.sqrMagnitude > 0.01f) t.rotation = Quaternion.LookRotation(heading);
            }
            // Colliders are spheres; a pair that starts or stops overlapping sends the trigger messages.
            List<Collider> colliders = Active<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    float reach = a.radius + b.radius;
                    // Any two overlapping spheres on different objects count, with no isTrigger
                    // flag or Rigidbody needed, unlike Unity, where trigger messages need a
                    // trigger collider and a Rigidbody.
                    if (a.gameObject != b.gameObject && (a.transform.position - b.transform.position).sqrMagnitude < reach * reach) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList()) Trigger("OnTriggerEnter", a, b);
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToList()) Trigger("OnTriggerExit", a, b);
            touching = now;
        }

        static void Trigger(string message, Collider a, Collider b)
        {
            if (a.destroyed || b.destroyed) return;
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, b));
            b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, message, a));
        }
    }
}
