// Stand-in for Unity's UI packages: UnityEngine.Events (UnityEvent), UnityEngine.UI (Text, Image,
// Button, Toggle), UnityEngine.EventSystems (pointer events, EventSystem, and an EventTrigger the
// host sends the pointer to), UnityEngine.SceneManagement and TextMeshPro's texts. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToList())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public class EventSystem : MonoBehaviour
    {
        internal static bool pointerOnUI;

        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        /// <summary>
        /// True while the pointer pressed a UI control (a tap on a Button or Toggle).
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => pointerOnUI;
    }

    /// <summary>
    /// What a scene wires to a pointer area: the host calls these when a finger goes down, drags
    /// or goes up.
    /// </summary>
    public class EventTrigger : Behaviour
    {
        public UnityEvent<BaseEventData> pointerDown = new UnityEvent<BaseEventData>();
        public UnityEvent<BaseEventData> drag = new UnityEvent<BaseEventData>();
        public UnityEvent<BaseEventData> pointerUp = new UnityEvent<BaseEventData>();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is built at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => World.LoadScene(sceneName);
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TMP_Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }
}
