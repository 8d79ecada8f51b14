// Stand-in for the Unity engine, which can't be had here: the player loop, box physics and scenes. The host calls Frame() once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> scene = new List<GameObject>();
        internal static List<GameObject> destroyed = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator steps, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<Collider> known = new HashSet<Collider>();

        public static void Frame()
        {
            LoadRequested();
            Physics();
            foreach (var behaviour in scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList()))
            {
                if (behaviour.gameObject.activeSelf && !behaviour.gameObject.gone && behaviour.enabled)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Call(behaviour, "Start");
                    }
                    Call(behaviour, "Update");
                }
            }
            var waiting = routines.Where(r => !r.owner.gameObject.gone).ToList();
            routines.Clear();
            foreach (var routine in waiting)
            {
                if (routine.until <= Time.time + 0.001f)
                {
                    Step(routine.owner, routine.steps);
                }
                else
                {
                    routines.Add(routine);
                }
            }
            foreach (var go in destroyed)
            {
                go.transform.parent = null;
                Remove(go);
            }
            destroyed.Clear();
            LoadRequested();
            Input.last = new HashSet<string>(Input.held);
            Time.frameCount++;
        }

        static void LoadRequested()
        {
            if (SceneManager.requested < 0)
            {
                return;
            }
            scene.ToList().ForEach(Remove);
            routines.Clear();
            touching.Clear();
            known.Clear();
            SceneManager.active = SceneManager.requested;
            SceneManager.requested = -1;
            SceneManager.scenes[SceneManager.active].build();
        }

        static void Remove(GameObject go)
        {
            go.gone = true;
            scene.Remove(go);
            go.transform.children.ForEach(c => Remove(c.gameObject));
        }

        // Runs a coroutine up to its next yield, and keeps it until its wait is over or, for any other yield, the next frame.
        internal static void Step(MonoBehaviour owner, IEnumerator steps)
        {
            if (steps.MoveNext())
            {
                routines.Add((owner, steps, Time.time + (steps.Current is WaitForSeconds wait ? wait.seconds : 0.01f)));
            }
        }

        // Reaches a script's method by name, private ones too, as Unity's messages do.
        internal static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }

        internal static void Send(GameObject go, string method, object arg)
        {
            go.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, method, arg));
        }

        internal static List<Collider> Colliders()
        {
            return scene.Where(g => g.activeSelf && !g.gone).SelectMany(g => g.components).OfType<Collider>().ToList();
        }

        // Pairs that begin or stop to overlap since the last step; a new collider's first overlaps count as old ones.
        static void Physics()
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.Overlaps(b, a.transform.position))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || !known.Contains(a) || !known.Contains(b))
                    {
                        continue;
                    }
                    // Any pair with a trigger gets OnTriggerEnter here, while Unity sends it only
                    // when at least one side has a Rigidbody or a CharacterController.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else if (!(a is CharacterController || b is CharacterController))
                    {
                        Send(a.gameObject, "OnCollisionEnter", new Collision());
                        Send(b.gameObject, "OnCollisionEnter", new Collision());
                    }
                }
            }
            known = new HashSet<Collider>(colliders);
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && known.Contains(p.Item1) && known.Contains(p.Item2)))
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTriggerExit", b);
                    Send(b.gameObject, "OnTriggerExit", a);
                }
            }
            touching = now;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    // The host lists the scenes in build order, each with the method that builds it, in place of a scene file.
    public static class SceneManager
    {
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int active = -1, requested = -1;

        public static Scene GetActiveScene() => new Scene { name = scenes[active].name };

        // Done at the end of the frame, or at the start of the next one when the host asks between frames.
        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;
        public static void LoadScene(string sceneName) => requested = scenes.FindIndex(s => s.name == sceneName);
    }
}
