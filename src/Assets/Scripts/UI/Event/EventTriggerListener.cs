using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI.Event
{
    /// <summary>
    /// Passes a click on its object to OnClick.
    /// </summary>
    public class EventTriggerListener : EventTrigger
    {
        public delegate void VoidDelegate(GameObject go);

        public VoidDelegate OnClick;

        /// <summary>
        /// The object's listener, added on first use.
        /// </summary>
        public static EventTriggerListener Get(GameObject go)
        {
            EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
            if (listener == null)
            {
                listener = go.AddComponent<EventTriggerListener>();
            }
            return listener;
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (OnClick != null)
            {
                OnClick(gameObject);
            }
        }
    }
}
