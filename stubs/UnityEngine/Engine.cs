// A stand-in for the Unity engine: its frame loop and scenes, on a fixed frame of 0.02 s.
// Engine is the stand-in's own door for the host and the tests; the rest keeps Unity's names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scene makers of the build settings, by build index.</summary>
        public static readonly List<Action> Scenes = new List<Action>();

        /// <summary>Set by Application.Quit: the host stops running frames.</summary>
        public static bool Quit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        internal static int? nextScene;
        internal static int sceneIndex, frames;
        internal static double clock;
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        /// <summary>Starts afresh with the scene at this build index, as the player starts the game.</summary>
        public static void Load(int buildIndex)
        {
            objects.Clear();
            routines.Clear();
            destroyed.Clear();
            Quit = false;
            Switch(buildIndex);
        }

        /// <summary>Takes a scene-made or script-made object out of the scene, so that it serves as a prefab.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            Remove(gameObject);
            return gameObject;
        }

        /// <summary>Sets a script's field, private ones too, as a scene file does.</summary>
        public static void Set(object script, string field, object value)
        {
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
        }

        /// <summary>Runs one frame, with the button held down in it if one is given.</summary>
        public static void Frame(string button = null)
        {
            Input.button = button;
            frames++;
            clock += Time.deltaTime;

            Component[] scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();
            foreach (Component script in scripts.Where(s => !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            foreach (Component script in scripts.Where(s => s.gameObject.activeInHierarchy))
            {
                Send(script, "Update");
            }

            foreach ((MonoBehaviour owner, IEnumerator routine) in routines.ToArray())
            {
                if (!(routine.Current is WaitForSecondsRealtime wait && clock < wait.until) && !routine.MoveNext())
                {
                    routines.Remove((owner, routine));
                }
            }

            Collide();
            Input.button = null;

            foreach (GameObject gameObject in destroyed)
            {
                gameObject.transform.SetParent(null);
                Remove(gameObject);
            }
            destroyed.Clear();
            if (nextScene != null)
            {
                Switch(nextScene.Value);
            }
        }

        internal static void Awake(GameObject gameObject)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                Send(component, "Awake");
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Awake(child.gameObject);
            }
        }

        private static void Switch(int buildIndex)
        {
            foreach (GameObject gameObject in objects.Where(o => !o.kept).ToArray())
            {
                Remove(gameObject);
            }
            nextScene = null;
            sceneIndex = buildIndex;
            frames = 0;

            int first = objects.Count;
            Scenes[buildIndex]();
            foreach (GameObject gameObject in objects.Skip(first).Where(o => o.transform.parent == null).ToArray())
            {
                Awake(gameObject);
            }
        }

        private static void Remove(GameObject gameObject)
        {
            objects.Remove(gameObject);
            routines.RemoveAll(r => r.owner.gameObject == gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        /// <summary>Boxes the size of their object's scale: each pair that starts to overlap is told once.</summary>
        private static void Collide()
        {
            Collider[] colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToArray();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!Overlap(a.transform, b.transform) || !touching.Add((a, b)) || _touching.Contains((a, b)))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    Tell(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? b : new Collision(b.gameObject));
                    Tell(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? a : new Collision(a.gameObject));
                }
            }
            _touching = touching;
        }

        private static bool Overlap(Transform a, Transform b)
        {
            Vector3 d = a.position - b.position, sa = a.localScale, sb = b.localScale;
            return Math.Abs(d.x) * 2 < Math.Abs(sa.x) + Math.Abs(sb.x)
                && Math.Abs(d.y) * 2 < Math.Abs(sa.y) + Math.Abs(sb.y)
                && Math.Abs(d.z) * 2 < Math.Abs(sa.z) + Math.Abs(sb.z);
        }

        private static void Tell(GameObject gameObject, string message, object argument)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                Send(component, message, argument);
            }
        }

        private static void Send(Component component, string message, params object[] arguments)
        {
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, arguments);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex };

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.nextScene = sceneBuildIndex;
    }
}
