/*
 * A plain stand-in for the Unity engine, not a rebuild of it: the UI controls and events that the
 * game's scripts use. Nothing is drawn; the host clicks a control through Engine.Click.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }

    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ForEach(l => l(arg0));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(0, 0, 0);
    }

    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Component
    {
        public UnityEvent onClick { get; private set; } = new UnityEvent();

        internal override Component CopyTo(GameObject go)
        {
            Button b = (Button)base.CopyTo(go);
            b.onClick = new UnityEvent();
            return b;
        }
    }

    public class Toggle : Component
    {
        public bool isOn;
        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class ScrollRect : Component
    {
        public float verticalNormalizedPosition;
    }
}
