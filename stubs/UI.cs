// Stand-in for the Unity engine's uGUI, event system and events: plain UI state, written from
// what the game scripts call; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Fades and enables a group of UI elements.
    /// </summary>
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// A text label.
    /// </summary>
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>
    /// An image, filled in part by fillAmount.
    /// </summary>
    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
    }

    /// <summary>
    /// A text entry field; onEndEdit is raised with the text when editing ends.
    /// </summary>
    public class InputField : MonoBehaviour
    {
        /// <summary>
        /// The event raised when editing ends.
        /// </summary>
        public class SubmitEvent : UnityEvent<string> { }

        public string text = "";
        public SubmitEvent onEndEdit = new SubmitEvent();

        public bool isFocused { get; private set; }

        public void Select()
        {
            EventSystem.current.SetSelectedGameObject(gameObject, null);
        }

        public void ActivateInputField()
        {
            isFocused = true;
        }

        public void DeactivateInputField()
        {
            isFocused = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ActivateInputField();
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Tracks the selected UI object.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current
        {
            get { return Object.FindObjectOfType<EventSystem>(); }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            currentSelectedGameObject = selected;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A list of listeners called with one argument.
    /// </summary>
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToList())
                call(arg0);
        }
    }
}
