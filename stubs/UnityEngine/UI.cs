// Stand-in for Unity's UI library (UnityEngine.UI): graphics, texts, images, buttons, toggles.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : UIBehaviour
{
    private Color _color = Color.white;
    private Material _material;

    public virtual Color color { get => _color; set => _color = value; }

    public virtual Material material { get => _material; set => _material = value; }

    public bool raycastTarget { get; set; } = true;

    /// <summary>No tween: the target alpha is kept in color.a at once.</summary>
    public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
    {
        Color c = color;
        c.a = alpha;
        color = c;
    }
}

public class MaskableGraphic : Graphic { }

public class Image : MaskableGraphic
{
    private float _fillAmount = 1f;

    public Sprite sprite { get; set; }

    public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
}

public class Text : MaskableGraphic
{
    public virtual string text { get; set; } = string.Empty;

    public int fontSize { get; set; } = 14;
}

public class Selectable : UIBehaviour
{
    public bool interactable { get; set; } = true;
}

public class Button : Selectable, IPointerClickHandler
{
    public class ButtonClickedEvent : UnityEvent { }

    public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // The button in eventData is not checked, so any pointer button clicks here and in Toggle,
        // whereas Unity's Button and Toggle react to the left button only.
        if (IsActive() && interactable) onClick.Invoke();
    }
}

public class Toggle : Selectable, IPointerClickHandler
{
    public class ToggleEvent : UnityEvent<bool> { }

    private bool _isOn;

    public ToggleEvent onValueChanged = new ToggleEvent();

    /// <summary>A change raises onValueChanged.</summary>
    public bool isOn
    {
        get { return _isOn; }
        set
        {
            if (_isOn == value) return;
            _isOn = value;
            onValueChanged.Invoke(value);
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (IsActive() && interactable) isOn = !isOn;
    }
}

public class InputField : Selectable
{
    public string text { get; set; } = string.Empty;
}

public class ScrollRect : UIBehaviour
{
    public class ScrollRectEvent : UnityEvent<Vector2> { }

    public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
}

public class GraphicRaycaster : BaseRaycaster { }
