/*
 * A plain stand-in for the Unity engine, not a rebuild of it: game objects, their components
 * and the scripts' base class. Nothing is drawn and nothing plays sound; the components keep
 * the values the scripts set, and Engine runs the scripts' messages and coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be copied here; Unity's Instantiate also takes a component,
            // which this cast rejects with an InvalidCastException.
            GameObject go = ((GameObject)original).Copy(((GameObject)original).name + "(Clone)");
            go.transform.position = position;
            Engine.Awake(go);
            return go;
        }

        /// <summary>
        /// Only a whole GameObject can be destroyed here, removed at the end of the frame; Unity's
        /// Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).dying = true;

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        public static T[] FindObjectsOfType<T>() =>
            Engine.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, template, keep, dying;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        internal GameObject Root => transform.parent ? transform.parent.gameObject.Root : this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (!value)
                Engine.routines.ForEach(r => r.done |= !r.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Awake(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.Scene().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Scene().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

        internal GameObject Copy(string copyName)
        {
            GameObject go = (GameObject)MemberwiseClone();
            go.name = copyName;
            go.template = go.keep = go.dying = false;
            Engine.objects.Add(go);
            go.components = components.Select(c => c.CopyTo(go)).ToList();
            go.transform = go.GetComponent<Transform>();
            foreach (Transform child in transform.children)
                child.gameObject.Copy(child.gameObject.name).transform.parent = go.transform;
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = go;
            return c;
        }
    }

    public class Transform : Component
    {
        Vector3 angles;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// position and localPosition are separate fields, neither updated from the other or the
        /// parent, unlike Unity, where changing one moves the other.
        /// </summary>
        public Vector3 position;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 eulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        internal override Component CopyTo(GameObject go)
        {
            Transform t = (Transform)base.CopyTo(go);
            t.parentTransform = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, null, routine);

        public void StartCoroutine(string methodName) =>
            Engine.Run(this, methodName, (IEnumerator)Engine.Message(GetType(), methodName).Invoke(this, null));

        public void StopCoroutine(string methodName) => Engine.routines.ForEach(r => r.done |= r.owner == this && r.name == methodName);

        public void StopAllCoroutines() => Engine.routines.ForEach(r => r.done |= r.owner == this);

        internal override Component CopyTo(GameObject go)
        {
            MonoBehaviour b = (MonoBehaviour)base.CopyTo(go);
            b.started = false;
            return b;
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f);
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Sprite : Object
    {
        public readonly string name;
        // Host side: a named blank placeholder for art that is not here.
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only sets isPlaying, which nothing clears; in Unity a clip that is not looping
        /// stops playing at its end.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
