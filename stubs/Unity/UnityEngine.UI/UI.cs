// Stand-in for Unity UI (UnityEngine.UI: Image, Selectable, Button, Toggle, Slider, ScrollRect, Scrollbar), written
// here from the game's callers and the scene's wiring. Nothing is drawn; the host reads their state.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        private bool _isOn;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        // Setting a new value raises onValueChanged, as in Unity.
        public bool isOn
        {
            get
            {
                return _isOn;
            }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Slider : Selectable
    {
        private float _value;

        public float minValue = 0f;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get
            {
                return _value;
            }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (_value != clamped)
                {
                    _value = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }

    public class ScrollRect : Behaviour
    {
    }

    public class Scrollbar : Selectable
    {
    }
}
