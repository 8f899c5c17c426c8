// Stand-in for the Unity engine's UI package (UnityEngine.UI): widget state and events, nothing drawn.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
        public bool isProcess;
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Outline : MonoBehaviour
    {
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

        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        string t = "";

        public string text
        {
            get { return t; }
            set
            {
                value = value ?? "";
                if (t == value) return;
                t = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        float v;

        public float value
        {
            get { return v; }
            // Unlike Unity's slider, there is no wholeNumbers option, so values are never rounded.
            set { value = Mathf.Clamp(value, minValue, maxValue); if (v == value) return; v = value; onValueChanged.Invoke(value); }
        }
    }
}
