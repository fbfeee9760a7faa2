// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event system (UnityEngine.EventSystems):
// widgets are data the game sets and the host reads; a tap reaches a Button through OnPointerClick.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any click counts in this stub; Unity's Button also ignores buttons other than the
            // left one and checks CanvasGroups above it.
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition = 1f;
    }

    public class VerticalLayoutGroup : MonoBehaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        // A copy whose listeners point into the Instantiate'd hierarchy where they pointed into the original.
        internal UnityEventBase Remapped(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var d in calls) copy.calls.Add(Engine.Remap(d, map));
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        void OnEnable() { current = this; }

        // Every active Graphic that takes raycasts and whose rectangle holds the point.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Hits come back in component order; Unity's RaycastAll sorts them front to back and
            // only finds Graphics through a raycaster on a Canvas.
            foreach (var c in Engine.components.ToArray())
                if (c is UI.Graphic g && g.raycastTarget && g.isActiveAndEnabled && g.transform is RectTransform r && r.Contains(eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
        }
    }
}
