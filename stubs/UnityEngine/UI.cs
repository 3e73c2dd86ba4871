// Stand-in for the Unity engine: UnityEngine.UI and UnityEngine.EventSystems. Taps are delivered by
// ExecuteEvents to the enabled handlers of an active object; nothing is drawn.
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }

    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler => (h, data) => h.OnPointerDown((PointerEventData)data);
        public static EventFunction<IPointerClickHandler> pointerClickHandler => (h, data) => h.OnPointerClick((PointerEventData)data);

        /// <summary>Calls the handlers of the target that are enabled and active; true if any was.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handled = false;
            foreach (var component in target.GetComponents<Component>())
            {
                if (component is T handler && !component.destroyed && (!(component is Behaviour b) || b.isActiveAndEnabled))
                {
                    try
                    {
                        functor(handler, eventData);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                    handled = true;
                }
            }
            return handled;
        }
    }
}
