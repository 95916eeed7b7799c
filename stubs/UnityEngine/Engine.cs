/*
 * A plain stand-in for the Unity engine, not a rebuild of it: the loop that the host drives one
 * frame at a time. It sends the scripts' messages (Awake, Start, OnMouseDown, Update, OnDestroy) by name,
 * runs their coroutines, loads the scenes that the host registers and clicks UI controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Runs one frame per Frame call: it advances time, loads any pending scene (removing all
    /// objects not marked keep, building the new scene, then sending Awake to non-template
    /// behaviours), sends Start to unstarted behaviours, OnMouseDown for a tap, and Update to
    /// started behaviours. It then resumes coroutines that are due or waiting for the end of the
    /// frame, removes dying objects and clears the frame's input.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public double wake;
            public bool endOfFrame, done;
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        static List<MonoBehaviour> toAwake;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Scene() => objects.Where(g => !g.destroyed && !g.Root.template);

        // Starts anew: no objects, no coroutines, time 0, then the scene loads in the first frame.
        public static void Start(string scene)
        {
            objects.Clear();
            routines.Clear();
            Time.now = 0;
            Input.down.Clear();
            Input.tap = null;
            Application.quitRequested = false;
            SceneManager.LoadScene(scene);
        }

        // Marks an object as a template (a prefab): kept out of the scene, only copied by Instantiate.
        public static GameObject Template(GameObject go)
        {
            go.template = true;
            return go;
        }

        public static void Frame()
        {
            Time.now += Time.deltaTime;
            if (SceneManager.pending != null)
                Load();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // In this stub, OnMouseDown goes to each behaviour on an active object whose position
            // lies within 0.5 units of the tap in both x and y, with no collider or raycast. Unity
            // sends it only when the pointer is over the object's collider.
            if (Input.tap is Vector3 p)
                foreach (MonoBehaviour b in Behaviours().Where(b => Math.Abs(b.transform.position.x - p.x) <= 0.5f && Math.Abs(b.transform.position.y - p.y) <= 0.5f))
                    Send(b, "OnMouseDown");
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                if (b.gameObject.activeInHierarchy)
                    Send(b, "Update");
            Resume(r => !r.endOfFrame && Time.now >= r.wake - 1e-4);
            Resume(r => r.endOfFrame);
            routines.RemoveAll(r => r.done);
            objects.Where(g => g.dying).ToList().ForEach(Remove);
            Input.down.Clear();
            Input.tap = null;
        }

        static List<MonoBehaviour> Behaviours() =>
            Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Load()
        {
            Scene scene = SceneManager.pending.Value;
            SceneManager.pending = null;
            objects.Where(g => !g.Root.keep).ToList().ForEach(Remove);
            SceneManager.active = scene;
            toAwake = new List<MonoBehaviour>();
            SceneManager.builders[scene.name]();
            List<MonoBehaviour> built = toAwake;
            toAwake = null;
            foreach (MonoBehaviour b in built.Where(b => !b.gameObject.Root.template))
                Send(b, "Awake");
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed)
                return;
            go.destroyed = true;
            go.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnDestroy"));
            go.components.ForEach(c => c.destroyed = true);
            objects.Remove(go);
            routines.ForEach(r => r.done |= r.owner.gameObject == go);
            go.transform.children.ToList().ForEach(t => Remove(t.gameObject));
            go.transform.parent = null;
        }

        // Awake comes after the scene's builder has finished, and at once for objects made later.
        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (toAwake != null)
                    toAwake.Add(b);
                else if (!b.gameObject.Root.template)
                    Send(b, "Awake");
            }
        }

        internal static void Awake(GameObject go)
        {
            go.components.ForEach(Awake);
            go.transform.children.ForEach(t => Awake(t.gameObject));
        }

        internal static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo m))
                messages[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return m;
        }

        static void Send(MonoBehaviour b, string name)
        {
            try
            {
                Message(b.GetType(), name)?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void Run(MonoBehaviour owner, string name, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine r in routines.Where(r => !r.done && due(r)).ToList())
                if (!r.done)
                    Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                r.done |= !r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                r.done = true;
            }
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.wake = Time.now + (r.body.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2);
        }

        // The host's click: counts only on an active control that no CanvasGroup on it or above blocks.
        public static bool Click(Component control)
        {
            for (Transform t = control.transform; t; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (!t.gameObject.activeSelf || group != null && !(group.interactable && group.blocksRaycasts))
                    return false;
            }
            try
            {
                if (control is Toggle toggle)
                {
                    toggle.isOn = !toggle.isOn;
                    toggle.onValueChanged.Invoke(toggle.isOn);
                }
                else
                    ((Button)control).onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }
    }
}
