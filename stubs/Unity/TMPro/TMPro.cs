// Stand-in for TextMeshPro (TMPro: TextMeshProUGUI, TMP_InputField), written here from the game's callers.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;

        public void SetText(string text) => this.text = text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        private string _text = "";

        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        // Setting a new text raises onValueChanged, as typing does.
        public string text
        {
            get
            {
                return _text;
            }
            set
            {
                value ??= "";
                if (_text != value)
                {
                    _text = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
