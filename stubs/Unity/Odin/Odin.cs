// Stand-in for Odin Inspector (Sirenix.OdinInspector): its inspector attributes as plain attributes, and
// SerializedScriptableObject, written here from the game's callers.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small
    }

    public class TitleGroupAttribute : Attribute
    {
        public TitleGroupAttribute(string title) { }
    }

    public class ReadOnlyAttribute : Attribute { }

    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, object value) { }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string name, ButtonSizes size) { }
    }

    public class DisableInEditorModeAttribute : Attribute { }

    public class DisableInPlayModeAttribute : Attribute { }

    public class SerializedScriptableObject : ScriptableObject
    {
    }
}
