// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// texts, images, buttons, toggles, canvases and the event system through which the host clicks.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            this.listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in this.listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            this.listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in this.listeners.ToArray())
            {
                call(arg0);
            }
        }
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

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        /// <summary>
        /// Art is a blank placeholder here, so it has no size of its own to take.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }

    public class Toggle : Behaviour
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool value;

        public bool isOn
        {
            get => this.value;
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    this.onValueChanged.Invoke(value);
                }
            }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            this.value = value;
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public float alpha = 1f;
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.UI;

    public class EventSystem : Behaviour
    {
        public static EventSystem current;

        void Awake()
        {
            current = this;
        }

        /// <summary>
        /// The host's click on an object: a shown, interactable button is pressed or a toggle
        /// flipped; while the event system is disabled nothing happens.
        /// </summary>
        public static bool Click(GameObject target)
        {
            if (current == null || !current.isActiveAndEnabled || !target.activeInHierarchy)
            {
                return false;
            }
            Button button = target.GetComponent<Button>();
            Toggle toggle = target.GetComponent<Toggle>();
            if (button != null && button.interactable && button.enabled)
            {
                button.onClick.Invoke();
            }
            else if (toggle != null && toggle.enabled)
            {
                toggle.isOn = !toggle.isOn;
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
