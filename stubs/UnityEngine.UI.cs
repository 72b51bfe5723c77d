// Stand-in for Unity's UI widgets, UnityEvent and EventSystem: only what the game calls; nothing
// is drawn. Also the namespaces the game imports and uses nothing of.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => m_calls.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Component
    {
        private bool m_isOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>
        /// A change raises onValueChanged.
        /// </summary>
        public bool isOn
        {
            get => m_isOn;
            set
            {
                if (m_isOn != value)
                {
                    m_isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Component
    {
        private float m_value;
        public float value { get => m_value; set => m_value = Mathf.Clamp(value, 0, 1); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>
        /// UI is clicked by path in play/, so a touch never lands on it.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}

namespace UnityEngine.SceneManagement
{
    internal class Placeholder
    {
    }
}

namespace UnityEngine.Networking
{
    internal class Placeholder
    {
    }
}

namespace AOT
{
    internal class Placeholder
    {
    }
}
