// Stand-in for UnityEngine.UI: the UI components src/ uses (Graphic, Text, Image, RawImage,
// Selectable, Button, Toggle, Slider, InputField, ScrollRect, HorizontalLayoutGroup).
// Nothing is drawn; they keep the state the scripts and the start read and fire their events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
        /// <summary>Placeholder sprites carry no pixel size, so the rect keeps the size it has.</summary>
        public void SetNativeSize() { }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        /// <summary>Setting a different value fires onValueChanged with it.</summary>
        public bool isOn
        {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(on); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float min, max = 1, v;
        public float minValue { get => min; set { min = value; Set(v); } }
        public float maxValue { get => max; set { max = value; Set(v); } }
        /// <summary>Kept within [minValue, maxValue]; a change fires onValueChanged.</summary>
        public float value { get => v; set => Set(value); }
        void Set(float x)
        {
            x = Mathf.Clamp(x, min, max);
            if (x == v) return;
            v = x;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        string t = "";
        public string text { get => t; set => t = value ?? ""; }
    }

    /// <summary>A drag scrolls horizontally: 0 shows the content's left end, 1 its right end; moving
    /// the finger by the width the content overhangs the view moves the position by 1.</summary>
    public class ScrollRect : MonoBehaviour, IDragHandler
    {
        public RectTransform content, viewport;
        public float horizontalNormalizedPosition { get; set; }

        public void OnDrag(PointerEventData eventData)
        {
            var view = viewport != null ? viewport : transform as RectTransform;
            if (content == null || view == null) return;
            float overhang = content.rect.width - view.rect.width;
            if (overhang > 0) horizontalNormalizedPosition -= eventData.delta.x / overhang;
        }
    }

    public class HorizontalLayoutGroup : MonoBehaviour { }
}
