// Stand-in for Unity's event system (UnityEngine.EventSystems): pointer handlers, EventSystem, EventTrigger.

namespace UnityEngine.EventSystems;

/// <summary>
/// Imitates Unity's click events; EventTrigger's OnPointerClick does nothing here, whereas Unity's
/// runs its registered trigger entries.
/// </summary>
public interface IEventSystemHandler { }

public interface IPointerClickHandler : IEventSystemHandler
{
    void OnPointerClick(PointerEventData eventData);
}

public class UIBehaviour : MonoBehaviour
{
    public virtual bool IsActive() => isActiveAndEnabled;
}

public class EventSystem : UIBehaviour
{
    private static EventSystem _current;

    /// <summary>Created on its own GameObject on first access when there is none.</summary>
    public static EventSystem current
    {
        get
        {
            if (_current == null) _current = new GameObject("EventSystem").AddComponent<EventSystem>();
            return _current;
        }
        set { _current = value; }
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

public class EventTrigger : MonoBehaviour, IPointerClickHandler
{
    public virtual void OnPointerClick(PointerEventData eventData) { }
}

public abstract class BaseRaycaster : UIBehaviour { }
