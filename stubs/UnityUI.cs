// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event triggers
// (UnityEngine.EventSystems): graphics, buttons and toggles whose events hold the persistent calls
// that a scene sets (target object, public method name, optional argument).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<(Object target, string method, object argument)> calls = new List<(Object, string, object)>();

        public void AddPersistentListener(Object target, string method, object argument = null) => calls.Add((target, method, argument));

        public void Invoke()
        {
            foreach (var (target, method, argument) in calls.ToList())
            {
                Type[] types = argument == null ? Type.EmptyTypes : new[] { argument.GetType() };
                object[] arguments = argument == null ? null : new[] { argument };
                Engine.Call(target, method, () => target.GetType().GetMethod(method, types).Invoke(target, arguments));
            }
        }

        internal UnityEvent Copy(Dictionary<object, object> map)
        {
            var copy = new UnityEvent();
            foreach (var (target, method, argument) in calls)
                copy.calls.Add((map.TryGetValue(target, out object t) ? (Object)t : target, method, argument));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        public UnityEvent pointerEnter = new UnityEvent();
        public UnityEvent pointerExit = new UnityEvent();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        [SerializeField] bool on;
        /// <summary>
        /// This is a plain event, so its listeners get no argument, whereas Unity's
        /// Toggle.onValueChanged passes the new bool value.
        /// </summary>
        public UnityEvent onValueChanged = new UnityEvent();

        /// <summary>A change calls onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke();
            }
        }
    }
}
